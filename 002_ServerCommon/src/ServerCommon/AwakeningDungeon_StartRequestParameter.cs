/*
 * Request starting an awakening dungeon run. usingTeamIdx defaults to 1, every other numeric field
 * to 0 and every flag to false, including bProtocolDailyActiveLimitOn, which has no initializer
 * and takes the language default.
 */
namespace ServerCommon
{
    public class AwakeningDungeon_StartRequestParameter : ClientProtocolGenenal
    {
	    public int			        didx		    = 0;	
        public int			        retry		    = 0;	//0.플레이 1.재도전.	
	    public int			        reqno		    = 0;	//0.열린 던젼 리스트 갱신 요청 이외 reqlevel 번호 지정.
	    public int					usingTeamIdx	= 1;	    
        public long					friendlyrefidx	= 0;

        public bool                 bUseCash        = false;
        public int                  dfevtidx        = 0;
        public bool                 bProgressDF     = false;
        public bool                 bProtocolDailyActiveLimitOn;
    }
}
