/*
 * Copies one server duel record into plain fields. The duel id later finds the local replay file;
 * the league id picks the tier icon, and the score and result are shown as received.
 */
using creatures;
using NorreNor;
using UnityEngine;

namespace Creatures
{
    public class BattleRecordData : DataStructBase
    {
        public long duelID;
        public int leagueDataID;
        public string enemyNickName;
        public int leaderDataID;
        public Response.DuelRecord.Result resultType;
        public int rewardLadderScore;
        public long date;

        public BattleRecordData(Response.DuelRecord record)
        {
            duelID = record.duel_id;
            leagueDataID = record.league;
            enemyNickName = record.nickname;
            leaderDataID = record.leader_data_id;
            resultType = record.victory_of_defeat;
            rewardLadderScore = record.reward_ladder_score;
            date = record.date;
        }
    }
}
