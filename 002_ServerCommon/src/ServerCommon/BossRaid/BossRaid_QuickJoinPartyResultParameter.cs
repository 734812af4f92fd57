/*
 * Holds the quick-joined room; roomInfo starts null until it is assigned.
 */
namespace ServerCommon.BossRaid
{    
    public class BossRaid_QuickJoinPartyResultParameter
    {
        public BossRaidRoomDesc roomInfo;
    }
}
