/*
 * Shows event quests as the third of the quest tabs. OpenView sets up the tabs and requests
 * progress from the game server. The response is sorted into claimable, in-progress and finished
 * entries, and each entry's reward button calls RequestQuestReward. A successful claim re-requests
 * the list, applies the rewards to StorageUser, and shows either the gamble popup or a
 * confirmation popup.
 */
using UnityEngine;

using creatures;

namespace Creatures
{
public class EventQuestListViewer : ListViewerBase
{    
    public override void OnInitialize()
    {
        base.OnInitialize();
        SetSimpleInfoGap( 93, 1 );
    }

    public override void OpenView()
    {
        base.OpenView();
        // Tab index 2 is this view; the first two tabs open the quest and achievement views, and
        // the third has no callback because it is already shown.
        _contentsFrame.OpenTabFrame( 2, new string[] { "Tab_DailyQuest", "Tab_Achievement", "Tab_EventQuest" } );
        _contentsFrame.SetTabdelegate( new EventDelegate.Callback[] { GetView(ViewNo.QuestView).OpenView, GetView(ViewNo.AchievementsView).OpenView, null });
        RequestQuestsList();
    }

    public override void Refresh()
    {
        base.Refresh();
    }

    private void RequestQuestsList()
    {
        Request request = new Request();
        request.serial = 1;
        SendGameServer(C2S_Command.GET_EVENT_QUEST_PROGRESS, request, ResponseGetQuestsProgress, false);
    }

    /// <summary>
    /// Works on the currently selected entry and sends nothing until its progress reaches the
    /// tier's target value.
    /// </summary>
    public void RequestQuestReward()
    {
        EventQuestData data = (EventQuestData)EventQuestSimpleInfo.current.infoData;
        int functionValue = TableEventQuest.GetFunctionValue(data.tier);
        // With a target of 10 and progress of 7 the method returns; at 10 or more it sends the
        // claim.
        if (functionValue > data.value)
            return;

        Request request = new Request();
        EventQuestData eventQuestData = (EventQuestData)EventQuestSimpleInfo.current.infoData;
        request.event_seq = eventQuestData.eventSeq;
        SendGameServer(C2S_Command.RECEIVE_EVENT_QUEST_REWARD, request, ResponseRecieveQuestReward, false);
    }

    private void ResponseGetQuestsProgress(Response msg)
    {
        System.Collections.Generic.List<EventQuestData> list = new System.Collections.Generic.List<EventQuestData>();
        System.Collections.Generic.List<EventQuestData> completeList = new System.Collections.Generic.List<EventQuestData>();
        for (int i = 0; i < msg.event_quest_progress.Count; i++)
        {
            Response.EventQuest progress = msg.event_quest_progress[i];
            // Entries with a tier of 0 or less are dropped.
            if (progress.tier <= 0) continue;

            EventQuestData item = new EventQuestData(progress);
            // A progress of -1 marks a finished quest, and these entries go to the end of the
            // list.
            if (item.value == -1)
            {
                completeList.Add(item);
            }
            else
            {
                int _reward = TableEventQuest.GetFunctionValue(item.tier);
                if (_reward > item.value)
                {
                    list.Add(item);
                }
                else
                {
                    // Claimable entries go to the front, so several claimable entries end up in
                    // reverse arrival order; any claimable entry sets achievementCount to 1.
                    list.Insert(0, item);
                    GSingleton<StorageUser>.instance.achievementCount = 1;
                }
            }
        }

        if (completeList.Count > 0)
        {
            for (int j = 0; j < completeList.Count; j++)
            {
                list.Add(completeList[j]);
            }
        }
        completeList.Clear();

        SetDataListWithRefresh<EventQuestData>(ResponsePacketType.EventQuestSimpleInfo, list);

        // After the list is rebuilt, binds every shown entry's reward button to
        // RequestQuestReward.
        foreach (EventQuestSimpleInfo info in _simpleInfoList)
        {
            info.SetRewardButtonFunc(new EventDelegate(RequestQuestReward));
        }
        // When the server sent no entries at all, the no-data panel's first two labels get the
        // empty-list texts; otherwise the panel is hidden.
        if (msg.event_quest_progress.Count <= 0)
        {
            UILabel[] labels = _noData.GetComponentsInChildren<UILabel>();
            labels[0].text = Localization.Get("NoList_EventQuest");
            labels[1].text = Localization.Get("NoList_EventQuestDescription");
        }
        else
        {
            _noData.gameObject.SetActive(false);
        }
    }

    private void ResponseRecieveQuestReward(Response msg)
    {
        // Progress is re-requested first, so the list refreshes after the claim.
        RequestQuestsList();
        ItemType itemType = ItemType.None;
        for (int i = 0; i < msg.rewards.Count; ++i)
        {
            itemType = (ItemType)msg.rewards[i].type;
            // Each reward type adds to the matching StorageUser counter. Creatures are added to
            // the inventory, and two retention events keyed by rarity and by creature data id are
            // sent.
            if (itemType == ItemType.Creature)
            {
                creatures.Creature data = msg.rewards[i].creature;
                GSingleton<StorageUser>.instance.AddCreature(data.creature_id,
                                                             data.creature_data_id,
                                                             data.level,
                                                             data.exp,
                                                             data.skill_level,
                                                             0,
                                                             0);
                int rarity = TableCreature.GetRarity(data.creature_data_id);
                IGAWorks.AdBrix_RetentionCombine("Grade_Del_", rarity.ToString());
                IGAWorks.AdBrix_RetentionCombine("Creature_Del_", data.creature_data_id.ToString());
            }
            else if (itemType == ItemType.Gem)
            {
                GSingleton<StorageUser>.instance.gem += msg.rewards[i].value;
            }
            else if (itemType == ItemType.Gold)
            {
                GSingleton<StorageUser>.instance.gold += msg.rewards[i].value;
            }
            else if (itemType == ItemType.Cp)
            {
                GSingleton<StorageUser>.instance.creaturePoint += msg.rewards[i].value;
            }
            else if (itemType == ItemType.Ap)
            {
                GSingleton<StorageUser>.instance.actionPoint += msg.rewards[i].value;
            }
            else if (itemType == ItemType.Bp)
            {
                GSingleton<StorageUser>.instance.battlePoint += msg.rewards[i].value;
            }
            else if (itemType == ItemType.GachaTicket)
            {
                // A gacha ticket reward plays the gamble popup for the received creature, stores
                // the reward through AddReward, and returns at once. Rewards after it in the same
                // response are not applied here, and the confirmation popup is skipped.
                CreatureData gambleData = null;
                gambleData = new CreatureData(msg.rewards[i].creature.creature_id,
                    msg.rewards[i].creature.creature_data_id,
                    msg.rewards[i].creature.level,
                    msg.rewards[i].creature.skill_level,
                    msg.rewards[i].creature.exp,
                    msg.rewards[i].creature.plus_level,
                    msg.rewards[i].creature.plus_bonus_rate, false);
                GambleDirectionPopup popup = (GambleDirectionPopup)PopupBase.GetPopup(PopupUINo.GambleDirectionPopup);
                popup.OpenDirection(GambleType.CP, gambleData, true);
                GSingleton<StorageUser>.instance.AddReward(msg.rewards[i]);
                _topUserInfo.RefreshData();
                return;
            }
        }
        // Refreshes the top bar with the new totals before opening the confirmation popup.
        _topUserInfo.RefreshData();
        GlobalSystemPopup.OpenPopup();
        GlobalSystemPopup.SetPopup("Title_EventQuestReward", "Cont_EventQuestReward", false );
    }
}
}
