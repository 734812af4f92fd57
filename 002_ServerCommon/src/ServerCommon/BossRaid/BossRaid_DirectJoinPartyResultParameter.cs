/*
 * Holds the joined room; roomInfo starts null until it is assigned.
 */
namespace ServerCommon.BossRaid
{    
    public class BossRaid_DirectJoinPartyResultParameter
    {
        public BossRaidRoomDesc roomInfo;
    }
}
