using System;
using System.Collections.Generic;

namespace Creatures
{
	/// <summary>
	/// One world-map region.
	/// </summary>
	public class TableRegionData
	{
		protected int _no;
		protected RegionType _type;
		protected string _regionName;
		protected int _startDungeonNo;
		protected int _dungeonCount;
		protected int _linkedRegionNo;
		protected int _clearRewardGem;
		protected string _bannerBoardName;
		protected string _bannerImg;

		/// <summary>
		/// Columns: 0 number, 1 type, 2 name, 3 first dungeon, 4 dungeon count, 5 next region, 6
		/// clear reward gems, 7 banner board, 8 banner image.
		/// </summary>
		public TableRegionData(string[] splitData)
		{
			int dataIndex = 0;

			_no = Convert.ToInt32(splitData[dataIndex++]);
			_type = (RegionType)Convert.ToInt32(splitData[dataIndex++]);
			_regionName = splitData[dataIndex++];
			_startDungeonNo = Convert.ToInt32(splitData[dataIndex++]);
			_dungeonCount = Convert.ToInt32(splitData[dataIndex++]);
			_linkedRegionNo = Convert.ToInt32(splitData[dataIndex++]);
			_clearRewardGem = Convert.ToInt32(splitData[dataIndex++]);
			_bannerBoardName = splitData[dataIndex++];
			_bannerImg = splitData[dataIndex++];
		}

		public int no { get { return _no; } }
		public RegionType type { get { return _type; } }
		public string regionName { get { return _regionName; } }
		public int startDungeonNo { get { return _startDungeonNo; } }
		public int dungeonCount { get { return _dungeonCount; } }
		public int linkedRegionNo { get { return _linkedRegionNo; } }
		public int clearRewardGem { get { return _clearRewardGem; } }
		public string bannerBoardName { get { return _bannerBoardName; } }
		public string bannerImg { get { return _bannerImg; } }

		/// <summary>
		/// Takes the language file's columns after the key, in this order: regionName.
		/// </summary>
		public void ChangeLocalizeData(List<string> localizeString)
		{
			_regionName = localizeString[0];
		}
	}
}
