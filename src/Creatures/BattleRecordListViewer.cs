/*
 * Runs the duel history tab of the PVP screens. Opening it requests records from the game server,
 * and the response converts each into a BattleRecordData. The list keeps server order and is
 * handed to the base class to build rows.
 */
using System.Collections.Generic;
using creatures;
using NorreNor;
using UnityEngine;

namespace Creatures
{
    public class BattleRecordListViewer : ListViewerBase
    {
        public override void OnInitialize()
        {
            base.OnInitialize();
            SetSimpleInfoGap(93, 1);
        }

        public override void OpenView()
        {
            base.OpenView();
            RequestDuelRecord();

            // Selects tab index 3, the fourth title, which is this record tab.
            ContentsViewBase._contentsFrame.OpenTabFrame(3, "Tab_PVP", "Tab_MyLeague", "Tab_TOP", "Tab_Record");
            ContentsViewBase._contentsFrame.SetTabdelegate(ContentsViewBase.GetView(ViewNo.PVP).OpenView, ContentsViewBase.GetView(ViewNo.LeagueMyListViewer).OpenView,
                                                                ContentsViewBase.GetView(ViewNo.LeagueTopListViewer).OpenView, null);
        }

        private void RequestDuelRecord()
        {
            Request requestMsg = new Request();
            requestMsg.serial = 1;
            SendGameServer(C2S_Command.GET_DUEL_RECORD, requestMsg, ResponseGetDuelRecord, false);
        }

        private void ResponseGetDuelRecord(Response msg)
        {
            List<BattleRecordData> _myBattleData = new List<BattleRecordData>();

            // Rows keep the order in which the server sent the records.
            foreach (Response.DuelRecord _record in msg.duel_records)
            {
                BattleRecordData recordData = new BattleRecordData(_record);
                _myBattleData.Add(recordData);
            }

            SetDataListWithRefresh<BattleRecordData>(ResponsePacketType.BattleRecordSimpleInfo, _myBattleData);
        }

        private void ResponseShareReplay(Response msg)
        {
        }
    }
}
