namespace ServerCommon
{
    /// <summary>
    /// Request to start a hero dungeon; has no discount or daily limit fields.
    /// </summary>
    public class StartHeroDungeonRequestParameter : ClientProtocolGenenal
    {
	    public int			        didx		    = 0;	
        public int			        retry		    = 0;	//0.플레이 1.재도전.	
	    public int			        reqno		    = 0;	//0.열린 던젼 리스트 갱신 요청 이외 reqlevel 번호 지정.
	    public int					usingTeamIdx	= 1;	    
        public long					friendlyrefidx	= 0;

        public bool                 bUseCash        = false;
    }
}
