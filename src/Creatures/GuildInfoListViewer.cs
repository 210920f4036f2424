/*
 * Lists guilds and handles creating and joining them. Lists are fetched from the game server by
 * recommendation, ranking or name search, and ResponseGetGuildList feeds the results into the base
 * list view. Creating a guild goes from a cost popup through name checks to a server request, and
 * the reply stores the new guild id, deducts the gold locally and refreshes the guild info.
 * Joining a public guild goes from OpenDecidePopup straight to ConfirmJoinGuild. A private guild
 * first collects a join message in ApplyJoinGuild, which stores it in _joinMent before calling
 * ConfirmJoinGuild.
 */
using System.Collections.Generic;
using creatures;
using NorreNor;
using System;

namespace Creatures
{
	public class GuildInfoListViewer : ListViewerBase
	{
		public enum ChildParts
		{
			SearchInput = 6,
			SearchButton,
			CreateGuild,
		}
		
		/// <summary>
		/// Sort modes for the guild list; JoinRequestTypeCount marks the end of the cycle in
		/// OnSortToggle.
		/// </summary>
		public enum RequestType
		{
			Recommand,
			Ranking,
			GuildNameSearch,
			JoinRequestTypeCount
		}
		public enum SortButtonType
		{
			RequestJoinGuild,
			Ranking = 3,
		}
		
		private UIInput _searchInput;
		private UIButton _searchButton;
		GuildInfoListViewer.RequestType _currentSortType;
		bool _isPublic = false;
		/// <summary>
		/// Join message typed in ApplyJoinGuild; ConfirmJoinGuild sends it only when the selected
		/// guild is not public.
		/// </summary>
		string _joinMent = string.Empty;
		private GuildInfoListViewer.SortButtonType _infoViewType = GuildInfoListViewer.SortButtonType.Ranking;
		
		public GuildInfoListViewer()
		{
			
		}
		
		public void SetSortButtonType(GuildInfoListViewer.SortButtonType type)
		{
			_infoViewType = type;
			// The cast relies on numeric values: RequestJoinGuild (0) becomes Recommand, while
			// Ranking (3) becomes value 3, which RequestGuildList sends as a ranking search
			// through its else branch.
			_currentSortType = (GuildInfoListViewer.RequestType)type;
			if(type == GuildInfoListViewer.SortButtonType.RequestJoinGuild)
			{
				_searchInput.gameObject.SetActive(true);
				_searchButton.gameObject.SetActive(true);
			}
			else
			{
				_searchInput.gameObject.SetActive(false);
				_searchButton.gameObject.SetActive(false);
			}
		}
		
		public override void OnInitialize()
		{
			base.OnInitialize();
			_searchInput = GetPart<UIInput>(ChildParts.SearchInput);
			_searchButton = GetPart<UIButton>(ChildParts.SearchButton);	
			EventDelegate.Add(_searchButton.onClick, RequestGuildListAsGuildName);
			
			var createGuildbutton = GetPart<UIButton>(ChildParts.CreateGuild);
			EventDelegate.Add(createGuildbutton.onClick, OpenCreateGuildPopup);
			
			_listViewType = ResponsePacketType.GuildSimpleInfo;
			SetSimpleInfoGap(93,1);
		}
		
		public void ConfirmGuildName()
		{
			string name = InputPopup.GetValue(0);
			name = name.Trim();
			// Checks run in order: byte length, allowed characters, then forbidden words. The
			// first failure shows a 3-second popup and nothing is sent.
			if( !Util.IsStringCheckToByte(ChatType.GuildNameInput, name) )
			{
				InstancePopup.OpenAndSetPopup("Cont_OverText", 3f);
			}
			else if( !Util.IsRegexMatch(name) )
			{
				InstancePopup.OpenAndSetPopup("Cont_UnableTextInput", 3f);
			}
			else if( !Util.IsFreeOfForbiddenWords(name) )
			{
				InstancePopup.OpenAndSetPopup("Cont_ForbiddenWord", 3f);
			}
			else
			{
				var request = new creatures.Request();
				request.guild_name = name;
				request.changed_guild_notice = Localization.Get("DefaultGuildNotice");
				SendGameServer(C2S_Command.CREATE_GUILD, request, ResponseCreateGuild, false);
			}
		}
		
