/*
 * Lists the player's mail and lets a selected mail's rewards be claimed. Opening the view requests
 * mail, and the response merges new, unexpired entries into the mail dictionary held in
 * StorageUser before redrawing from it. Tapping a row opens a portrait popup and remembers that
 * mail in _selectedMailData. Confirming requests its items, and that response applies the rewards
 * and removes the mail from the list and from storage.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using creatures;
namespace Creatures
{
	public class MailListViewer : ListViewerBase 
	{
		private MailData _selectedMailData;

		public override void OnInitialize ()
		{
			base.OnInitialize();

			SetSimpleInfoGap(93);
		}
		
		public override void OpenView ()
		{
			base.OpenView();
			RequestGetMail();
		}

		private void RequestGetMail()
		{
			creatures.Request req = new creatures.Request ();
			req.mail_id = MailData.lastOrder;
			SendGameServer (C2S_Command.GET_MAIL, req, ResponseGetMail, false);
		}

		public override void Refresh ()
		{
			base.Refresh ();
		}

		public void OpenMailPopup()
		{
			PortraitPopup popup = (PortraitPopup) PopupBase.GetPopup(PopupUINo.PortraitMailPopup);
			_selectedMailData = (MailData) MailSimpleInfo.current.infoData;
			string context = null;
			string fromName = null;
			string title = null;
			
			// Numbers above 1 mean the sender, title and body come from the message table, with
			// the stored content fed into the parsed message. Otherwise the mail's own title and
			// content are shown and fromName stays null.
			if(_selectedMailData.parsingMsgTableNo > 1)
			{
				fromName = TableMessageParser.GetFromNickName(_selectedMailData.parsingMsgTableNo);
				title = TableMessageParser.GetTitle(_selectedMailData.parsingMsgTableNo);
				context = TableMessageParser.GetParsingMessage(_selectedMailData.parsingMsgTableNo, _selectedMailData.content);
			}
			else
			{
				title = _selectedMailData.title;
				context = _selectedMailData.content;
			}	   
			
			popup.OpenPopup(false);
			popup.SetPopupLabel(title,  context, fromName, true);
			
			for(int i = 0; i < _selectedMailData.rewardCount; i++)
			{
				if(_selectedMailData.GetItemType(i) == ItemType.None)
				{
					continue;
				}
				else 
				if(_selectedMailData.GetItemType(i) == ItemType.Creature)
				{
					popup.SetPortraitFromTable(_selectedMailData.GetItemValue(i), i);
				}
				else if(_selectedMailData.GetItemType(i) == ItemType.GachaTicket || 
				        _selectedMailData.GetItemType(i) == ItemType.RetentionBox)
				{
					popup.SetSlotFromSprite(TableShop.GetProductImage(_selectedMailData.GetItemValue(i)), TableShop.GetItemValue(_selectedMailData.GetItemValue(i)),i, null);
				}
				else
				{
					popup.SetSlotFromSprite(Util.GetItemTypeSpriteName(_selectedMailData.GetItemType(i)), _selectedMailData.GetItemValue(i), i, null);
				}
				
				// Set inside the loop, so the confirm action is wired only when at least one
				// reward has a type other than None.
				popup.SetConfirmationFunc(GetMailItem);
			}
		}

		public void GetMailItem()
		{			
			if(_selectedMailData == null) { return; }
			
			creatures.Request req = new Request();
			req.mail_id = _selectedMailData.mailId;			
			
			SendGameServer(C2S_Command.RECEIVE_ITEM_OF_MAIL, req, ResponseRecieveItemOfMail, false);
		}

		void ResponseGetMail(creatures.Response msg)
		{

			// The selection is cleared after a successful claim, so this only sees a mail that was
			// opened but not claimed.
			if(_selectedMailData != null)
			{
				if(TableMessageParser.GetType(_selectedMailData.parsingMsgTableNo) == MessageParsingType.AttendanceReward)
				{
					IGAWorks.AdBrix_Retention("Check_Item");
				}
			}
			
			SortedDictionary<long, MailData> list = GSingleton<StorageUser>.instance.mailList;
			
			for(int i = 0; i < msg.mails.Count; i ++)
			{			
				MailData data = new MailData(msg.mails[i]);
				// Expired mails are skipped and ids already stored are kept, so repeated fetches
				// do not duplicate rows.
				if(MailData.IsOverKeepingTime(data))continue;
				if(!list.ContainsKey(data.mailId))
				{
					list.Add(data.mailId, data);
				}				
			}

			list.Reverse();

			// Values come out in ascending mail id order, because the dictionary is sorted by id.
			SetDataListWithRefresh(ResponsePacketType.MailSimpleInfo, list.Values.ToList());
			SetSimpleInfoFunc(OpenMailPopup);
			
		}

		void ResponseRecieveItemOfMail(creatures.Response msg)
		{

			bool isShow = true;
			foreach(creatures.Response.Reward reward in msg.rewards)
			{
                if (reward.type == (int)ItemType.Creature)
                {
                    // A creature reward plays its own reveal popup, so the generic item popup at
                    // the end is suppressed.
                    isShow = false;
                    CreatureData newCreatureData = new CreatureData(reward.creature.creature_id, reward.creature.creature_data_id, reward.creature.level, reward.creature.skill_level, reward.creature.exp, reward.creature.plus_level, reward.creature.plus_bonus_rate, false);
                    GambleDirectionPopup popup = (GambleDirectionPopup)PopupBase.GetPopup(PopupUINo.GambleDirectionPopup);
                    popup.OpenDirection(GambleType.CP, newCreatureData, true);

                    int _creatureRarity = TableCreature.GetRarity(reward.creature.creature_data_id);
                    IGAWorks.AdBrix_RetentionCombine("Grade_Del_", _creatureRarity.ToString());
                    IGAWorks.AdBrix_RetentionCombine("Creature_Del_", reward.creature.creature_data_id.ToString());
                }
				GSingleton<StorageUser>.instance.AddReward(reward);
				_topUserInfo.RefreshData(new ItemType[]{(ItemType)reward.type});
				
			}
			
			_dataList.Remove(_selectedMailData);
			// The mail id is read here, before _selectedMailData is cleared on the next line; this
			// order must be kept.
			GSingleton<StorageUser>.instance.mailList.Remove(_selectedMailData.mailId);
			_selectedMailData = null;
			Refresh();
			GSingleton<StorageUser>.instance.mailCount --;

			if (isShow)
			{
				GlobalSystemPopup.OpenPopup();
				GlobalSystemPopup.SetPopup("Title_GetItem", "Cont_GetItem", false);
			}
		}		
	}
}
