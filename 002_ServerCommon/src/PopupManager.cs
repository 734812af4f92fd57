using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Makes, stacks and removes the Popup objects. CurrentPops is the stack, oldest first: each
/// popup sits 5 units nearer the camera than the one below it ((count + 1) * -5 on z) and its
/// "Camera" child draws above it. The message popups (OK, OKCLR, SMALLPOP ...) all come from the
/// common popup prefab (PopupCommon1, as PlayRECFunction loads it): the type decides which of its
/// parts are shown, and the buttons call the popup's PressOKBtn / PressCLRBtn, which run the
/// caller's callbacks and remove the popup.
/// </summary>
public partial class PopupManager : MonoBehaviour
{
	public static List<Popup> CurrentPops = new List<Popup>();

	// How many of the selected item the sell popup (ITEMSELL) sells; its -/+ buttons change it.
	public static int SellCount = 1;
	// manidx of the material last chosen in a material popup.
	public static long lastSelectedItem = 0;

	// The common message popup.
	const string CommonPopupPrefab = "UI/Popup/PopupCommon1";
	// Camera depth of the lowest popup; each popup above draws one higher.
	const float PopupCameraDepth = 10f;

	static PopupManager s_Instance = null;
	public static PopupManager instance
	{
		get
		{
			if (s_Instance == null)
			{
				s_Instance = FindObjectOfType(typeof(PopupManager)) as PopupManager;
			}

			if (s_Instance == null)
			{
				GameObject container = new GameObject("PopupManager");
				s_Instance = container.AddComponent(typeof(PopupManager)) as PopupManager;
			}

			return s_Instance;
		}
	}

	void OnApplicationQuit()
	{
		s_Instance = null;
	}

	static bool IsSmallPop(PopupType _type)
	{
		return _type == PopupType.SMALLPOP || _type == PopupType.SMALLPOP2;
	}

	// The message popups that have only the OK button.
	static bool IsOneButton(PopupType _type)
	{
		return _type == PopupType.OK || _type == PopupType.NOTHIDEOK || _type == PopupType.OKNONEBACK || _type == PopupType.GUILDCHECKIN;
	}

	Popup CreatePopup(string _prefab)
	{
		Object prefab = Resmanager.Load(_prefab, "prefab");
		if (prefab == null)
		{
			Debug.LogError("PopupManager: no popup prefab " + _prefab);
			return null;
		}

		GameObject obj = Instantiate(prefab) as GameObject;
		return obj.GetComponent<Popup>();
	}

	/// <summary>
	/// A message popup. okdlg runs on OK, clrdlg on cancel; both close it. A small popup
	/// (SMALLPOP, SMALLPOP2) has no button and shows its bubble at pos; with destroytime above 0
	/// the popup closes itself after that many seconds. option: every caller gives -1.
	/// </summary>
	public Popup MakePopup(PopupType type, string msg, delegatePopupMessage okdlg = null, delegatePopupMessage clrdlg = null, Vector3 pos = default(Vector3), float destroytime = 0f, int option = -1)
	{
		Popup popup = CreatePopup(CommonPopupPrefab);
		if (popup == null)
		{
			return null;
		}

		bool small = IsSmallPop(type);
		bool oneButton = IsOneButton(type);

		PlacePopup(popup);
		popup._PType = type;
		popup.Btn1Dlg = okdlg;
		popup.Btn2Dlg = clrdlg;
		popup.MakeTime = Time.time;
		popup.DestroyTime = destroytime;

		if (popup.PopupText != null)
		{
			popup.PopupText.text = msg;
		}

		if (popup.SmallPop != null)
		{
			popup.SmallPop.SetActive(small);
			if (small)
			{
				popup.SmallPop.transform.position = new Vector3(pos.x, pos.y, popup.SmallPop.transform.position.z);
			}
		}

		if (popup.CenterBtn != null)
		{
			popup.CenterBtn.SetActive(!small && oneButton);
			EventDelegate.Set(popup.CenterBtn.GetComponent<UIButton>().onClick, popup.PressOKBtn);
		}
		if (popup.LeftBtn != null)
		{
			popup.LeftBtn.SetActive(!small && !oneButton);
			EventDelegate.Set(popup.LeftBtn.GetComponent<UIButton>().onClick, popup.PressOKBtn);
		}
		if (popup.RightBtn != null)
		{
			popup.RightBtn.SetActive(!small && !oneButton);
			EventDelegate.Set(popup.RightBtn.GetComponent<UIButton>().onClick, popup.PressCLRBtn);
		}

		// A new small popup replaces the open one; a message popup closes the small ones.
		PushPopup(popup);

		return popup;
	}

	public Popup MakeBasicOKPopup(string msg, delegatePopupMessage okdlg = null)
	{
		return MakePopup(PopupType.OK, msg, okdlg);
	}

	/// <summary>
	/// An OK/cancel popup; leftBtnMsg and rightBtnMsg replace the button labels, and with
	/// bDestroy OK leaves the popup open.
	/// </summary>
	public Popup MakeBasicOKCLRPopup(PopupType type, string msg, delegatePopupMessage okdlg, delegatePopupMessage clrdlg = null, string leftBtnMsg = "", string rightBtnMsg = "", bool bDestroy = false)
	{
		Popup popup = CreatePopup(CommonPopupPrefab);
		if (popup == null)
		{
			return null;
		}

		if (popup.SetInfo != null)
		{
			EventDelegate.Set(popup.SetInfo.GetComponent<UIButton>().onClick, popup.PressOKBtn);
		}
		if (popup.RightBtn != null)
		{
			EventDelegate.Set(popup.RightBtn.GetComponent<UIButton>().onClick, popup.PressCLRBtn);
		}

		popup.SetBasicOKCLRPopup(type, msg, okdlg, clrdlg, leftBtnMsg, rightBtnMsg, bDestroy);
		return popup;
	}

