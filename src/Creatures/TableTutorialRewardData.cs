using System;
using System.Collections.Generic;

namespace Creatures
{
	/// <summary>
	/// The rewards of one tutorial.
	/// </summary>
	public class TableTutorialRewardData
	{
		protected int _no;
		protected string _name;
		protected string _tutorialDescription;
		protected List<ItemType> _rewardTypeList = new List<ItemType>();
		protected List<int> _rewardNoList = new List<int>();
		protected List<int> _rewardAmountList = new List<int>();

		/// <summary>
		/// Columns: 0 tutorial, 1 name, 2 description, 3-8 (type, number, amount) x2; type 0 (None)
		/// is no reward.
		/// </summary>
		public TableTutorialRewardData(string[] splitData)
		{
			int dataIndex = 0;

			_no = Convert.ToInt32(splitData[dataIndex++]);
			_name = splitData[dataIndex++];
			_tutorialDescription = splitData[dataIndex++];
			for (int i = 0; i < 2; ++i, dataIndex += 3)
			{
				_rewardTypeList.Add((ItemType)Convert.ToInt32(splitData[dataIndex + 0]));
				_rewardNoList.Add(Convert.ToInt32(splitData[dataIndex + 1]));
				_rewardAmountList.Add(Convert.ToInt32(splitData[dataIndex + 2]));
			}
		}

		public int no { get { return _no; } }
		public string name { get { return _name; } }
		public string tutorialDescription { get { return _tutorialDescription; } }
		public List<ItemType> rewardTypeList { get { return _rewardTypeList; } }
		public List<int> rewardNoList { get { return _rewardNoList; } }
		public List<int> rewardAmountList { get { return _rewardAmountList; } }

		/// <summary>
		/// Takes the language file's columns after the key, in this order: name,
		/// tutorialDescription.
		/// </summary>
		public void ChangeLocalizeData(List<string> localizeString)
		{
			_name = localizeString[0];
			_tutorialDescription = localizeString[1];
		}
	}
}
