/*
 * Holds one row of the action price table. The constructor reads eleven tab-split cells in a fixed
 * column order into protected fields, and the properties only read them back. TableInitCost keys
 * each row by its number and hands out single fields through its static getters. Callers read row
 * 1.
 */
using System;
using System.Collections.Generic;

namespace Creatures
{
	/// <summary>
	/// Action prices.
	/// </summary>
	public class TableInitCostData
	{
		protected int _no;
		protected int _continuePlayGem;
		protected int _raidLastAttackGem;
		protected int _inventoryExpantionGem;
		protected int _continueGachaGem;
		protected int _guildCreateGold;
		protected int _friendJoinCoolTimeReset;
		protected int _dummyFriendJoinGold;
		protected int _guildNameChangeGem;
		protected int _vipRefreshGem;
		protected int _cooldownBaseTime;

		/// <summary>
		/// Columns: 0 number, 1 continue (product), 2 raid last attack (product), 3 inventory
		/// expansion (product), 4 continue gamble (product), 5 guild creation gold, 6 friend
		/// cooldown reset (product), 7 bot friend gold, 8 guild rename (product), 9 VIP refresh
		/// (product), 10 cooldown base seconds.
		/// </summary>
		public TableInitCostData(string[] splitData)
		{
			// dataIndex moves forward once per read, so the order of the assignments below is the
			// column order. Adding a sheet column means adding a read at the matching place.
			int dataIndex = 0;

			// Convert.ToInt32 throws FormatException on a non-numeric or empty cell, so one bad
			// cell stops the whole table load. Surrounding spaces are accepted, so " 5" reads as
			// 5.
			_no = Convert.ToInt32(splitData[dataIndex++]);
			_continuePlayGem = Convert.ToInt32(splitData[dataIndex++]);
			_raidLastAttackGem = Convert.ToInt32(splitData[dataIndex++]);
			_inventoryExpantionGem = Convert.ToInt32(splitData[dataIndex++]);
			_continueGachaGem = Convert.ToInt32(splitData[dataIndex++]);
			_guildCreateGold = Convert.ToInt32(splitData[dataIndex++]);
			_friendJoinCoolTimeReset = Convert.ToInt32(splitData[dataIndex++]);
			_dummyFriendJoinGold = Convert.ToInt32(splitData[dataIndex++]);
			_guildNameChangeGem = Convert.ToInt32(splitData[dataIndex++]);
			_vipRefreshGem = Convert.ToInt32(splitData[dataIndex++]);
			// This is the eleventh read, so a row needs at least eleven cells. With fewer, an
			// IndexOutOfRangeException is thrown at the first missing cell, and any extra trailing
			// cells are ignored.
			_cooldownBaseTime = Convert.ToInt32(splitData[dataIndex++]);
		}

		public int no { get { return _no; } }
		public int continuePlayGem { get { return _continuePlayGem; } }
		public int raidLastAttackGem { get { return _raidLastAttackGem; } }
		public int inventoryExpantionGem { get { return _inventoryExpantionGem; } }
		public int continueGachaGem { get { return _continueGachaGem; } }
		public int guildCreateGold { get { return _guildCreateGold; } }
		public int friendJoinCoolTimeReset { get { return _friendJoinCoolTimeReset; } }
		public int dummyFriendJoinGold { get { return _dummyFriendJoinGold; } }
		public int guildNameChangeGem { get { return _guildNameChangeGem; } }
		public int vipRefreshGem { get { return _vipRefreshGem; } }
		public int cooldownBaseTime { get { return _cooldownBaseTime; } }
	}
}
