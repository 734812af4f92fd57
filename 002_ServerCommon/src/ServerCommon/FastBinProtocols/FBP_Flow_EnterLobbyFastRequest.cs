/*
 * Request data on a ClientProtocolGenenal subclass, where did starts empty and bMainTain starts
 * true.
 */
using ServerCommon.RoomContents;
namespace ServerCommon.FastBinProtocols
{
    public class FBP_Flow_EnterLobbyFastRequest : ClientProtocolGenenal
    {
        public bool bFirst; // 처음 입장
        public string did = string.Empty;
        public int mkt;
        public string mainTime;
        public bool bMainTain = true;
    }

}