	/// <summary>
	/// A small popup shown at pos (near the widget tapped) for destroytime seconds; basePos is the
	/// calling screen's position.
	/// </summary>
	public Popup MakeBasicSmallPopup(PopupType type, string msg, Vector3 basePos, Vector3 pos, float destroytime)
	{
		return MakePopup(type, msg, null, null, pos, destroytime);
	}

	/// <summary>
	/// The cost confirmation (New_PopupCheckCost, as GrowthRoomObject loads it): okdlg runs when
	/// the cost is accepted; freeBtnText labels the button of a free use.
	/// </summary>
	public Popup MakeCheckCostPopup(string msg, delegatePopupMessage okdlg, string freeBtnText)
	{
		Popup popup = CreatePopup("UI/Popup/New_PopupCheckCost");
		if (popup != null)
			popup.SetCheckCostPopup(msg, okdlg, freeBtnText);
		return popup;
	}

	public Popup MakeCheckCostPopup(string msg, delegatePopupMessage okdlg, ServerCommon.RewardType priceType, long priceValue)
	{
		Popup popup = CreatePopup("UI/Popup/New_PopupCheckCost");
		if (popup != null)
			popup.SetCheckCostPopup(msg, okdlg, priceType, priceValue);
		return popup;
	}

	/// <summary>
	/// The guide's help message (New_refina_help, as RenewalGuideQuestUpdated loads it).
	/// </summary>
	public Popup MakeRefina_HelpPopup(string text)
	{
		Popup popup = CreatePopup("UI/Popup/New_refina_help");
		if (popup != null)
			popup.SetRefina_HelpPopup(text);
		return popup;
	}

	/// <summary>
	/// The rune option change help (PopupRuneOptionHelp, the name RuneChange looks for).
	/// </summary>
	public Popup MakeRuneOptionChangeHelp(ServerCommon.Runes.RuneArticle rune)
	{
		Popup popup = CreatePopup("UI/Popup/PopupRuneOptionHelp");
		if (popup != null)
			popup.SetRuneOptionChangeHelpPopup(rune);
		return popup;
	}

	/// <summary>
	/// The rune option change result (PopupRuneOptionResult, the name UIController looks for).
	/// </summary>
	public Popup MakeRuneOptionChangeResult(ServerCommon.Runes.Rune_ChangeOptionResultParameter result)
	{
		Popup popup = CreatePopup("UI/Popup/PopupRuneOptionResult");
		if (popup != null)
			popup.SetRuneOptionChangeResultPopup(result);
		return popup;
	}

	/// <summary>
	/// The topmost open popup of that type, or null.
	/// </summary>
	public Popup GetPopup(PopupType type)
	{
		for (int i = CurrentPops.Count - 1; i >= 0; i--)
		{
			if (CurrentPops[i] != null && CurrentPops[i]._PType == type)
			{
				return CurrentPops[i];
			}
		}
		return null;
	}

	public void RemoveSmallPops()
	{
		for (int i = CurrentPops.Count - 1; i >= 0; i--)
		{
			if (i >= CurrentPops.Count)
			{
				continue;
			}
			if (CurrentPops[i] == null)
			{
				CurrentPops.RemoveAt(i);
			}
			else if (IsSmallPop(CurrentPops[i]._PType))
			{
				CurrentPops[i].RemovePop();
			}
		}
	}

	public void RemoveAllPops()
	{
		RemoveAllPopsAndSave(null);
	}

	/// <summary>
	/// Closes every popup except those of the types in saveTypes (and the cheat popup, which
	/// RemovePop never closes).
	/// </summary>
	public void RemoveAllPopsAndSave(List<PopupType> saveTypes)
	{
		List<Popup> pops = new List<Popup>(CurrentPops);
		for (int i = pops.Count - 1; i >= 0; i--)
		{
			if (pops[i] == null)
			{
				CurrentPops.Remove(pops[i]);
				continue;
			}
			if (saveTypes != null && saveTypes.Contains(pops[i]._PType))
			{
				continue;
			}
			pops[i].RemovePop();
		}
		SortCamera();
	}

	/// <summary>
	/// Gives the popups' cameras their depths in stack order, the newest on top.
	/// </summary>
	public void SortCamera()
	{
		for (int i = 0; i < CurrentPops.Count; i++)
		{
			Camera cam = PopupCamera(CurrentPops[i]);
			if (cam != null)
			{
				cam.depth = PopupCameraDepth + i;
			}
		}
	}

	/// <summary>
	/// Like SortCamera, but the popups below keep the depths they have: only the newest popup is
	/// put above the highest of them.
	/// </summary>
	public void BeforePopupHoldSortCamera()
	{
		if (CurrentPops.Count == 0)
		{
			return;
		}

		float top = PopupCameraDepth - 1f;
		for (int i = 0; i < CurrentPops.Count - 1; i++)
		{
			Camera cam = PopupCamera(CurrentPops[i]);
			if (cam != null && cam.depth > top)
			{
				top = cam.depth;
			}
		}

		Camera newest = PopupCamera(CurrentPops[CurrentPops.Count - 1]);
		if (newest != null)
		{
			newest.depth = top + 1f;
		}
	}

	static Camera PopupCamera(Popup popup)
	{
		if (popup == null)
		{
			return null;
		}
		Transform cam = popup.transform.FindChild("Camera");
		return cam != null ? cam.GetComponent<Camera>() : null;
	}
}
