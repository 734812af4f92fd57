/*
 * GBTN links a BtnState to a target MonoBehaviour and to the names of the methods that handle it.
 * GameButton.Update walks every GBTN entry each frame, reads the button's flags, and calls the
 * matching named method on the target through SendMessage. The press flag is cleared here. The
 * release and click flags are left for BtnState's end-of-frame coroutine to clear.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class GBTN
{
	public BtnState btn;
	public MonoBehaviour BtnMethod;
	public string pressInvoke;
	public string ispressedInvoke;
	public string releaseInvoke;
	public string clickInvoke;

	/// <summary>
	/// When this is true, the press and click handlers receive the button's GameObject as their
	/// argument.
	/// </summary>
	public bool bReturnValue = false;

	public void PressBtnDeletage()
	{
		if( pressInvoke.Length > 0 )
		{
			if(bReturnValue)
				BtnMethod.SendMessage( pressInvoke, btn.gameObject );
			else
				BtnMethod.SendMessage( pressInvoke );
		}
	}

	public void IsPressedBtnDeletage()
	{
		// The held-down handler is called on every frame that ispressed stays true, not just once.
		if( ispressedInvoke != null && ispressedInvoke.Length > 0 )
		{
			BtnMethod.SendMessage( ispressedInvoke );
		}
	}

	public void ReleaseBtnDeletage()
	{
		if( releaseInvoke.Length > 0 )
		{
			BtnMethod.SendMessage( releaseInvoke );
		}
	}
	public void ClickBtnDelegate()
	{
		if( clickInvoke.Length > 0 )
		{
			if(bReturnValue)
				BtnMethod.SendMessage( clickInvoke, btn.gameObject );
			else
				BtnMethod.SendMessage( clickInvoke );
		}
	}

}

public class GameButton : MonoBehaviour
{
	public List<GBTN> BtnList;

	void Awake()
	{
		Debug.LogError("GAMEBUTTON!!!!!!!!!! :" + this.gameObject.name);
	}

	void Update()
	{
		for( int i = 0; i < BtnList.Count; i++ )
		{
			// Entries with no button assigned are skipped, so an empty slot in the list does no
			// harm.
			if(BtnList[i].btn == null){
				continue;
			}

			if( BtnList[i].btn.onpress )
			{
				// The flag is cleared before the handler runs, so the press handler fires only
				// once even though the coroutine also clears the flag later.
				BtnList[i].btn.onpress = false;
				BtnList[i].PressBtnDeletage();
			}

			if( BtnList[i].btn.ispressed )
			{
				BtnList[i].IsPressedBtnDeletage();
			}

			if( BtnList[i].btn.onrelease )
			{
				BtnList[i].ReleaseBtnDeletage();
			}

			if( BtnList[i].btn.onclick )
			{
				BtnList[i].ClickBtnDelegate();
			}
		}
	}
}
