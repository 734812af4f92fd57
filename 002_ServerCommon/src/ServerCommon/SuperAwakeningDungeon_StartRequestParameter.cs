using ServerCommon;

namespace ServerCommon
{
    /// <summary>
    /// Request to start a super awakening dungeon; unlike the awakening version it sends no friend
    /// index.
    /// </summary>
    public class SuperAwakeningDungeon_StartRequestParameter : ClientProtocolGenenal
    {
        public int          didx    = 0;	
        public int          retry   = 0;	//0.플레이 1.재도전.	
        public int          reqno   = 0;	//0.열린 던젼 리스트 갱신 요청 이외 reqlevel 번호 지정.
        public int			usingTeamIdx  = 1;	    

        /// <summary>
        /// These fields have no initializer and default to false and zero.
        /// </summary>
        public bool         bUseCash;
        public int          dfevtidx;
        public bool         bProgressDF;

        public bool        bProtocolDailyActiveLimitOn;
    }
}
