/*
 * Shows the member records for one raid and lets the player page through its raid histories. A
 * caller starts it through RequestRecordList with the origin raid data, which supplies the history
 * count and end time. Each page turn requests the record at the new history index from the game
 * server. The response redraws the boss name, HP gauge and page buttons, then fills the list with
 * one row per member.
 */
namespace Creatures
{
    using System.Collections.Generic;
    using UnityEngine;

    public class RaidHistoryListViewer : ListViewerBase
    {
        private RaidData _originRaidData;
        private RaidData _currentRaidData;

        #region child field
        private UILabel _creatureName;
        private UILabel _hpGaugeValue;
        private UISprite _hpGaugeProgress;
        private UIButton _turnRaidButton;
        private UIButton _prevButton;
        private UIButton _nextButton;

        /// <summary>
        /// This is the zero-based index of the history shown. Prev raises it and Next lowers it.
        /// </summary>
        private int _currentHistoryNumber;

        private Dictionary<string, GameObject> _bgList = new Dictionary<string, GameObject>();

        private enum ChildParts
        {
            // *** 상단 정보
            CreatureName = 3,       // 크리처 이름
            GaugeValue = 6,         // 게이지 수치
            GaugeProgress = 7,      // 게이지 프로그래스 바
            RaidButton = 8,
            PrevPage = 11,   // 이전 페이지
            NextPage = 12,   // 다음 페이지
        }

        private enum BuyButtonParts
        {
            Cost = 1,
        }

        private enum GambleButtonParts
        {
            Cost = 1,
        }
        #endregion

        #region override
        public override void OpenView()
        {
            base.OpenView();

            // The index is reset on open so paging starts from index 0.
            _currentHistoryNumber = 0;

            // Opens the guild tab frame with tab 1 selected, and each tab opens its own view.
            _contentsFrame.OpenTabFrame(1, new string[] { "Tab_Guild", "Tab_Raid", "Tab_MEMBER", "Tab_Request" });
            _contentsFrame.SetTabdelegate(new EventDelegate.Callback[] { GetView(ViewNo.GuildMain).OpenView, GetView(ViewNo.RaidView).OpenView, GetView(ViewNo.GuildMemberListViewer).OpenView, GetView(ViewNo.RequestUpgradeView).OpenView});
        }

        public override void OnInitialize()
        {
            base.OnInitialize();
            SetSimpleInfoGap(93, 1);

            #region child init
            _creatureName = base.GetPart<UILabel>(ChildParts.CreatureName);
            _hpGaugeValue = base.GetPart<UILabel>(ChildParts.GaugeValue);
            _hpGaugeProgress = base.GetPart<UISprite>(ChildParts.GaugeProgress);
            _turnRaidButton = base.GetPart<UIButton>(ChildParts.RaidButton);
            // The raid button opens the raid view directly.
            EventDelegate.Add(_turnRaidButton.onClick, GetView(ViewNo.RaidView).OpenView);
            _prevButton = base.GetPart<UIButton>(ChildParts.PrevPage);
            EventDelegate.Add(_prevButton.onClick, OpenPrevPage);
            _nextButton = base.GetPart<UIButton>(ChildParts.NextPage);
            EventDelegate.Add(_nextButton.onClick, OpenNextPage);
            #endregion
        }
        #endregion

        #region private method
        /// <summary>
        /// 수신된 레이드 정보를 기반으로 렌더링 해줍니다.
        /// </summary>
        private void SetRaidInfo(RaidData data)
        {
            _currentRaidData = data;
            // The history count always comes from the origin raid data. The three-argument
            // RequestRecordList must therefore have run before any response arrives.
            _currentRaidData.historySize = _originRaidData.historySize;
            string name = TableCreature.GetName(data.bossTableNo);
            // The bracketed hex codes are NGUI color tags that set the level and name colors.
            _creatureName.text = string.Format("[f5d526]LV.{0} [ffffff]{1}", data.creatureLevel, name);

            float maxhp = TableCreature.GetCreatureHP(data.bossTableNo, data.creatureLevel);
            _hpGaugeValue.text = string.Format("{0} / {1}", (int)data.bossCurrentHP, (int)maxhp);
            // The fill is current HP over max HP, so 2500 of 10000 gives 0.25 and the label "2500
            // / 10000".
            _hpGaugeProgress.fillAmount = data.bossCurrentHP / maxhp;

            string atlasName = TableCreature.GetIllustAtlasName(data.bossTableNo);
            string incon = TableCreature.GetIllustName(data.bossTableNo);

            // Only index 0 takes the origin end time.
            if (_currentHistoryNumber == 0)
            {
                _currentRaidData.endTime = _originRaidData.endTime;
            }
            // With a history count of 3, index 0 enables only Prev, index 1 enables both buttons,
            // and index 2 enables only Next.
            if (_currentHistoryNumber < _currentRaidData.historySize - 1)
            {
                _prevButton.isEnabled = true;
            }
            else
            {
                _prevButton.isEnabled = false;
            }

            if (_currentHistoryNumber > 0)
            {
                _nextButton.isEnabled = true;
            }
            else
            {
                _nextButton.isEnabled = false;
            }
        }
        #endregion

        #region public methods
        /// <summary>
        /// This is the entry point for callers; it stores the origin data that SetRaidInfo reads.
        /// </summary>
        public void RequestRecordList(long raidId, RaidData originRaidData, int historyIndex)
        {
            _originRaidData = originRaidData;
            RequestRecordList(raidId, historyIndex);
        }

        public void RequestRecordList(long raidId, int historyIndex)
        {
            creatures.Request msg = new creatures.Request();
            msg.raid_id = raidId;
            msg.raid_history_index = historyIndex;
            SendGameServer(creatures.C2S_Command.GET_RAID_RECORD, msg, ResponseGetRaidRecord);
        }
        #endregion

        #region protected method
        public override void Refresh()
        {
            base.Refresh();
        }
        #endregion

        #region UI event
        private void OpenNextPage()
        {
            // The guards keep the index within 0 to historySize - 1, so out-of-range clicks send
            // nothing.
            if (_currentHistoryNumber - 1 >= 0)
            {
                _currentHistoryNumber--;
                RequestRecordList(_currentRaidData.id, _currentHistoryNumber);
            }
        }

        private void OpenPrevPage()
        {
            if (_currentHistoryNumber + 1 <= _currentRaidData.historySize - 1)
            {
                _currentHistoryNumber++;
                RequestRecordList(_currentRaidData.id, _currentHistoryNumber);
            }
        }
        #endregion

        #region network
        private void ResponseGetRaidRecord(creatures.Response msg)
        {
            List<RaidHistoryData> historyDatas = new List<RaidHistoryData>();
            RaidData raidData = new RaidData(msg.raid_record);
            // The header is drawn from the record before the member rows are built from the same
            // record.
            SetRaidInfo(raidData);

            foreach (var memberInfo in msg.raid_record.members)
            {
                RaidHistoryData historyData = new RaidHistoryData(memberInfo);
                historyDatas.Add(historyData);
            }
            SetDataListWithRefresh(ResponsePacketType.RaidHistorySimpleInfo, historyDatas);
        }
        #endregion
    }
}
