/*
 * Runs the achievement list screen. Opening the view asks the game server for progress, and the
 * response turns each record into an AchievementsData entry. Entries whose goal is reached go to
 * the front of the list, and each row's reward button is wired back to RequestAchievementReward.
 * Claiming a reward re-requests the list and shows the gem gain in a popup.
 * StorageUser.achievementCount acts as a shared flag: it is reset to 0 on each refresh and after a
 * reward, and set to 1 when any entry is claimable.
 */
using System.Collections.Generic;
using creatures;
using NorreNor;
using UnityEngine;

namespace Creatures
{
    public class AchievementsListViewer : ListViewerBase
    {
        private enum ChildParts
        {
            /// <summary>
            /// Part index of the label that shows the summed tier total.
            /// </summary>
            AchievementsCount = 4,
        }

        private UILabel _completeCount;

        public override void OnInitialize()
        {
            base.OnInitialize();

            SetSimpleInfoGap(93, 1);
         
            _completeCount = GetPart<UILabel>(ChildParts.AchievementsCount);

        }

        public override void OpenView()
        {
            base.OpenView();

            ContentsViewBase._contentsFrame.OpenTabFrame(1, "Tab_DailyQuest", "Tab_Achievement", "Tab_EventQuest");
            // The null in the middle is the slot for this view's own tab.
            ContentsViewBase._contentsFrame.SetTabdelegate(ContentsViewBase.GetView(ViewNo.QuestView).OpenView, null, ContentsViewBase.GetView(ViewNo.EventQuestView).OpenView);

            RequestAchievementsList();
        }

        public override void Refresh()
        {
            base.Refresh();
            SetSimpleInfoFunc(null);
        }

        private void RequestAchievementsList()
        {
            Request requestMsg = new Request();
            requestMsg.serial = 1;
            SendGameServer(C2S_Command.GET_ACHIEVEMENT_PROGRESS, requestMsg, ResponseGetAchievementProgress, false);
        }

        public void RequestAchievementReward()
        {
            // SetRewardButtonFunc registers SetCurrent before this handler, so current is the row
            // whose button was clicked.
            AchievementsData achie = (AchievementsData)AchievementsSimpleInfo.current.infoData;
            int goalValue = TableAchievement.GetValue(achie.tableNo);
            // Returns when the goal is not reached: goal 10 with value 7 sends nothing.
            // OnSetSimpleInfo also disables the button in that case.
            if (goalValue > achie.value)
            {
                return;
            }
            else
            {
                Request requestMsg = new Request();
                requestMsg.achieve_func = (int)((AchievementsData)AchievementsSimpleInfo.current.infoData).funcNo;
                SendGameServer(C2S_Command.RECEIVE_ACHIEVEMENT_REWARD, requestMsg, ResponseRecieveAchievementReward, false);
            }
        }

        private void ResponseGetAchievementProgress(Response msg)
        {
            List<AchievementsData> achievementsList = new List<AchievementsData>();
            int tier = 0;
            GSingleton<StorageUser>.instance.achievementCount = 0;
            for (int i = 0; i < msg.achievement_progress.Count; i++)
            {
                Response.Achievement data = msg.achievement_progress[i];

                // Records with tier 0 or lower are left out of both the list and the total.
                if (0 >= data.tier)
                    continue;

                AchievementsData dataAsset = new AchievementsData(data);
                if(dataAsset.tableNo == 191005001)
            {
                continue;
            }
                // Sums tier minus one per entry, so entries at tiers 3 and 1 add 2 + 0 = 2 to the
                // label.
                tier += TableAchievement.GetTier(dataAsset.tableNo) - 1;

                int goalValue = TableAchievement.GetValue(dataAsset.tableNo);
                if (goalValue <= dataAsset.value)
                {
                    // Inserting at index 0 puts claimable entries first, in reverse order of
                    // arrival.
                    achievementsList.Insert(0, dataAsset);
                    GSingleton<StorageUser>.instance.achievementCount = 1;
                }
                else
                {
                    achievementsList.Add(dataAsset);
                }
            }

            _completeCount.text = tier.ToString();

            SetDataListWithRefresh<AchievementsData>(ResponsePacketType.AchievementsSimpleInfo, achievementsList);

            // Runs after SetDataListWithRefresh so that the rows in _simpleInfoList exist and hold
            // the new data.
            foreach (AchievementsSimpleInfo achievementsInfo in _simpleInfoList)
            {
                achievementsInfo.SetRewardButtonFunc(new EventDelegate(RequestAchievementReward));
            }
        }

        private void ResponseRecieveAchievementReward(Response msg)
        {
            // Refreshing first lets the claimed row come back with its next tier.
            RequestAchievementsList();

            // 보상 팝업 출력
            GlobalSystemPopup.OpenPopup();
            // The gain is computed before gem is overwritten on the next line: stored 100 and
            // server 150 shows 50.
            GlobalSystemPopup.SetPopup("Title_AchieveReward", Util.GetLocalizeText("Cont_AchieveReward", msg.server_gem - GSingleton<StorageUser>.instance.gem), false);
            GSingleton<StorageUser>.instance.gem = msg.server_gem;
            ContentsViewBase._topUserInfo.RefreshData();
            GSingleton<StorageUser>.instance.achievementCount = 0;
        }

    }
}
