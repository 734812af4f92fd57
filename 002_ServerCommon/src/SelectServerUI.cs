/*
 * Runs a server-choice screen in which each toggle button has an "un" child (unselected look) and
 * an "info" child (selected look), and a button counts as chosen while its "un" child is hidden.
 * Awake preselects one button from the default server number, ServerToggleBtn keeps only the
 * pressed button selected, and ServerSelectComplete turns the chosen button's index into a login
 * index and a saved server type.
 */
using UnityEngine;
using ServerCommon;

public class SelectServerUI : MonoBehaviour 
{
    public UIButton[]	ServerToggleButton;
    public UIButton		ServerSelectCompleteButton;
	public int			SelectServerID		= -1;

	void Awake()
	{
		// Preselects button 0 for None and the four regional types, button 1 for WorldIntegration
		// and button 2 for Armes, so the array needs at least three buttons for those cases.
		switch( (SoulSeekerServerType)DefineClass.DefaultServerNum ) {
		case SoulSeekerServerType.None:
		case SoulSeekerServerType.Korea:
		case SoulSeekerServerType.Global:
		case SoulSeekerServerType.Asia:
		case SoulSeekerServerType.China:
			{
				ServerToggleButton[0].transform.FindChild("un").gameObject.SetActive( false );
				ServerToggleButton[0].transform.FindChild("info").gameObject.SetActive( true );
				break;
			}
		case SoulSeekerServerType.WorldIntegration:
			{
				ServerToggleButton[1].transform.FindChild("un").gameObject.SetActive( false );
				ServerToggleButton[1].transform.FindChild("info").gameObject.SetActive( true );
				break;
			}
		case SoulSeekerServerType.WorldIntegration_Armes:
			{
				ServerToggleButton[2].transform.FindChild("un").gameObject.SetActive( false );
				ServerToggleButton[2].transform.FindChild("info").gameObject.SetActive( true );
				break;
			}
		}
	}

	public void ServerToggleBtn()
	{
		for( int i=0; i<ServerToggleButton.Length; ++i )
		{
			if( UIButton.current == ServerToggleButton[i] ) {
				continue;
			}

			ServerToggleButton[i].transform.FindChild("un").gameObject.SetActive( true );
			ServerToggleButton[i].transform.FindChild("info").gameObject.SetActive( false );
		}

		// Pressing a button that is already selected leaves it selected rather than toggling it
		// off.
		if( UIButton.current.transform.FindChild("un").gameObject.activeSelf )
		{
			UIButton.current.transform.FindChild("un").gameObject.SetActive( false );
			UIButton.current.transform.FindChild("info").gameObject.SetActive( true );
		}
		
        int aServerSelectCheck = 0;

		for( int i=0; i<ServerToggleButton.Length; ++i )
		{
			if( ServerToggleButton[i].transform.FindChild("un").gameObject.activeSelf )
			{
                aServerSelectCheck++;
			}
        }

        // The complete button shows its "un" look only when every toggle is unselected.
        if (aServerSelectCheck == ServerToggleButton.Length)
        {
			ServerSelectCompleteButton.transform.FindChild("un").gameObject.SetActive( true );
        }
        else if (aServerSelectCheck < ServerToggleButton.Length)
        {
			ServerSelectCompleteButton.transform.FindChild("un").gameObject.SetActive( false );
        }
	}

	public void ServerSelectComplete()
	{
        int aSelectServerCode = -1;

		// With more than one button selected, the highest index wins because later matches
		// overwrite earlier ones.
		for( int i=0; i<ServerToggleButton.Length; ++i )
		{
			if( !ServerToggleButton[i].transform.FindChild("un").gameObject.activeSelf )
			{
				aSelectServerCode = i;
			}
		}

		if( aSelectServerCode == -1 ) {
			Debug.LogError( "서버 선택이 되지 않았습니다" );
			return;
		}

		// An index that is none of the three cases leaves SelectServerID at its previous value, -1
		// at first.
		switch( (ApplicationData.SERVER_TYPE)aSelectServerCode )
        {
			case ApplicationData.SERVER_TYPE.HELCARDIZ:
			{
				SelectServerID = 2;
				break;
			}
			case ApplicationData.SERVER_TYPE.SAHAKAN:
			{
				SelectServerID = 5;
				break;
			}
			case ApplicationData.SERVER_TYPE.ARMES:
			{
				SelectServerID = 6;
				break;
			}
        }

		// A value of 0 is NONE, so the player's pick is used; a forced join server such as KR,
		// value 1, gives loginIndex 1.
		if( SceneStarter.sJoinServer == 0 ) {
			ApplicationData.loginIndex = SelectServerID;
		} else {
			ApplicationData.loginIndex = (int)SceneStarter.sJoinServer;
		}

		// Saves ServerType 0, 1 or 2; a login index outside these cases saves nothing.
		switch( (SoulSeekerServerType)ApplicationData.loginIndex ) {
		case SoulSeekerServerType.Korea:
		case SoulSeekerServerType.Global:
		case SoulSeekerServerType.Asia:
		case SoulSeekerServerType.China:
			{
				ApplicationData.eSeverType = ApplicationData.SERVER_TYPE.HELCARDIZ;
				PlayerPrefs.SetInt( "ServerType", 0 );
				break;
			}
		case SoulSeekerServerType.WorldIntegration:
			{
				ApplicationData.eSeverType = ApplicationData.SERVER_TYPE.SAHAKAN;
				PlayerPrefs.SetInt( "ServerType", 1 );
				break;
			}
		case SoulSeekerServerType.WorldIntegration_Armes:
			{
				ApplicationData.eSeverType = ApplicationData.SERVER_TYPE.ARMES;
				PlayerPrefs.SetInt( "ServerType", 2 );
				break;
			}
		}
	}
}
