/*
 * Awake shows this object when the client language is KR and shows CNObj instead when it is CN.
 * Any other language hides both.
 */
using UnityEngine;
using System.Collections.Generic;

public class SSLocalizationObjectControl : MonoBehaviour {
	
	public GameObject CNObj = null;
	static Dictionary<string,int> ctj;
	
	void Awake () {
		switch (ApplicationData.ClientLanguage) {
			case "KR":
				gameObject.SetActive(true);
				if (CNObj != null) CNObj.SetActive (false);
				break;
			case "CN":
				gameObject.SetActive(false);
				if (CNObj != null) CNObj.SetActive (true);
				break;
		default :
				gameObject.SetActive(false);
				if (CNObj != null) CNObj.SetActive (false);
				break;
		}
	}
}
