/*
 * Holds a friend entry from the server and shows it as a card with the leader creature's portrait,
 * the name, rank, ladder score and online state. The online flag also turns the battle button on
 * or off. A click on that button first makes this card current and then runs the caller's
 * callback.
 */
using System;
using UnityEngine;

namespace Creatures
{
	public class FriendSimpleData : DataStructBase
	{
		public ulong facebookID;
		
		public int userID;
		public string nickName;
		public string guildName;
		public int userRank;
		public int ladderScore;
		
		public int leaderCreatureTableID;
		
		public DateTime hireTime;
		public int rentalTime;
		
		public bool isLogOn;
		public bool isBotPlayer;
		
		public FriendSimpleData(creatures.Response.Friend info)
		{
			SetFriend(info, false);
		}

		public FriendSimpleData(creatures.Response.Friend info, bool isBot)
		{
			SetFriend(info, isBot);
		}

		/// <summary>
		/// Both constructors use this method. hireTime is now plus rental_creature_time read as
		/// milliseconds, while rentalTime keeps the raw value cast to int. guildName is filled only
		/// for bot players, from TableDummyFriend, and otherwise stays null.
		/// </summary>
		private void SetFriend(creatures.Response.Friend info, bool isBot)
		{
			isBotPlayer = isBot;
			facebookID = info.facebook_id;
			userID = info.user_id;
			nickName = info.nickname;
			userRank = info.rank;
			ladderScore = info.ladder_score;

			leaderCreatureTableID = info.leader_creature_data_id;
			rentalTime = (int)info.rental_creature_time;
			hireTime = DateTime.Now.AddMilliseconds(info.rental_creature_time);
			
			isLogOn = info.is_logon;

			if (isBotPlayer)
			{
				guildName = TableDummyFriend.GetGuildName(info.user_id);
			}
		}
	}
	
	public class FriendSimpleInfo : SimpleInfoBase
	{
		public enum Parts
		{
			Background = 0,
			PortraitPos = 1,
			UserNameLabel,
			RankValueLabel,

			BattleButton,
			OnLineState,
			LadderScoreLabel,
			FriendView,
		}

		protected int _leaderCreatureTableId;
		protected IconPortrait _portrait;
		protected UILabel _userNameLabel;
		protected UILabel _rankValueLabel;
		protected UILabel _ladderScoreLabel;
		
		private UILabel _onlineLabel;
		private UIButton _battleButton;

		/// <summary>
		/// Text colors for the online and offline states of the status label.
		/// </summary>
		private readonly Color _onlineStateColor = new Color32(176, 246, 139, 255);
		private readonly Color _offlineStateColor = new Color32(142, 119, 91, 255);
		
		public static FriendSimpleInfo current
		{
			get { return (FriendSimpleInfo)_current; }
		}
		
		protected override void OnInitialize()
		{
			_portrait = ResourceLoader.CreatePrefab("UI/", "Portrait",
				GetPart<GameObject> (Parts.PortraitPos).transform).GetComponent<IconPortrait> ();
			_userNameLabel = GetPart<UILabel> (Parts.UserNameLabel);
			_rankValueLabel = GetPart<UILabel> (Parts.RankValueLabel);

			_ladderScoreLabel = GetPart<UILabel>(Parts.LadderScoreLabel);
			_onlineLabel = GetPart<UILabel>(Parts.OnLineState);
			_battleButton = GetPart<UIButton>(Parts.BattleButton);
		}
		
		public void SetBattleCallFunc(EventDelegate.Callback func)
		{
			// Handlers are appended without clearing, so SetCurrent runs before func, and each
			// further call adds another pair.
			EventDelegate.Add(_battleButton.onClick, SetCurrent);
			EventDelegate.Add(_battleButton.onClick, func);
		}
		
		public void SetLeaderCreaturePortrait(int leaderCreatureTableNo)
		{
			_leaderCreatureTableId = leaderCreatureTableNo;
			// -1 is passed as the level argument.
			_portrait.SetPortraitFromTableIndex(leaderCreatureTableNo, -1);
		}

		protected override void OnSetSimpleInfo(DataStructBase data)
		{
			FriendSimpleData selectInfo = (FriendSimpleData)data;
			
			// A null entry blanks the text and portrait and sets both ids to -1; the online label
			// and battle button keep their last state.
			if (null == selectInfo)
			{
				_userId = -1;
				_leaderCreatureTableId = -1;
				_rankValueLabel.text = string.Empty;
				_ladderScoreLabel.text = string.Empty;
				
				_portrait.SetPortraitFromTableIndex(-1, -1);
				_userNameLabel.text = string.Empty;
			}
			else
			{
				_userId = selectInfo.userID;
				// A leader id of 0 or less leaves the previous portrait in place.
				if (0 < selectInfo.leaderCreatureTableID)
				{
					SetLeaderCreaturePortrait(selectInfo.leaderCreatureTableID);
				}

				_rankValueLabel.text = "Rank. " + selectInfo.userRank;
				_ladderScoreLabel.text = selectInfo.ladderScore.ToString();
				_userNameLabel.text = selectInfo.nickName;

				if (selectInfo.isLogOn)
				{
					_onlineLabel.text = Localization.Get("Online");
					_onlineLabel.color = _onlineStateColor;
					_battleButton.isEnabled = true;
				}
				else
				{
					_onlineLabel.text = Localization.Get("Offline");
					_onlineLabel.color = _offlineStateColor;
					_battleButton.isEnabled = false;
				}
			}
		}
	}
}
