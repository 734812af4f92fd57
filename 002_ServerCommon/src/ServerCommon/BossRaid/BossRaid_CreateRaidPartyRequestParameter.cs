/*
 * Request to open a raid room with a room type, a role, a difficulty and optional privacy.
 */
namespace ServerCommon.BossRaid
{
    public class BossRaid_CreateRaidPartyRequestParameter : ClientProtocolGenenal
    {
        public int roomType; // BossRaidRoomType
        public int myRoleType; //BossRaidRoleType        
        public int difficult;

        public bool bPrivateRoom;

        /// <summary>
        /// Starts as an empty string rather than null, so a public room sends a value without
        /// setting it.
        /// </summary>
        public string password = string.Empty;
    }
}
