/*
 * Guild screen where a player asks guild members to donate creatures toward leveling one of their
 * own creatures, and where members donate or the requester applies the upgrade. SetViewState
 * switches between the received-list state, for an active request or request selection, and the
 * support state for choosing donors. ChangeButton rebinds the single owner button for each step.
 * Each action sends a game server command whose response callback updates StorageUser and the
 * view. A request cooldown stored in StorageUser is counted down by a coroutine and blocks new
 * requests until it ends. The expected experience gain is computed locally from the filled
 * received slots.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using creatures;

namespace Creatures
{
	public class RequestUpgradeView : UpgradeViewBase
	{	
		/// <summary>
		/// Part ids passed to GetPart to find child widgets in OnInitialize.
		/// </summary>
		public enum ChildParts
		{
			CoolTime = 20,
			OwnerButton = 21, // 요청,수락,레벨업을 하기위한 버튼.
			DescriptionLabel = 25,
			ReceivedListParent = 26,
		}
		/// <summary>
		/// Time at which the request cooldown ends; copied from StorageUser on OpenView and on
		/// cancel.
		/// </summary>
		DateTime _coolTimeTimer;
		
		UILabel _coolTime;
		/// <summary>
		/// Set while UpdateTimer is running; OpenRequestInputPopup refuses new requests while it is
		/// true.
		/// </summary>
		bool _isCoolTime = false;
		UIButton _ownerButton;
		UILabel _ownerButtonLabel;
		UILabel _description;
		GameObject _receivedListParent;
		List<IconPortrait> _slotList = new List<IconPortrait>();
		RequestUpgradeViewState _viewState;
		
		int _requestedCreatureId = 0;
		string[] btnNames = new string[] { "btn_upgrade_cancel", "btn_upgrade_request", "btn_upgrade_request_delay", "btn_upgrade_suppert", "btn_upgrade_upgrade" };
		public RequestUpgradeViewState viewState { get { return _viewState; } }

		public override void OnInitialize()
		{
			base.OnInitialize();

			_coolTime = GetPart<UILabel>(ChildParts.CoolTime);
			_ownerButton = GetPart<UIButton>(ChildParts.OwnerButton);
			_ownerButtonLabel = UI.GetUIChildList<UILabel>(_ownerButton.gameObject)[0];
			_description = GetPart<UILabel>(ChildParts.DescriptionLabel);
			_receivedListParent = GetPart<GameObject>(ChildParts.ReceivedListParent);

			Dictionary<int, Transform> childList = UI.GetUIChildList<Transform>(_receivedListParent);
			for(int i = 0; i < childList.Count; ++i)
			{
				// Child keys start at 1, so slot i is built under childList[i + 1]; one portrait
				// slot is created for each child of the received list parent.
				IconPortrait iconPortrait = ResourceLoader.CreatePrefab("UI/", "Portrait", childList[i + 1]).GetComponent<IconPortrait>();
				iconPortrait.InitSlot();
				_slotList.Add(iconPortrait);
			}

			_maxFeedingCount = TableInitData.GetGuildEnforceSupportMaxCount(1);
		}
		
		public override void OpenView()
		{
			base.OpenView();
			
			// Makes CalculateSupportedGainExp use the 1.1 base factor instead of 1.0.
			_isRequestView = true;
			_coolTimeTimer = StorageUser.instance.requestUpgradeCoolTime;
			
			int requestedCreatureId = StorageUser.instance.requestedCreatureId;

			// Hides from the inventory the creatures that can't be requested, by the listed hide
			// types, given the current requested creature id.
			List<int> list = _inventory.GetHideCreatureIds(requestedCreatureId, InvenHideType.Upgrade, InvenHideType.Equipped, InvenHideType.MaxLevel);
			_inventory.SetInvenType(true, list.ToArray());

			_inventory.RefreshAllDeckWithCheckState();
			
			_inventory.ResetPosition();
			
			// Tab프레임 여는 부분
			_contentsFrame.OpenTabFrame(3, "Tab_Guild", "Tab_Raid", "Tab_MEMBER", "Tab_Request");
			// The fourth tab has no callback because it is this view.
			_contentsFrame.SetTabdelegate(new EventDelegate.Callback(ContentsViewBase.GetView (ViewNo.GuildMain).OpenView),
			                              new EventDelegate.Callback(ContentsViewBase.GetView (ViewNo.RaidView).OpenView),
			                              new EventDelegate.Callback(ContentsViewBase.GetView (ViewNo.GuildMemberListViewer).OpenView),
			                              null);
		}

		public override void CloseView()
		{
			base.CloseView();
		}
		
		public void OpenRequestUpgradeView()
		{
			OpenView();
			
			int requestedCreatureId = StorageUser.instance.requestedCreatureId;
			// A positive id means a request is already active, so the view shows its received
			// donations; otherwise the inventory is shown for choosing a creature to request.
			if(0 < requestedCreatureId)
			{
				CreatureData requestCreatureData = StorageUser.instance.GetCreatureDataAsNo(requestedCreatureId);
				SetViewState(RequestUpgradeViewState.ReceivedList, requestCreatureData);
			}
			else
			{
				SetViewState(RequestUpgradeViewState.ReceivedList, null);
			}
		}

		/// <summary>
		/// Ticks once per second, showing the time left until _coolTimeTimer as hh:mm:ss; once it
		/// passes, the button switches to REQUEST and the flag clears, ending the coroutine.
		/// </summary>
		IEnumerator UpdateTimer()
		{
			WaitForSeconds waitTime = new WaitForSeconds(1);
			_isCoolTime = true;
			TimeSpan timeSpan = _coolTimeTimer.Subtract(DateTime.Now);
			while(true)
			{
				timeSpan = _coolTimeTimer.Subtract(DateTime.Now);
				if(0 < timeSpan.TotalMilliseconds)
				{
					_coolTime.text = string.Format("{0:D2}:{1:D2}:{2:D2}", timeSpan.Hours, timeSpan.Minutes, timeSpan.Seconds);
				}
				else
				{
					ChangeButton(ButtonType.REQUEST);
					_isCoolTime = false;
					break;
				}
				yield return waitTime;
			}
		}

		public void SetViewState(RequestUpgradeViewState viewState, CreatureData creatureData)
		{
			_viewState = viewState;
			
			if(RequestUpgradeViewState.ReceivedList == viewState)
			{
				// With a creature selected, the received slots are shown and refreshed from the
				// server; without one, the inventory is shown and tapping a portrait opens the
				// request popup.
				bool isSelectedCreature = (null != creatureData);
				SetLevelUpInfo(creatureData);
				
				if(null != creatureData)
				{
					_inventory.gameObject.SetActive(false);
					_inventory.SetPortraitFunc(null);
					
					RequestRecievedCreatureList();

				}
				else
				{
					_inventory.gameObject.SetActive(true);
					ResetSimpleInfo();
					
					_inventory.SetPortraitFunc(OpenRequestInputPopup);
					
					// A positive remaining time means the cooldown is still running, so the
					// waiting button with its timer is shown.
					double requestToSeconds = _coolTimeTimer.Subtract(DateTime.Now).TotalSeconds;
					if(0 < requestToSeconds)
					{
						ChangeButton(ButtonType.WAITING);
					}
					else
					{
						ChangeButton(ButtonType.REQUEST);
					}
				}
				_inventory.gameObject.SetActive(!isSelectedCreature);
				
				_receivedListParent.gameObject.SetActive(isSelectedCreature);

				UpdateUpgradeInfo();
			}
			else if(RequestUpgradeViewState.SelectSupport == viewState)
			{
				// Support state: inventory taps select donor creatures and the button sends the
				// donation.
				SetLevelUpInfo(creatureData);
				
				_inventory.gameObject.SetActive(true);
				
				_inventory.SetPortraitFunc(SelectFeeder);
				
				_receivedListParent.gameObject.SetActive(false);
				
				ChangeButton(ButtonType.SURPPORT);
			}
		}

		/// <summary>
		/// Every call first restores shared defaults and clears onClick, so each case only sets
		/// what differs and no handler from an earlier state stays bound.
		/// </summary>
		private void ChangeButton(ButtonType type)
		{
			_ownerButton.normalSprite = "btn_yellow_game_start";
			_ownerButtonLabel.text = Util.GetLocalizeText("Request");
			
			_ownerButton.onClick.Clear();
			
			_coolTime.gameObject.SetActive (false);
			_ownerButton.gameObject.SetActive (true);
			
			_description.text = string.Empty;
			switch(type)
			{
			case ButtonType.CANCEL :
				_ownerButtonLabel.text = Util.GetLocalizeText("Request_Cancel");
				_description.text = Localization.Get ("RespondToLevelUP");
				
				EventDelegate.Add(_ownerButton.onClick, UpgradeCancelCheckPopup);
				break;
			case ButtonType.REQUEST :
				// In the request state the button is hidden; requests start from tapping an
				// inventory portrait instead.
				_ownerButton.gameObject.SetActive (false);
				_description.text = Localization.Get ("RequestInfo");
				break;
			case ButtonType.UPGRADE :
				_ownerButtonLabel.text = Util.GetLocalizeText("Request_Levelup");
				EventDelegate.Add(_ownerButton.onClick, SendUpgradeNow);
				break;
			case ButtonType.SURPPORT :
				_ownerButtonLabel.text = Util.GetLocalizeText("Request_Support");
				_description.text = Localization.Get ("DonationInfo");
				
				EventDelegate.Add(_ownerButton.onClick, SendSupportCreature);
				break;
			case ButtonType.WAITING :
				_ownerButton.normalSprite = "btn_yellow_game_start_disable";
				_ownerButtonLabel.text = Util.GetLocalizeText("CoolTime");
				_coolTime.gameObject.SetActive (true);
				_description.text = string.Empty;
				
				// Starts a new UpdateTimer coroutine on each WAITING call.
				StartCoroutine (UpdateTimer());
				
				break;
			default : break;
			}
		}

		private void OpenRequestInputPopup()
		{
			// 쿨타임일 경우 요청 안됨..
			if(true == _isCoolTime)
			{
				GlobalSystemPopup.OpenPopup();
				GlobalSystemPopup.SetPopup("Title_NotRequestCreature", "kCooldown", false);
				return;
			}
			
			InputPopup inputPopup = (InputPopup)PopupBase.GetPopup (PopupUINo.InputMiddlePopup);
			inputPopup.OpenPopup (isIndependent:true);
			inputPopup.SetConfirmationFunc(SendRequestUpgrade);

			inputPopup.SetPopupLabel("Title_RequestCreature", "Input_RequestCreature", "Cont_RequestCreature");
		}
		
		private void UpgradeCancelCheckPopup()
		{
			GlobalSystemPopup.OpenPopup();
			GlobalSystemPopup.SetPopup("Title_CancelRespondToLevelUP", "Cont_CancelRespondToLevelUp", true);
			GlobalSystemPopup.SetConfirmationFunc(SendRequestCancel);
		}
		
		/// <summary>
		/// Cancelling first asks the server for received donations; ResponseGetSupportCreatures
		/// sends the actual cancel only when none exist.
		/// </summary>
		private void SendRequestCancel()
		{
			if(null == _creatureData)
			{
				return;
			}
			
			Request request = new Request ();
			request.serial = 1;
			SendGameServer (C2S_Command.GET_RECEIVED_SUPPORT_CREATURES, request, ResponseGetSupportCreatures, false);
		}

		private void ResponseGetSupportCreatures(Response msg)
		{
			// A request that already has donations can't be cancelled; the popup's confirm reloads
			// the received list instead.
			if(0 < msg.received_creatures.Count)
			{
				GlobalSystemPopup.OpenPopup();
				GlobalSystemPopup.SetPopup("Title_UnableRequestCancel", "Cont_UnableRequestCancel", false);
				GlobalSystemPopup.SetConfirmationFunc(RequestRecievedCreatureList);
				return;
			}
			
			Request request = new Request ();
			request.serial = 1;
			SendGameServer (C2S_Command.CANCEL_REQUESTED_CREATURE_UPGRADE, request, ResponseRequestCancel, false);
		}

		#region SEND_UPGRADE
		/// <summary>
		/// An empty or whitespace-only message falls back to the localized default text, then must
		/// pass the forbidden word and byte length checks or the send is dropped with a short
		/// popup.
		/// </summary>
		private void SendRequestUpgrade()
		{
			string chatMent = InputPopup.GetValue (0);
			// 앞뒤에 공백값을 삭제
			chatMent = chatMent.Trim();
			
			if(chatMent.Length <= 0)
			{
				chatMent = Localization.Get ("Input_RequestCreature");
			}
			
			if(false == Util.IsFreeOfForbiddenWords(chatMent))
			{
				InstancePopup.OpenAndSetPopup ("Cont_ForbiddenWord", 3.0f);
				return;
			}
			
			if(false == Util.IsStringCheckToByte(ChatType.RequestInput, chatMent))
			{
				InstancePopup.OpenAndSetPopup ("Cont_OverText", 3.0f);
				return;
			}
			if(string.IsNullOrEmpty(chatMent))
			{
				chatMent = Localization.Get ("Input_RequestCreature");
			}
			
			Request request = new Request ();
			_requestedCreatureId = -1;
			// The creature comes from the tapped portrait; if that gives no positive id, the
			// stored requested id is used.
			if(null != PortraitBase.current)
			{
				_requestedCreatureId = PortraitBase.current.creatureId;
			}
			
			if(0 >= _requestedCreatureId)
			{
				_requestedCreatureId = StorageUser.instance.requestedCreatureId;
			}
			
			request.creature_id = _requestedCreatureId;
			request.chat_ment = chatMent;	
			SendGameServer (C2S_Command.REQUEST_CREATURE_UPGRADE, request, ResponseRequestCreatureUpgrage, false);
		}

		private void SendSupportCreature()
		{
			Request request = new Request ();

			request.support_creature_info = new Request.SupportCreatureInfo ();

			ChatData chatData = ChatSimpleInfo.current.chatData;
			request.support_creature_info.creature_ids = new List<int> ();
			// A single locked creature among the selection aborts the whole donation before
			// anything is sent.
			for(int i = 0; i < _inventory.selectedCreatureIds.Count; ++i)
			{
				if( StorageUser.instance.GetCreatureDataAsNo( _inventory.selectedCreatureIds[i] ).isLock == true )
				{
					InstancePopup.OpenAndSetPopup("LockCreature_Plural", 1.0f);
					return;
				}
				
				request.support_creature_info.creature_ids.Add ( _inventory.selectedCreatureIds[i] );
			}
			
			// The donation targets the chat entry currently selected, using its id and writer as
			// the receiving user.
			request.support_creature_info.chat_id = chatData.chatId;
			request.support_creature_info.target_user_id = chatData.writerId;
			SendGameServer (C2S_Command.SUPPORT_CREATURE_UPGRADE, request, ResponseSupportCreatureUpgrade, false);
		}

		private void SendUpgradeNow()
		{
			Request request = new Request ();
			request.serial = 1;
			SendGameServer (C2S_Command.UPGRADE_RECEIVED_SUPPORT_CREATURE, request, ResponseUpgradeReceivedSupportCreature, false);
		}
		#endregion SEND_UPGRADE
		
		private void RequestRecievedCreatureList()
		{
			Request request = new Request ();
			request.serial = 1;
			SendGameServer (C2S_Command.GET_RECEIVED_SUPPORT_CREATURES, request, ResponseGetReceivedSupportCreatures, false);
		}
		
		/// <summary>
		/// Fills the first N slots from the server list and resets the rest, then previews the
		/// result: experience gauges, the level the creature would reach, and either the upgrade or
		/// cancel button.
		/// </summary>
		private void ResponseGetReceivedSupportCreatures(Response msg)
		{
			int receivedFeedingCount = msg.received_creatures.Count;
			int buttonActiveCount = 0;
			for( int i = 0; i < _slotList.Count; i++ )
			{
				if(i < receivedFeedingCount)
				{
					_slotList[i].SetPortraitFromTableIndex(
						msg.received_creatures[i].creature_data_id, msg.received_creatures[i].level);
					++buttonActiveCount;
				}else{
					_slotList[i].ResetSlot();
				}
			}
		
			// Must run after the slots are filled, since CalculateSupportedGainExp reads the
			// slots' creature data.
			int supportGainExp = CalculateSupportedGainExp();
			float curMaxExp = TableCreature.GetExpFromExpTable(_creatureData.tableIndex, _creatureData.level);
			float requestedExp = _creatureData.curLevelExp;
			float supportExp = requestedExp + supportGainExp;
			// A negative table value is treated as max level: full gauges and a "Max" label.
			if(0 > curMaxExp)
			{
				_expLabel.text = "Max";
				_expCurGage.fillAmount = 1.0f;
				_expPreGage.fillAmount = 1.0f;
			}
			else
			{
				// Example: exp 50 of 200 with a gain of 182 gives a current fill of 0.25, a
				// preview fill of 1.16 and the label "232/200".
				_expCurGage.fillAmount = requestedExp / curMaxExp;
				_expPreGage.fillAmount = supportExp / curMaxExp;
				_expLabel.text = string.Format("{0}/{1}", supportExp, curMaxExp);
			}
			
			int requestLevel = _creatureData.level;
			// Works on a copy of the level; if the gain would change it, the level label turns
			// red.
			_creatureData.PostCalculateUpgrade(ref requestLevel, _creatureData.curLevelExp, supportGainExp);

			int maxLevel = TableCreature.GetMaxLevel(_creatureData.tableIndex);
			if(requestLevel != _creatureData.level)
			{
				_levelValueLabel.color = Color.red;
			}
			else
			{
				_levelValueLabel.color = Color.white;
			}
			
			_levelValueLabel.text = Util.StringFormat(requestLevel.ToString(), "/", maxLevel.ToString());
			
			// Any filled slot enables the upgrade button; with no donations the only action left
			// is cancel.
			if(0 < buttonActiveCount)
			{
				ChangeButton(ButtonType.UPGRADE);
			}else
			{
				ChangeButton(ButtonType.CANCEL);
			}
		}
		
		private void ResponseRequestCancel(Response msg)
		{
			_coolTimeTimer = StorageUser.instance.requestUpgradeCoolTime;
			// -1 clears the active request so the view goes back to request selection.
			StorageUser.instance.requestedCreatureId = -1;
			
			ResetSimpleInfo();
			_inventory.RefreshInventory(new FormationDeck[0]);
			RequestUpgradeView view = (RequestUpgradeView)GetView(ViewNo.RequestUpgradeView);
			
			view.OpenView();
			CreatureData creatureData = StorageUser.instance.GetCreatureDataAsNo(StorageUser.instance.requestedCreatureId);
			view.SetViewState(RequestUpgradeViewState.ReceivedList, null);
		}
		
		private void ResponseRequestCreatureUpgrage(Response msg)
		{
			StorageUser.instance.requestedCreatureId = _requestedCreatureId;
			// Cooldown end is now plus the table cooldown, read later by OpenView and
			// SetViewState.
			StorageUser.instance.requestUpgradeCoolTime = System.DateTime.Now.AddSeconds(TableInitData.GetGuildEnforceRequestCooldown(1));
			
			CreatureData creatureData = StorageUser.instance.invenCreatures[_requestedCreatureId];
			SetViewState(RequestUpgradeViewState.ReceivedList, creatureData);

			// IGAWorks Create
			IGAWorks.AdBrix_Retention("Guild_LV_Support"); // Key : 길드레벨업 지원요청
		}
		
		/// <summary>
		/// Donated creatures are removed from both the sorted list and the inventory, the list is
		/// re-sorted with the user's last sort type, and the view steps back.
		/// </summary>
		private void ResponseSupportCreatureUpgrade(Response msg)
		{
			for(int i = 0; i < _inventory.selectedCreatureIds.Count; ++i)
			{
				CreatureData creature = StorageUser.instance.invenCreatures[_inventory.selectedCreatureIds[i]];
				int rarity = TableCreature.GetRarity(creature.tableIndex);
				IGAWorks.AdBrix_RetentionCombine ("Grade_Del_", rarity.ToString());
				IGAWorks.AdBrix_RetentionCombine ("Creature_Del_", creature.tableIndex.ToString());

				StorageUser.instance.creatureSort.Remove (StorageUser.instance.GetCreatureDataAsNo(_inventory.selectedCreatureIds[i]));
				
				StorageUser.instance.invenCreatures.Remove(_inventory.selectedCreatureIds[i]);
			}
			StorageUser.instance.creatureSort.Sort(new SortCreatures(StorageUser.instance.lastSortType, true));

			_inventory.selectedCreatureIds.Clear();
			_inventory.RefreshAllDeckWithCheckState();
			
			_backController.OnBackButton();
		}
		
		/// <summary>
		/// Per filled slot: basic exp grows 10% per level above 1, then is scaled by the base
		/// factor plus 0.2 for a matching element. Example: basic 100 at level 5 gives 140, and
		/// times (1.1 + 0.2) gives 182. The sum is truncated to int only at the end.
		/// </summary>
		private int CalculateSupportedGainExp()
		{
			float supportGainExp = 0;
			ElementalType requestedCreatureElemental = _creatureData.elemental;
			float requestStandardFactor = _isRequestView == true ? 1.1f : 1.0f;
			for(int i = 0; i < _slotList.Count; ++i)
			{
				CreatureData creature = _slotList[i].creatureData;
				if(null == creature)
				{
					continue;
				}
				
				float typeBonusFactor = creature.elemental == requestedCreatureElemental ? 0.2f : 0.0f;
				
				float basicExp = TableCreature.GetBasicExp(creature.tableIndex);
				float creatureLevel = creature.level;
				float lvBonusFactor = basicExp + ((creatureLevel - 1) * 0.1f * basicExp);
				
				float finalExp = lvBonusFactor * (requestStandardFactor + typeBonusFactor);
				
				supportGainExp += finalExp;
			}
			
			return (int)supportGainExp;
		}
		
		private void ResponseUpgradeReceivedSupportCreature(Response msg)
		{
			CreatureData creatureData = StorageUser.instance.GetCreatureDataAsNo(msg.upgrade_creature.creature_id);
			
			UpgradeDirectionPopup upgradeDirectionPopup = (UpgradeDirectionPopup)PopupBase.GetPopup (PopupUINo.UpgradeDirectionPopup);
			// The upgrade popup is opened before the response's level, skill level and exp are
			// written and before the view resets the slots.
			upgradeDirectionPopup.OpenDirection(_creatureData, msg.upgrade_type, CalculateSupportedGainExp());
			
			creatureData.level = msg.upgrade_creature.level;
			creatureData.skillLevel = msg.upgrade_creature.skill_level;
			creatureData.curLevelExp = msg.upgrade_creature.exp;
			
			Response.UpgradeType type = msg.upgrade_type;

			// With a null creature the view returns to request selection, and requestedCreatureId
			// is then set to -1 to close the request.
			SetViewState(RequestUpgradeViewState.ReceivedList, null);
			
			StorageUser.instance.requestedCreatureId = -1;
			
			ResetSimpleInfo();
			_inventory.RefreshInventory(new FormationDeck[0]);

			// IGAWorks Create
			IGAWorks.AdBrix_Retention("Guild_LV_Succeed"); // Key : 길드레벨업 성공한 레벨업 횟수
		}
		
		/// <summary>
		/// Owner button modes chosen by ChangeButton.
		/// </summary>
		private enum ButtonType
		{
			CANCEL = 0,
			REQUEST = 1,
			WAITING = 2,
			SURPPORT = 3,
			UPGRADE = 4
		}
	}
}
