/*
 * Shows one guild entry from a GuildSimpleData: mark sprite, name, master name, member count
 * against a maximum, and a public or private word. Every new data set first clears the widgets
 * through ResetSimpleInfo, which also runs when the object is disabled, so a reused row starts
 * from blank labels. Refresh redraws from the data kept in _currentGuildData.
 * SetSimpleInfoFuncUnit makes the join button share the info button's click list.
 */
using UnityEngine;

namespace Creatures
{
	public class GuildSimpleInfo : SimpleInfoBase
	{
		public static GuildSimpleInfo current { get { return (GuildSimpleInfo)_current; } }

		/// <summary>
		/// GuildMarkImage starts at 1, so no part maps to slot 0.
		/// </summary>
		public enum Parts 
		{
			GuildMarkImage = 1,
			GuildName,
			MasterLeagueIcon,
			MasterName,
			Member,
			isPublic,
			JoinButton,
		}

		private UISprite		_guildMarkImage;
		private UILabel 		_guildNameLabel;
		private UISprite 		_masterLeagueIcon;
		private UILabel 		_masterNameLabel;
		private UILabel 		_memberLabel;
		private UILabel 		_isPublicLabel;
		private UIButton 		_joinButton;

		public GuildSimpleData  _currentGuildData;

		void OnDisable()
		{
			ResetSimpleInfo();
		}

		protected override void OnInitialize()
		{
			_guildMarkImage = GetPart<UISprite>(Parts.GuildMarkImage);
			_guildNameLabel = GetPart<UILabel>(Parts.GuildName);
			_masterLeagueIcon = GetPart<UISprite>(Parts.MasterLeagueIcon);
			_masterNameLabel = GetPart<UILabel>(Parts.MasterName);
			_memberLabel = GetPart<UILabel>(Parts.Member);
			_isPublicLabel = GetPart<UILabel>(Parts.isPublic);
			_joinButton = GetPart<UIButton>(Parts.JoinButton);
		}

		/// <summary>
		/// Redraws from the stored data rather than taking new data.
		/// </summary>
		public void Refresh()
		{
			SetSimpleInfo(_currentGuildData);
		}

		protected override void OnSetSimpleInfo(DataStructBase data)
		{
			// The stored reference is replaced before the null check, so null input also forgets
			// the previous guild.
			_currentGuildData = data as GuildSimpleData;
			ResetSimpleInfo();

			if(_currentGuildData == null)
			{
				return;
			}

			// D2 pads the mark number to two digits; for example, mark 7 gives icon_guildicon_07.
			_guildMarkImage.spriteName = string.Format("icon_guildicon_{0:D2}", _currentGuildData._mark);
			_guildNameLabel.text = _currentGuildData._name;
			_masterNameLabel.text = _currentGuildData._masterName.ToString();
			// The maximum comes from TableInitData.GetGuildMaxMember with argument 1, not from the
			// guild's own data.
			_memberLabel.text = Util.GetLocalizeText("GuildMemberCount", _currentGuildData._memberCount, TableInitData.GetGuildMaxMember(1));
			string isPublicWord = string.Empty;
			if(_currentGuildData._isPublic)
			{
				isPublicWord = Localization.Get("PUBLIC");
			}
			else
			{
				isPublicWord = Localization.Get("PRIVATE");
			}

			_isPublicLabel.text = isPublicWord;
		}

		/// <summary>
		/// The join button is given the same click list as the info button, so both fire the same
		/// callback. Clear runs first, before the info button's list is refilled and replaces the
		/// join button's own.
		/// </summary>
		public override void SetSimpleInfoFuncUnit( EventDelegate.Callback func)
		{
			_joinButton.onClick.Clear();
			base.SetSimpleInfoFuncUnit(func);
			// This assigns the list object itself, so later changes to the info button's list also
			// show on the join button.
			_joinButton.onClick = _infoFuncButton.onClick;
		}

		public void ResetSimpleInfo()
		{
			// The mark sprite is cleared with null and the labels with empty text. The master
			// league icon is not touched here.
			_guildMarkImage.spriteName = null;
			_guildNameLabel.text = string.Empty;
			_masterNameLabel.text = string.Empty;
			_memberLabel.text = string.Empty;
			_isPublicLabel.text = string.Empty;
		}

	}
}
