/*
 * Shows the daily quest tab. On open it sets up the three quest tabs and requests quest progress
 * from the game server, then orders the returned quests and binds each row's reward button.
 * Claiming a reward sends the selected row's function number. The reward response applies each
 * granted item to local user storage, reloads the list and shows a confirmation popup.
 */
namespace Creatures
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    public class QuestListViewer : ListViewerBase
    {
        #region Quest
        public override void OnInitialize()
        {
            base.OnInitialize();
            SetSimpleInfoGap(93, 1);
        }

        public override void OpenView()
        {
            base.OpenView();

            _contentsFrame.OpenTabFrame(0, new string[] { "Tab_DailyQuest", "Tab_Achievement", "Tab_EventQuest" });
            // Slot 0 is null because tab 0 is this view itself; the other tabs open their own
            // views.
            _contentsFrame.SetTabdelegate(new EventDelegate.Callback[] {null, GetView(ViewNo.AchievementsView).OpenView, GetView(ViewNo.EventQuestView).OpenView});

            RequestQuestsList();
        }

        public override void Refresh()
        {
            base.Refresh();
        }

        /////////////////////////////////////////////////////
        // PACKET
        /////////////////////////////////////////////////////
        void RequestQuestsList()
        {
            creatures.Request msg = new creatures.Request();
            msg.serial = 1;
            SendGameServer(creatures.C2S_Command.GET_QUEST_PROGRESS, msg, ResponseGetQuestsProgress);
        }

        public void RequestQuestReward()
        {
            // Reads the quest of the currently selected row and sends nothing until its value
            // reaches the table goal. For example, a goal of 5 with a value of 3 returns early.
            QuestData data = (QuestData)QuestSimpleInfo.current.infoData;
            int Goal = TableDailyQuest.GetFunctionValue(data.tableNo);
            if (Goal > data.value)
                return;

            creatures.Request msg = new creatures.Request();
            QuestData questData = (QuestData)QuestSimpleInfo.current.infoData;
            msg.quest_func = (int)questData.funcNo;
            SendGameServer(creatures.C2S_Command.RECEIVE_QUEST_REWARD, msg, ResponseRecieveQuestReward);
        }

        private void ResponseGetQuestsProgress(creatures.Response msg)
        {
            List<QuestData> receiveList = new List<QuestData>();
            List<QuestData> uninfosList = new List<QuestData>();
            int receiveIdx = 0;
            for (int i = 0; i < msg.quest_progress.Count; i++)
            {
                creatures.Response.Achievement data = msg.quest_progress[i];
                // Entries with a tier of zero or less are dropped.
                if (0 >= data.tier)
                    continue;

                QuestData questData = new QuestData(data);

                // A value of -1 marks a quest with no progress info. These quests are held back
                // and appended after all the others.
                if (-1 == questData.value)
                {
                    uninfosList.Add(questData);
                    continue;
                }

                int Goal = TableDailyQuest.GetFunctionValue(questData.tableNo);
                // receiveIdx never changes, so each completed quest is inserted at the front.
                // Completed quests therefore come first, in reverse arrival order. For example, A
                // done, B not done, C done and D at -1 gives C, A, B, D.
                if (Goal <= questData.value)
                {
                    receiveList.Insert(receiveIdx, questData);
                    // Any completed quest sets the count to 1; it is not reset to 0 here.
                    StorageUser.instance.achievementCount = 1;
                }
                else
                {
                    receiveList.Add(questData);
                }
            }

            if (0 < uninfosList.Count)
            {
                for (int uni = 0; uni < uninfosList.Count; uni++)
                {
                    receiveList.Add(uninfosList[uni]);
                }
            }

            uninfosList.Clear();

            SetDataListWithRefresh(ResponsePacketType.QuestSimpleInfo, receiveList);

            // Binding happens after the refresh, so it reaches the rows created for the new list.
            foreach (QuestSimpleInfo listObj in _simpleInfoList)
            {
                listObj.SetRewardButtonFunc(new EventDelegate(RequestQuestReward));
            }
        }

        private void ResponseRecieveQuestReward(creatures.Response msg)
        {
            // Reloads progress to show the claimed quest's new state, while the rewards below are
            // applied locally at once.
            RequestQuestsList();

            ItemType type = ItemType.None;
            int value;
            // Item types not listed below are ignored.
            for (int i = 0; i < msg.rewards.Count; i++)
            {
                type = (ItemType)msg.rewards[i].type;

                creatures.Creature creature;

                if (type == ItemType.Creature)
                {
                    creature = msg.rewards[i].creature;
                    // Creature rewards are added to the collection and reported as two AdBrix
                    // retention events, one by rarity and one by creature data id.
                    StorageUser.instance.AddCreature(creature.creature_id, creature.creature_data_id, creature.level, creature.exp, creature.skill_level);
                    int rare = TableCreature.GetRarity(creature.creature_data_id);
                    IGAWorks.AdBrix_RetentionCombine("Grade_Del_", rare.ToString());
                    IGAWorks.AdBrix_RetentionCombine("Creature_Del_", creature.creature_data_id.ToString());
                }
                else if (type == ItemType.Gem)
                {
                    value = msg.rewards[i].value;
                    StorageUser.instance.gem += value;
                }
                else if (type == ItemType.Gold)
                {
                    value = msg.rewards[i].value;
                    StorageUser.instance.gold += value;
                }
                else if (type == ItemType.Cp)
                {
                    value = msg.rewards[i].value;
                    StorageUser.instance.creaturePoint += value;
                }
                else if (type == ItemType.Ap)
                {
                    value = msg.rewards[i].value;
                    StorageUser.instance.actionPoint += value;
                }
                else if (type == ItemType.Bp)
                {
                    value = msg.rewards[i].value;
                    StorageUser.instance.battlePoint += value;
                }
            }

            // The top bar is redrawn so the new currency totals appear.
            _topUserInfo.RefreshData();

            GlobalSystemPopup.OpenPopup();
            GlobalSystemPopup.SetPopup("Title_DailyQuestReward", "Cont_DailyQuestReward", false);
        }
        #endregion
    }
}
