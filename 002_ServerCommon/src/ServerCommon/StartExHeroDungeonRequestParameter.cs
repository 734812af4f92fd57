using ServerCommon;

namespace ServerCommon
{
    /// <summary>
    /// Request to start an extra hero dungeon, sending a full team setting instead of a team index.
    /// </summary>
    public class StartExHeroDungeonRequestParameter : ClientProtocolGenenal
    {
	    public int			        didx		    = 0;	
        public int			        retry		    = 0;	//0.플레이 1.재도전.	
	    public int			        reqno		    = 0;	//0.열린 던젼 리스트 갱신 요청 이외 reqlevel 번호 지정.
        public TeamSquadParameter   teamsetting     = new TeamSquadParameter();
    }
}
