/*
 * Shows a PvP opponent from a LadderUserData: name, rank, guild name, ladder points, league icon
 * and guild emblem. OnSetSimpleInfo clears the row, stores the data in _currentLadderData, then
 * fills the parts, and Refresh reapplies that stored data. EnablePvPEnemySimpleInfo rewrites the
 * same fields from the stored data, then shows or hides three labels. It therefore needs data to
 * have been set first.
 */
using UnityEngine;

namespace Creatures
{
	public class PvpEnemySimpleInfo : SimpleInfoBase
	{
		/// <summary>
		/// Starts at 4, so UserName is slot 4 and GuildEmblem is slot 9.
		/// </summary>
		public enum Parts
		{
			UserName = 4,
			RankingValueLabel,
			GuildNameLabel,
			LadderValueLabel,
			RankIcon,
			GuildEmblem
		}

		private UILabel 	_rankingValueLabel;
		private UILabel 	_userNameLabel;
		private UILabel 	_guildNameLabel;
		private UILabel 	_ladderValueLabel;
		private UISprite 	_rankIcon;
		private UISprite 	_guildEmblem;

		public LadderUserData _currentLadderData;

		protected override void OnInitialize()
		{
			_userNameLabel = GetPart<UILabel>(Parts.UserName);
			_rankingValueLabel = GetPart<UILabel>(Parts.RankingValueLabel);
			_guildNameLabel = GetPart<UILabel>(Parts.GuildNameLabel);
			_ladderValueLabel = GetPart<UILabel>(Parts.LadderValueLabel);
			_rankIcon = GetPart<UISprite>(Parts.RankIcon);
			_guildEmblem = GetPart<UISprite>(Parts.GuildEmblem);
		}

		public void Refresh()
		{
			ResetSimpleInfo();
			SetSimpleInfo(_currentLadderData);
		}

		protected override void OnSetSimpleInfo(DataStructBase data)
		{
			ResetSimpleInfo();
			_currentLadderData = data as LadderUserData;
			if(_currentLadderData == null)
			{
				return;
			}
			_userNameLabel.text = _currentLadderData._nickName;
			// This label displays the player's _rank value, not _ranking.
			_rankingValueLabel.text = _currentLadderData._rank.ToString();
			_guildNameLabel.text = _currentLadderData._guildName;
			_ladderValueLabel.text = _currentLadderData._ladderPoint.ToString();
			_rankIcon.spriteName = TableLeague.GetIconName(_currentLadderData._league);
			// D2 pads the guild icon number to two digits; for example, 3 gives icon_guildicon_03.
			_guildEmblem.spriteName = string.Format("icon_guildicon_{0:D2}", _currentLadderData._guildIcon);
		}

		/// <summary>
		/// Toggles only the enabled flag of the name, rank and ladder labels. The guild name,
		/// league icon and emblem stay visible either way.
		/// </summary>
		public void EnablePvPEnemySimpleInfo(bool isEnable)
		{
			_userNameLabel.text = _currentLadderData._nickName;
			_rankingValueLabel.text = _currentLadderData._rank.ToString();
			_guildNameLabel.text = _currentLadderData._guildName;
			_ladderValueLabel.text = _currentLadderData._ladderPoint.ToString();
			_rankIcon.spriteName = TableLeague.GetIconName(_currentLadderData._league);
			_guildEmblem.spriteName = string.Format("icon_guildicon_{0:D2}", _currentLadderData._guildIcon);

			_userNameLabel.enabled = isEnable;
			_rankingValueLabel.enabled = isEnable;
			_ladderValueLabel.enabled = isEnable;
		}

		/// <summary>
		/// Clears the four labels and the league icon; the guild emblem keeps its sprite until the
		/// next fill.
		/// </summary>
		public void ResetSimpleInfo()
		{
			_userNameLabel.text = string.Empty;
			_rankingValueLabel.text = string.Empty;
			_guildNameLabel.text = string.Empty;
			_ladderValueLabel.text = string.Empty;
			_rankIcon.spriteName = string.Empty;
		}
	}
}
