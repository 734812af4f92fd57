/*
 * Shows a short notice with an icon and a message. Either Init overload fills both and schedules
 * DestroyPopup after destroyTIme seconds, which closes through the Popup component on the same
 * object.
 */
using UnityEngine;

using ServerCommon;

public class PopupWorshipResult : MonoBehaviour 
{
	[SerializeField]
	private UILabel		lbMessage;

	[SerializeField]
	private UITexture	txIcon;

	private float destroyTIme = 3.0f;

	public void Init(string name, int heroIdx){
		txIcon.mainTexture = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_128,  TableManagerCS.instance.HeroTable.GetResName(heroIdx));
		lbMessage.text = SSLocalization.Format("GuildUI", 253, name);
		
		// Invoke finds the method by its name, so renaming DestroyPopup would keep the popup from
		// closing.
		Invoke("DestroyPopup", destroyTIme);
	}

	public void Init(string text, string icon){
		txIcon.mainTexture = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_128, icon);
		lbMessage.text = text;

		Invoke("DestroyPopup", destroyTIme);
	}

	void DestroyPopup()
	{
		gameObject.GetComponent<Popup>().PressOKCLRBtn();
	}
}