		public void OpenCreateGuildPopup()
		{
			InputPopup popup = (InputPopup)PopupBase.GetPopup(PopupUINo.InputSmallPopup);
			popup.OpenPopup(true);
			
			// The same table cost is subtracted from the local gold in ResponseCreateGuild once
			// the server confirms.
			int cost = TableInitCost.GetGuildCreateGold(1);
			string k_text = Util.GetLocalizeText("ConsumptionCostGold", cost);
			// The confirm button is disabled rather than hidden, so a player without enough gold
			// still sees the price.
			if(GSingleton<StorageUser>.instance.gold < TableInitCost.GetGuildCreateGold(1))
			{
				popup.doneButton.isEnabled = false;
			}
			else
			{
				popup.doneButton.isEnabled = true;
			}	
			
			popup.SetPopupLabel("Title_GuildCreate", "Input_GuildCreate", Util.StringFormat(Localization.Get("Cont_GuildCreate")));
			popup.SetCostValue(cost, ItemType.Gold);
			popup.SetConfirmationFunc(ConfirmGuildName);
		}
		
		void ResponseCreateGuild(creatures.Response msg)
		{
			//Delete old chat files
			ChatData.RemoveFile();

			GSingleton<StorageUser>.instance.guildId = msg.guild_id;
			// Gold is reduced on the client using the table value instead of a value from the
			// reply.
			GSingleton<StorageUser>.instance.gold = GSingleton<StorageUser>.instance.gold - TableInitCost.GetGuildCreateGold(1);
			var parentView = ContentsViewBase.GetView<GuildMainView>(ViewNo.GuildMain);
			NetSingleton<GameNetHandler_Clone>.instance.RequestGetMyGuildInfo(parentView.ResponseGetMyGuildInfo);
			
			_topUserInfo.RefreshData();
			IGAWorks.AdBrix_Retention("createGuild");
		}
		
		public override void OpenView()
		{
			//pre open
			base.OpenView();
			if( false == GSingleton<StorageScenario>.instance.IsCompletedTutorial(TutorialNo.FirstGuild))
			{
				MonoSingleton<TutorialHandler>.instance.RunTutorial("TutorialFirstGuild");
			}
		}
		
		public void OnSortToggle()
		{
			if(_infoViewType == GuildInfoListViewer.SortButtonType.RequestJoinGuild)
			{
				// Cycles Recommand (0) to Ranking (1) to GuildNameSearch (2), wrapping back to
				// Recommand on reaching 3. In ranking view mode the type is left unchanged.
				_currentSortType += 1;
				if(_currentSortType == GuildInfoListViewer.RequestType.JoinRequestTypeCount)
					_currentSortType = GuildInfoListViewer.RequestType.Recommand;
			}
			
			RequestGuildList(_currentSortType);
		}
		
		public void OnRefresh()
		{
			RequestGuildList(_currentSortType);
		}
		
		public void RequestGuildListAsSortRanking()
		{
			RequestGuildList(GuildInfoListViewer.RequestType.Ranking);
		}
		
		public void RequestGuildList(GuildInfoListViewer.RequestType requestType)
		{
			RequestGuildList(requestType, null);
		}
		public void RequestGuildListAsGuildName()
		{			
			// An empty query returns silently. Only the forbidden-word failure also clears the
			// input; the other failures leave the text for editing.
			if(string.IsNullOrEmpty(this._searchInput.value))
			{
				return;
			}
			
			if( !Util.IsFreeOfForbiddenWords(this._searchInput.value) )
			{
				InstancePopup.OpenAndSetPopup("Cont_ForbiddenWord", 3f);
				this._searchInput.value = string.Empty;
				return;
			}
	
			if( !Util.IsRegexMatch(this._searchInput.value) )
			{
				InstancePopup.OpenAndSetPopup("Cont_UnableTextInput", 3f);
				return;
			}
			
			if( !Util.IsStringCheckToByte(ChatType.GuildNameInput, this._searchInput.value) )
			{
				InstancePopup.OpenAndSetPopup("Cont_OverText", 3f);
				return;
			}				
			
			RequestGuildList(GuildInfoListViewer.RequestType.GuildNameSearch, this._searchInput.value);
		}
		
		public void RequestGuildList(GuildInfoListViewer.RequestType requestType, string name)
		{			
			var request = new creatures.Request();
			request.search_guild = new Request.SearchGuild();
			// Anything other than Recommand or GuildNameSearch, including the value 3 set by
			// SetSortButtonType, is sent as a ranking search.
			if(requestType == GuildInfoListViewer.RequestType.Recommand)
			{
				request.search_guild.type = Request.SearchType.Recommendation;
			}
			else if(requestType == GuildInfoListViewer.RequestType.GuildNameSearch)
			{
				request.search_guild.type = Request.SearchType.Naming;
				request.search_guild.like_name = name;
			}
			else
			{
				request.search_guild.type = Request.SearchType.Ranking;
			}
				
			SendGameServer(C2S_Command.GET_GUILD_LIST, request, ResponseGetGuildList, false);
		}
		
