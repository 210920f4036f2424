using System;
using System.Collections.Generic;

namespace Creatures
{
	/// <summary>
	/// One daily quest.
	/// </summary>
	public class TableDailyQuestData
	{
		protected int _no;
		protected string _name;
		protected string _description;
		protected int _functionValue;
		protected ItemType _rewardType;
		protected int _rewardAmount;

		/// <summary>
		/// Columns: 0 number, 1 name, 2 description, 3 goal, 4 reward type, 5 reward amount.
		/// </summary>
		public TableDailyQuestData(string[] splitData)
		{
			int dataIndex = 0;

			_no = Convert.ToInt32(splitData[dataIndex++]);
			_name = splitData[dataIndex++];
			_description = splitData[dataIndex++];
			_functionValue = Convert.ToInt32(splitData[dataIndex++]);
			_rewardType = (ItemType)Convert.ToInt32(splitData[dataIndex++]);
			_rewardAmount = Convert.ToInt32(splitData[dataIndex++]);
		}

		public int no { get { return _no; } }
		public string name { get { return _name; } }
		public string description { get { return _description; } }
		public int functionValue { get { return _functionValue; } }
		public ItemType rewardType { get { return _rewardType; } }
		public int rewardAmount { get { return _rewardAmount; } }

		/// <summary>
		/// Takes the language file's columns after the key, in this order: name, description.
		/// </summary>
		public void ChangeLocalizeData(List<string> localizeString)
		{
			_name = localizeString[0];
			_description = localizeString[1];
		}
	}
}
