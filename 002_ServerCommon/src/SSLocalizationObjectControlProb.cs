/*
 * When bKorAndLang is set, Awake activates this object for CN, or for KR when bKorIp holds
 * (loginIndex 5 or more) or bKor holds (otherwise). In all other cases it deactivates the object.
 */
using UnityEngine;

public class SSLocalizationObjectControlProb : MonoBehaviour {
	
	public bool bKorAndLang = false;
	void Awake () {
		if (bKorAndLang) {
			bool bOn = false;
			if (ApplicationData.ClientLanguage.Equals ("CN"))
			{
				bOn = true;
			}
			else if(ApplicationData.loginIndex >= 5)
			{
				if(ApplicationData.bKorIp && ApplicationData.ClientLanguage.Equals ("KR"))
				{
					bOn = true;
				}
			}
			else if(ApplicationData.bKor && ApplicationData.ClientLanguage.Equals ("KR"))
			{
				bOn = true;
			}
			
			gameObject.SetActive(bOn);
		}
	}
}
