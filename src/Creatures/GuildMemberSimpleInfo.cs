/*
 * Fills one guild-member row from a UserData. OnInitialize caches the row's widgets by Parts slot.
 * OnSetSimpleInfo then writes rank, league icon, donation counts, guild position, time since last
 * logout and an attendance check into those widgets. A null or non-UserData argument blanks the
 * text labels and falls back to league icon 1. The donation and received labels exist only when
 * the layout has the Donation slot, so every write to them is guarded by a null check on the
 * donation label. The local player's own row gets a separate background and can also show the
 * check from locally stored attendance.
 */
using UnityEngine;

namespace Creatures
{
    public class GuildMemberSimpleInfo : SimpleInfoBase
    {
        public static GuildMemberSimpleInfo current { get {return (GuildMemberSimpleInfo)_current;} }

        /// <summary>
        /// Values are part slots in the composition. UserNameLabel jumps to 3, so no member maps to
        /// 2, and the rest follow on: Donation 5, Recieved 6, GuildPosition 7, LastLogoutTime 8,
        /// CheckIcon 9.
        /// </summary>
        public enum Parts
        {
            Background,
            LeagueSprite,
            UserNameLabel = 3,
            RankValueLabel,
            Donation,
            Recieved,
            GuildPosition,
            LastLogoutTime,
            CheckIcon,
        }

        protected UISprite      _backgroundSprite;
        protected UISprite  _leagueSprite;
        protected UILabel   _userNameLabel;
        protected UILabel   _rankValueLabel;
        protected UILabel   _donationLabel;
        protected UILabel   _receivedLabel;
        protected UISprite  _guildPosition;
        protected UILabel   _lastLogoutTime;
        protected GameObject    _checkIcon;

        protected override void OnInitialize()
        {
            _backgroundSprite   = GetPart<UISprite>(Parts.Background);
            _leagueSprite   = GetPart<UISprite>(Parts.LeagueSprite);
            _userNameLabel  = GetPart<UILabel>(Parts.UserNameLabel);
            _rankValueLabel = GetPart<UILabel>(Parts.RankValueLabel);
            // 5 is the value of Parts.Donation, so both donation labels are fetched only when the
            // layout has that slot. Otherwise they stay null, and OnSetSimpleInfo uses that null
            // to skip them.
            if(composition.ContainsKey(5))
            {
                _donationLabel  = GetPart<UILabel>(Parts.Donation);
                _receivedLabel  = GetPart<UILabel>(Parts.Recieved);
            }
            _guildPosition  = GetPart<UISprite>(Parts.GuildPosition);
            _lastLogoutTime = GetPart<UILabel>(Parts.LastLogoutTime);
            _checkIcon      = GetPart<GameObject>(Parts.CheckIcon);
        }

        protected override void OnSetSimpleInfo(DataStructBase data)
        {
            UserData info = data as UserData;
            if( null == info)
            {
                _userId = -1;
                _rankValueLabel.text = string.Empty;

                if(null != _donationLabel)
                {
                    _donationLabel.text = string.Empty;
                    _receivedLabel.text = string.Empty;
                }
				// Empty input still shows league icon 1, the same fallback used below for a league
				// number of zero or less.
				_leagueSprite.spriteName = TableLeague.GetIconName(1);
				_userNameLabel.text = string.Empty;
                _lastLogoutTime.text = string.Empty;
                return;
            }
            _userId = info._userId;
            _rankValueLabel.text = Util.StringFormat("Rank. ", info._rank.ToString());

            // A league number of zero or less, for example 0 or -1, gives GetIconName(1) instead
            // of the player's own value.
            if(0 >= info._leagueTableNo)
            {
                _leagueSprite.spriteName = TableLeague.GetIconName(1);
            }
            else
            {
                _leagueSprite.spriteName = TableLeague.GetIconName(info._leagueTableNo);
            }

            //donate & received
            if(null != _donationLabel)
            {
                _donationLabel.text = info._supportedCreatureCount.ToString();
                _receivedLabel.text = info._receivedCreatureCount.ToString();
            }

            _userNameLabel.text = info._nickName;
            // Positive member levels build the sprite name from the lowercased enum name; for
            // example, a member named Master would give icon_guild_member_class_master. Zero or
            // below clears the sprite.
            if(0 < (int)info._memberLevel)
            {
                _guildPosition.spriteName = "icon_guild_member_class_"+
                    info._memberLevel.ToString().ToLower();
            }
            else
            {
                _guildPosition.spriteName = string.Empty;
            }
            // _lastLogoutTime is read as a count of seconds. AttendanceTimeString looks only at
            // the whole days of the resulting span.
            System.TimeSpan playTimeSpan = System.TimeSpan.FromSeconds((double)info._lastLogoutTime);
            _lastLogoutTime.text = AttendanceTimeString(playTimeSpan);

            if (info._isGuildAttended == true)
            {
                _checkIcon.SetActive(true);
            }
            else
            {
                _checkIcon.SetActive(false);
            }

            // For the player's own row, the check icon can be switched on here from local storage
            // even when the server flag above left it off. It is never switched off in this
            // branch.
            if(_userId == StorageUser.instance.userId)
            {
                _backgroundSprite.spriteName = "img_simpleinfo_02_my";
                if(StorageUser.instance.guildData.isTodayAttendance == true)
                {
                    _checkIcon.SetActive(true);
                }
            }
            else
            {
                _backgroundSprite.spriteName = "img_simpleinfo_02";
            }
        }

        /// <summary>
        /// Picks an NGUI colour-tagged phrase from the whole day count. More than 2 days gives the
        /// localized DaysAgo text, exactly 2 gives Yesterday, and 0 or 1 gives Today. For example,
        /// 90000 seconds is 1 day and shows Today.
        /// </summary>
        private string AttendanceTimeString(System.TimeSpan timeSpan)
        {
            string calcVal = string.Empty;
            if(2 < timeSpan.Days) {calcVal = Util.StringFormat("[ffffff]",Util.GetLocalizeText("DaysAgo",timeSpan.Days));}
            else if(1 < timeSpan.Days) {calcVal = Util.StringFormat("[ffffff]","Yesterday");}
            else {calcVal = Util.StringFormat("[a4ff8a]", "Today");}
            return calcVal;
        }
    }
}
