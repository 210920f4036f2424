/*
 * Wraps one server achievement record; the record's tier field becomes tableNo, the key the
 * achievement table lookups use.
 */
using creatures;

namespace Creatures
{
    public class AchievementsData : DataStructBase
    {
        public AchieveFunction funcNo;
        public int tableNo;
        public int value;

        public AchievementsData(Response.Achievement data)
        {
            funcNo = (AchieveFunction)data.func_no;
            tableNo = data.tier;
            value = data.value;
        }
    }
}
