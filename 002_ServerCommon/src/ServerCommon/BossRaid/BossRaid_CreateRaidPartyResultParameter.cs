/*
 * Holds the created room; roomInfo starts null until it is assigned.
 */
namespace ServerCommon.BossRaid
{    
    public class BossRaid_CreateRaidPartyResultParameter
    {
        public BossRaidRoomDesc roomInfo;
    }
}
