/*
 * Wraps one server Achievement as quest progress: its function kind, a table number taken from the
 * achievement's tier, and the current value.
 */
using UnityEngine;

using creatures;

namespace Creatures
{
    public class QuestData : DataStructBase
    {
        public AchieveFunction  funcNo;
        public int              tableNo;
        public int              value;

        public QuestData(creatures.Response.Achievement data)
        {
            funcNo = ((AchieveFunction)data.func_no);
            
            tableNo = data.tier;
            value = data.value;
        }
    }
}