		public void OpenDecidePopup()
		{
			OpenDecidePopup(string.Empty);
		}
		public void OpenDecidePopup(string guildName)
		{
			var guildPopup = GuildSimpleInfo.current;
			var guildData = guildPopup._currentGuildData;	
			
			// A private guild gets an input popup so the applicant can write a message. A public
			// guild gets a plain confirmation that calls ConfirmJoinGuild directly.
			_isPublic = GuildSimpleInfo.current._currentGuildData._isPublic;
			if(false == _isPublic)
			{
				InputPopup popup = (InputPopup)PopupBase.GetPopup(PopupUINo.InputSmallPopup);
				popup.OpenPopup(true);
				popup.SetPopupLabel("RequestJoiningGuild" ,"Input_JoinGuild",Util.GetLocalizeText("Cont_JoinGuild", guildData._name));				
				popup.SetConfirmationFunc(ApplyJoinGuild);
			}
			else
			{
				SystemPopup popup = (SystemPopup)PopupBase.GetPopup(PopupUINo.SystemSmallPopup);
				popup.OpenPopup(true);
				popup.SetPopup("Title_JoinGuild",Util.GetLocalizeText("Cont_JoinGuild", guildData._name), true);
				popup.SetConfirmationFunc(ConfirmJoinGuild);
			}
		}
		public void ConfirmJoinGuild()
		{
			// Both popup paths end here, so the selected guild entry may have been cleared before
			// confirmation.
			if(null == GuildSimpleInfo.current)
			{
				return;
			}
			
			//parameter setting
			var guildPopup = GuildSimpleInfo.current;
			var guildData = guildPopup._currentGuildData;
			
			//Level check
			if(guildData._rankLimit > GSingleton<StorageUser>.instance.rank)
			{
				InstancePopup.OpenAndSetPopup(Util.GetLocalizeText("Cont_JoinLimitRank", guildData._rankLimit), 3f);
			}
			else if(guildData._ladderLimit > GSingleton<StorageUser>.instance.ladderPoint)
			{
				InstancePopup.OpenAndSetPopup(Util.GetLocalizeText("Cont_JoinLimitLadder", guildData._ladderLimit), 3f);
			}
			else
			{
				PopupBase.current.ClosePopup();	
				// Read again so that ResponseApplyJoiningGuild knows whether to show the
				// join-request notice.
				_isPublic = GuildSimpleInfo.current._currentGuildData._isPublic;
				var request = new creatures.Request();
				request.guild_id = GuildSimpleInfo.current._currentGuildData._guildId;
				request.chat_ment = _isPublic ? string.Empty : _joinMent;
				SendGameServer(C2S_Command.APPLY_TO_JOINING_GUILD, request, ResponseApplyJoiningGuild, false);
			}
		
		}
		public void ApplyJoinGuild()
		{			
			string text = InputPopup.GetValue(0);
			text = text.Trim();		
			if(string.IsNullOrEmpty(text))
			{
				// An empty message falls back to the localized default text, which then goes
				// through the same length and word checks.
				text = Localization.Get("Input_JoinGuild");
			}
			if( !Util.IsStringCheckToByte(ChatType.GuildJoinInput, text) )
			{
				InstancePopup.OpenAndSetPopup("Cont_OverText", 3f);
			}
			else if( !Util.IsFreeOfForbiddenWords(text) )
			{
				InstancePopup.OpenAndSetPopup("Cont_ForbiddenWord", 3f);
			}
			else
			{
				_joinMent = text;
				ConfirmJoinGuild();
			}
		}
		private void ResponseGetGuildList(creatures.Response msg)
		{
			List<GuildSimpleData> list = new List<GuildSimpleData>();
			for(int i = 0 ; i < msg.guild_list.Count; ++i)
			{
				// Each entry is given its position in the server's list as its index.
				GuildSimpleData guildInfo = new GuildSimpleData(msg.guild_list[i], i);
				list.Add(guildInfo);
			}
			SetDataListWithRefresh( ResponsePacketType.GuildSimpleInfo , list);
		}
		private void ResponseApplyJoiningGuild(creatures.Response msg)
		{
			//Delete old chat files
			ChatData.RemoveFile();
			
			// Only private guilds show the pending-request popup, because joining them needs
			// approval.
			if(!_isPublic)
			{
				GlobalSystemPopup.OpenPopup();
				GlobalSystemPopup.SetPopup("Title_JoinRequest","Cont_JoinRequest");
			}
			else
			{
				
			}
		}
	}
}
