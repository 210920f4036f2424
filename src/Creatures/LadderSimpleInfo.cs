/*
 * Shows one ladder-ranking row from a LadderUserData: ranking position, league icon, rank, name,
 * guild name, guild mark and ladder points. OnSetSimpleInfo clears the text labels, stores the
 * data in _currentData, then fills every part. The local player's row gets the _my background.
 * Refresh reapplies the stored data, and userId reads straight from it.
 */
using UnityEngine;

namespace Creatures
{
	public class LadderSimpleInfo : SimpleInfoBase
	{
		public static LadderSimpleInfo current {get { return (LadderSimpleInfo)_current;} }

		/// <summary>
		/// Requires _currentData to be set; before that, this getter throws a
		/// NullReferenceException.
		/// </summary>
		public int userId
		{
			get
			{
				return _currentData._userId;
			}
		}
		/// <summary>
		/// Backgroun is 0 and the values run in order up to LadderPoint at 7; LeagueIcon is slot 1
		/// and LadderRanking is slot 2.
		/// </summary>
		public enum Parts
		{
			Backgroun,
			LeagueIcon,
			LadderRanking,
			UserNameLabel,
			RankLabel,
			GuildName,
			GuildIcon,
			LadderPoint
		}

		private UISprite	 	_backgroundSprite;
		private UILabel 		_rankingLabel;
		private UISprite 		_leagueIcon;
		private UILabel 		_rankLabel;
		private UILabel 		_userNameLabel;
		private UILabel 		_guildNameLabel;
		private UISprite 		_guildIcon;
		private UILabel 		_ladderPoint;

		public LadderUserData _currentData;

		protected override void OnInitialize()
		{
			_backgroundSprite = GetPart<UISprite>(Parts.Backgroun);
			_rankingLabel = GetPart<UILabel>(Parts.LadderRanking);
			_leagueIcon = GetPart<UISprite>(Parts.LeagueIcon);
			_rankLabel = GetPart<UILabel>(Parts.RankLabel);
			_userNameLabel = GetPart<UILabel>(Parts.UserNameLabel);
			_guildNameLabel = GetPart<UILabel>(Parts.GuildName);
			_guildIcon = GetPart<UISprite>(Parts.GuildIcon);
			_ladderPoint = GetPart<UILabel>(Parts.LadderPoint);
		}

		public void Refresh()
		{
			ResetSimpleInfo();
			SetSimpleInfo(_currentData);
		}

		protected override void OnSetSimpleInfo(DataStructBase data)
		{
			ResetSimpleInfo();
			_currentData = data as LadderUserData;
			if(_currentData == null)
			{
				return;
			}

			_userId = _currentData._userId;
			// Compares through the userId property, which reads the _currentData assigned just
			// above.
			if(userId == StorageUser.instance.userId)
			{
				_backgroundSprite.spriteName = "img_simpleinfo_02_my";
			}
			else
			{
				_backgroundSprite.spriteName = "img_simpleinfo_02";
			}
			_rankingLabel.text = _currentData._ranking.ToString();
			_leagueIcon.spriteName = TableLeague.GetIconName(_currentData._league);
			_rankLabel.text = Util.StringFormat( "Rank. ", _currentData._rank.ToString());
			_userNameLabel.text = _currentData._nickName;
			_guildNameLabel.text = _currentData._guildName;
			string guildMarkName = string.Empty;
			// A guild icon of 0 or less, such as the -1 default, leaves the sprite name empty so
			// no mark is drawn.
			if(0 < _currentData._guildIcon)
			{
				guildMarkName = string.Format("icon_guildicon_{0:D2}", _currentData._guildIcon);
			}
			_guildIcon.spriteName = guildMarkName;
			_ladderPoint.text = _currentData._ladderPoint.ToString();
		}

		/// <summary>
		/// Clears only the four text labels. The sprites keep their last names until the next
		/// non-null fill overwrites them.
		/// </summary>
		public void ResetSimpleInfo()
		{
			_userNameLabel.text = string.Empty;
			_rankingLabel.text = string.Empty;
			_guildNameLabel.text = string.Empty;
			_ladderPoint.text = string.Empty;
		}
	}
}
