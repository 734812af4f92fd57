/*
 * Sets up the costume screen's top bar and keeps its finance display in step with the server. On
 * Awake it lays out five widgets on the shared finance controller and gives the bar's anchor a
 * camera if it has none. It then starts a polling coroutine and sends a costume finance request.
 * Network callbacks only deserialize the JSON reply and raise a flag. The coroutines check these
 * flags every 0.1 seconds and, on success, refresh the open costume screen's top UI.
 */
using UnityEngine;
using System.Collections;
using ServerCommon;
using ServerCommon.Costume;
using Newtonsoft.Json;

public class CostumeTopUI : TopUI
{

	TopUI topUI;

	/// <summary>
	/// Buy-point reply and its ready flag, set by RevCostume_BuyEncPoint and cleared by
	/// WaitCostume_BuyEncPoint.
	/// </summary>
	private Costume_BuyEncPointResultParameter costume_BuyEncPointResultParameter;
	private bool isReqCostume_BuyEncPointResultParameter = false;

	private Costume_GetFinanceResultParameter costume_GetFinanceResultParameter;
	private bool isRevCostume_GetFinanceResultParameter = false;
	
	/// <summary>
	/// True while a finance request started by UpdateCostumeCount is pending, so it cannot send a
	/// second one; WaitInitCostume clears it.
	/// </summary>
	private bool isInitCostume = false;

	private CostumeFinance costumeFinance;

	private RenewValue costumeCount;

	// Use this for initialization
	void Awake ()
	{
		_uiController = GameObject.Find ("UIObject").GetComponent<UIController> ();
		ManagerCS.instance.bShowPlayerMaxKey = false;

		TopUIObj = _uiController.transform.FindChild ("TopUI").gameObject;
		_uiController._FinaceObject = TopUIObj.GetComponent<UIFinaceController> ();
		// A TextIdx of zero leaves the title untouched.
		if (TextIdx != 0) {
			SetTitle (SSLocalization.Get ("topUI", TextIdx), string.Empty);
		}

		
		
		SetCostume();

		// A camera is filled in only when an anchor exists and has none; a direct child "Camera"
		// is preferred over "Cameras/Camera".
		if (TopUIObj.transform.GetComponent<UIAnchor> () != null && TopUIObj.transform.GetComponent<UIAnchor> ().uiCamera == null) {
			if (transform.FindChild ("Camera") != null) {
				TopUIObj.transform.GetComponent<UIAnchor> ().uiCamera = transform.FindChild ("Camera").GetComponent<Camera> ();
			} else {
				TopUIObj.transform.GetComponent<UIAnchor> ().uiCamera = transform.FindChild ("Cameras").FindChild ("Camera").GetComponent<Camera> ();
			}
		}

		NetworkCS._TopPresubtype = _subtype;

		// The coroutine polls the flag that RevCostume_GetFinanceParameter sets when the reply
		// below arrives.
		StartCoroutine (WaitInitCostume ());

		NetworkCS.instance.Connect (PacketType.Costume_GetFinanceRequestParameter, null, this.RevCostume_GetFinanceParameter);
		
	}

	void Update ()
	{
	}

	public void SetCostume ()
	{
		// Hiding every widget first leaves only the five placed below visible.
		_uiController._FinaceObject.SetWidgetInactiveAll ();
		
		_uiController._FinaceObject.SetWidgetPosition (TopUIType.Title, new Vector3 (-445f, 0f, 0f), 156, 0, true);
		
		_uiController._FinaceObject.SetWidgetPosition (TopUIType.ChatBtn, new Vector3 (475f, 0f, 0f), 0, 0, true);
		
		_uiController._FinaceObject.SetWidgetPosition (TopUIType.BackBtn, new Vector3 (-477f, -0.6f, 0f), 0, 0, true);

		_uiController._FinaceObject.SetWidgetPosition (TopUIType.Cash, new Vector3 (210f, 0f, 0f), 0, 0, true);
		
		_uiController._FinaceObject.SetWidgetPosition (TopUIType.Ruby, new Vector3 (375f, 0f, 0f), 0, 0, true);
	}

	void RevCostume_BuyEncPoint (ref string obj)
	{
		this.costume_BuyEncPointResultParameter = JsonConvert.DeserializeObject<Costume_BuyEncPointResultParameter> (obj);

		this.isReqCostume_BuyEncPointResultParameter = true;
	}

	IEnumerator WaitCostume_BuyEncPoint ()
	{
		while (true) {
			if (this.isReqCostume_BuyEncPointResultParameter) {
				
				// The flag is reset before handling, so a later reply is processed again.
				this.isReqCostume_BuyEncPointResultParameter = false;
				
				if (NetworkCS.CheckNetworkError (null)) {

					ManagerCS.instance.UpdateActiveLimitInfo (PacketType.Costume_BuyEncPointRequestParameter, costume_BuyEncPointResultParameter.limit);
					                    
					Debug.Log ("WaitCostume_BuyEncPoint ok");

					SetCostumFinance ();

				} else {
					Debug.LogError ("연결 끊김.---" + NetworkCS.ResultValue);
				}

				// The coroutine ends after one reply, whether or not the network check passed.
				break;
			}
			
			yield return new WaitForSeconds (0.1f);
		}
	}

	public void SetCostumFinance ()
	{
		// The costume screen is found by its clone name; if it is not open, nothing is refreshed.
		GameObject go = GameObject.Find ("New_Costume2(Clone)");

		if (go != null) {
			go.GetComponent<CostumeEquip> ().InitTopUI ();
		}
	}
	
	void UpdateCostumeCount ()
	{
		// A new request is sent only when the timer has run out, no reply is waiting, and no
		// request is already in flight.
		if (costumeCount.remainTime <= 0f && !isRevCostume_GetFinanceResultParameter && !isInitCostume) {
			isInitCostume = true;

			StartCoroutine (WaitInitCostume ());
			
			NetworkCS.instance.Connect (PacketType.Costume_GetFinanceRequestParameter, null, this.RevCostume_GetFinanceParameter);
		}
	}

	void RevCostume_GetFinanceParameter (ref string p)
	{
		this.costume_GetFinanceResultParameter = JsonConvert.DeserializeObject<Costume_GetFinanceResultParameter> (p);

		this.isRevCostume_GetFinanceResultParameter = true;
	}

	IEnumerator WaitInitCostume ()
	{
		while (true) {
			if (this.isRevCostume_GetFinanceResultParameter) {
				
				this.isRevCostume_GetFinanceResultParameter = false;

				// Clearing this lets UpdateCostumeCount send the next request.
				isInitCostume = false;
				
				if (NetworkCS.CheckNetworkError (null)) {
					Debug.Log ("WaitInitCostume ok");
					
					SetCostumFinance ();
				} else {
					Debug.LogError ("WaitInitCostume 연결 끊김.");
				}
				
				break;
			}
			
			yield return new WaitForSeconds (0.1f);
		}
	}

	void GoStoreDia ()
	{
		// The pending store index is copied into the active one before the store opens.
		ManagerCS.instance.costumeStoreIdx = ManagerCS.instance.tmpcostumeStoreIdx;
		_uiController._FinaceObject.GoStoreDia ();
	}

	void GoStoreGold ()
	{
		ManagerCS.instance.costumeStoreIdx = ManagerCS.instance.tmpcostumeStoreIdx;
		_uiController._FinaceObject.GoStoreGold ();
	}
}
