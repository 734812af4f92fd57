/*
 * Carries the result of an attendance move: whether it was paid with diamonds, the dice roll and
 * path positions, remaining dice time, updated currencies, the reward and completed missions.
 */
using System.Collections.Generic;

namespace ServerCommon.Attendance
{
    public class GoAttendanceResultParameter
    {
        public bool bUseDia;//출석보상을 다이아를 소모하여 보상을 받았는지..

        public int dicNumber;
        public int fromPathNo;
        public int toPathNo;
        public int remainDiceTime;
        
        public FinanceParameter finance = new FinanceParameter();
        public RewardValueDesc reward = new RewardValueDesc();
        public List<Numeric32> successMissionList = new List<Numeric32>();
    }
}
