using System;
using System.Collections.Generic;

namespace Creatures
{
	/// <summary>
	/// One event quest.
	/// </summary>
	public class TableEventQuestData
	{
		protected int _no;
		protected string _name;
		protected string _description;
		protected EventQuestFunction _questFunction;
		protected int _functionValue;
		protected ItemType _rewardType;
		protected int _rewardNo;
		protected int _rewardAmount;

		/// <summary>
		/// Columns: 0 number, 1 name, 2 description, 3 function, 4 goal, 5 reward type, 6 reward
		/// number, 7 reward amount.
		/// </summary>
		public TableEventQuestData(string[] splitData)
		{
			int dataIndex = 0;

			_no = Convert.ToInt32(splitData[dataIndex++]);
			_name = splitData[dataIndex++];
			_description = splitData[dataIndex++];
			_questFunction = (EventQuestFunction)Convert.ToInt32(splitData[dataIndex++]);
			_functionValue = Convert.ToInt32(splitData[dataIndex++]);
			_rewardType = (ItemType)Convert.ToInt32(splitData[dataIndex++]);
			_rewardNo = Convert.ToInt32(splitData[dataIndex++]);
			_rewardAmount = Convert.ToInt32(splitData[dataIndex++]);
		}

		public int no { get { return _no; } }
		public string name { get { return _name; } }
		public string description { get { return _description; } }
		public EventQuestFunction questFunction { get { return _questFunction; } }
		public int functionValue { get { return _functionValue; } }
		public ItemType rewardType { get { return _rewardType; } }
		public int rewardNo { get { return _rewardNo; } }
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
