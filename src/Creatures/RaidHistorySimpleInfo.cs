/*
 * Shows one raid-history row from a RaidHistoryData. A portrait prefab is created once in
 * OnInitialize. Every other part is looked up by Parts value on each fill instead of being cached.
 */
using UnityEngine;

namespace Creatures
{
	public class RaidHistorySimpleInfo : SimpleInfoBase
	{
		public static RaidHistorySimpleInfo current { get { return (RaidHistorySimpleInfo)_current; } }

		public enum Parts
		{
			State = 0,
			PortraitPos = 1,
			UserNameLabel = 3,
			RankValueLabel = 4,
			RaidRank = 5,
			JoinedCount = 6,
			TotalDamage = 7,
			IsSummonedUser = 8
		}

		private IconPortrait _portrait;

		protected override void OnInitialize()
        {
			_portrait = ResourceLoader.CreatePrefab("UI/","Portrait",GetPart<GameObject>(Parts.PortraitPos).transform).GetComponent<IconPortrait>();
		}

		protected override void OnSetSimpleInfo(DataStructBase data)
		{
			var info = data as RaidHistoryData;
			_userId = info._userId;

			_portrait.SetPortraitFromTableIndex(info._leaderCreatureTableId, -1);
			GetPart<UILabel>(Parts.UserNameLabel).text = info._nickName;
			GetPart<UILabel>(Parts.RankValueLabel).text = Util.StringFormat("Rank. ",info._rank.ToString());
			GetPart<UILabel>(Parts.JoinedCount).text = info._joinedCount.ToString();
			GetPart<UILabel>(Parts.TotalDamage).text = info._totalDamage.ToString();
			string[] rankIconName = {"icon_raid_history_rank_s",
									"icon_raid_history_rank_a",
									"icon_raid_history_rank_b",
									"icon_raid_history_rank_c"};
			// _raidRank indexes this four-entry array, so only 0 to 3 are valid: 0 gives the s
			// icon and 3 gives the c icon.
			GetPart<UISprite>(Parts.RaidRank).spriteName = rankIconName[info._raidRank];
			
			// The donation marker is active only for members who donated a creature.
			GetPart<GameObject>(Parts.IsSummonedUser).SetActive( (info._isSummonedUser == true) ? true : false );
		}
	}
}
