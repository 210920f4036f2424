using System.Collections.Generic;
using UnityEngine;

namespace Creatures
{
	/// <summary>
	/// Daily attendance rewards: one row per day of TableDailyReward (row part n shows table
	/// number n), with the first reward of the day and a mark on the days already received.
	/// </summary>
	public class DailyRewardPopup : PopupBase
	{
		public enum Parts
		{
			ListParent = 1,
			Done = 2,
		}

		/// <summary>
		/// Parts of one row.
		/// </summary>
		public enum RowParts
		{
			Day = 1,
			RewardIcon,
			RewardAmount,
			Received,
		}

		private Dictionary<int, GameObject> _rowList;
		private UIButton _done;

		public override void OnInitialize()
		{
			_rowList = UI.GetUIChildList<GameObject>(GetPart<GameObject>(Parts.ListParent));

			_done = GetPart<UIButton>(Parts.Done);
			EventDelegate.Add(_done.onClick, ClosePopup);
		}

		public override void OpenPopup(bool isIndependent)
		{
			base.OpenPopup(isIndependent);
			RefreshRewardList();
		}

		/// <summary>
		/// Rows with no table number are hidden.
		/// </summary>
		private void RefreshRewardList()
		{
			Dictionary<int, TableDailyRewardData> sheet = TableDailyReward.GetSheet();
			int receivedDays = GSingleton<StorageUser>.instance.receivedLoginRewardCount;

			foreach (KeyValuePair<int, GameObject> row in _rowList)
			{
				TableDailyRewardData data = null;
				if (sheet.TryGetValue(row.Key, out data) == false)
				{
					row.Value.SetActive(false);
					continue;
				}
				row.Value.SetActive(true);

				Dictionary<int, GameObject> rowParts = UI.GetUIChildList<GameObject>(row.Value);
				rowParts[(int)RowParts.Day].GetComponent<UILabel>().text = data.retentionDay.ToString();
				if (0 < data.dailyRewardList.Count)
				{
					rowParts[(int)RowParts.RewardIcon].GetComponent<UISprite>().spriteName = Util.GetItemTypeSpriteName(data.dailyRewardList[0]);
					rowParts[(int)RowParts.RewardAmount].GetComponent<UILabel>().text = Util.StringFormat("x", data.dailyRewardAmountList[0].ToString());
				}
				rowParts[(int)RowParts.Received].SetActive(data.retentionDay <= receivedDays);
			}
		}
	}
}
