/*
 * Holds one PvP league row. Text columns are kept as raw strings and number columns are converted
 * to int. TableLeague keys the rows by number and serves each field through a static getter.
 */
using System;
using System.Collections.Generic;

namespace Creatures
{
	/// <summary>
	/// One PvP league.
	/// </summary>
	public class TableLeagueData
	{
		protected int _no;
		protected string _name;
		protected int _tier;
		protected string _iconName;
		protected string _iconTierName;
		protected string _imgLeagueText;
		protected int _battleFieldSkillLevel;
		protected int _bonusRewardGold;
		protected int _bonusRewardCp;

		/// <summary>
		/// Columns: 0 number, 1 name, 2 tier, 3 icon, 4 tier icon, 5 league text image, 6 field
		/// skill level, 7 bonus gold, 8 bonus CP.
		/// </summary>
		public TableLeagueData(string[] splitData)
		{
			// Reads move left to right through the cells, so the assignments below must follow the
			// sheet's column order.
			int dataIndex = 0;

			_no = Convert.ToInt32(splitData[dataIndex++]);
			// The name and image columns are stored as they are, so an empty cell or stray spaces
			// stay in the string.
			_name = splitData[dataIndex++];
			// Number cells go through Convert.ToInt32, which throws on text or an empty cell.
			_tier = Convert.ToInt32(splitData[dataIndex++]);
			_iconName = splitData[dataIndex++];
			_iconTierName = splitData[dataIndex++];
			_imgLeagueText = splitData[dataIndex++];
			_battleFieldSkillLevel = Convert.ToInt32(splitData[dataIndex++]);
			_bonusRewardGold = Convert.ToInt32(splitData[dataIndex++]);
			// This is the ninth read, so a row needs at least nine cells or an
			// IndexOutOfRangeException is thrown. Later cells are ignored.
			_bonusRewardCp = Convert.ToInt32(splitData[dataIndex++]);
		}

		public int no { get { return _no; } }
		public string name { get { return _name; } }
		public int tier { get { return _tier; } }
		public string iconName { get { return _iconName; } }
		public string iconTierName { get { return _iconTierName; } }
		public string imgLeagueText { get { return _imgLeagueText; } }
		public int battleFieldSkillLevel { get { return _battleFieldSkillLevel; } }
		public int bonusRewardGold { get { return _bonusRewardGold; } }
		public int bonusRewardCp { get { return _bonusRewardCp; } }
	}
}
