using UnityEngine;

/// <summary>
/// The month's hero popup: the back key first closes its hero info panel if it is open.
/// </summary>
public class HeroMonth : MonoBehaviour
{
	public GameObject HeroInfoUI;
	public bool bOpenHeroInfoUI = false;

	public void CloseHeroInfo()
	{
		bOpenHeroInfoUI = false;
		if (HeroInfoUI != null)
			HeroInfoUI.SetActive(false);
	}
}
