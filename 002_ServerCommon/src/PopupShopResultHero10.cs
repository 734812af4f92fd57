/*
 * Shows a ten-hero draw result as cards that flip in one at a time. Init calls setUI, which turns
 * the store's index list into hero table rows, hides every card, replays its tweens and sets a
 * flag. The next Update fills the cards and starts the staging coroutine. That coroutine waits a
 * few frames, runs the card and sound coroutines side by side in 0.25 second steps, and shows the
 * close button after 2.65 seconds. Per-grade icon prefabs are loaded once and kept in fields, and
 * card children are reused on a repeat draw.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ServerCommon;
using ServerCommon.DataTables;

public class PopupShopResultHero10 : MonoBehaviour {

	public GameObject CloseBtnObj;
	
	public Transform[] CardTrans;
	
	/// <summary>
	/// Heroes resolved from the store's index list. setIconList removes the leading one, so
	/// heroListCount keeps the original total for the reveal loops.
	/// </summary>
	private List<HeroBases> HeroList = new List<HeroBases>();
	
	private GameObject tIconStoreResultHero10Grade3;
    private GameObject tIconStoreResultHero10Grade4;
    private GameObject tIconStoreResultHero10Grade5;
    private GameObject tIconStoreResultHero10Grade6;
	
	
	private Popup popup;
	
	private int heroListCount;
	
	private RenewalStoreUI.ProductInfo info;
	
	private bool bCardLoad;
	
	private UIController _uiContoller;
    private RenewalStoreUI _uiStore;
	
	private void Awake()
	{
		_uiContoller = GameObject.Find("UIObject").GetComponent<UIController>();
        _uiStore = _uiContoller.CurStateObject.GetComponent<RenewalStoreUI>();
	}

	private void Update()
	{
		if(bCardLoad == true)
		{
			bCardLoad = false;
			setIconList();
		}
	}

	public void Init(Popup _popup)
	{
		popup = _popup;
		
		setUI();
	}
	
	private void setUI()
	{
		info = _uiStore.GetProductInfo();

		HeroList.Clear();
		
		// Indices with no hero table row are skipped, so fewer cards than indices may be shown.
		for(int i=0; i<_uiStore.PopupShopResultHero10_HeroIdxList.Count; i++)
		{
			HeroBases hero = TableManagerCS.instance.HeroTable.FindHeroBase(_uiStore.PopupShopResultHero10_HeroIdxList[i]);
			if(hero != null)
			{
				HeroList.Add(hero);
			}
		}
		
		heroListCount = HeroList.Count;
		
		for(int i = 0; i < CardTrans.Length; i++)
		{
			CardTrans[i].gameObject.SetActive(false);
			// Hides the icon left on the card by a previous draw until the reveal turns it back
			// on.
			if(CardTrans[i].childCount > 0)
			 CardTrans[i].GetChild(0).gameObject.SetActive(false);
			
			// Restarting every tween on the card makes each draw replay the card animation from
			// the beginning.
			UITweener[] tweenList = CardTrans[i].GetComponents<UITweener>();
			for(int j=0; j<tweenList.Length; j++)
			{
				tweenList[j].ResetToBeginning();
				tweenList[j].PlayForward();
			}
		}
		
		bCardLoad = true;
	}
	
	private void setIconList()
	{
		CloseBtnObj.SetActive(false);
		
		int cnt = 0;
		
		// The first hero whose grade equals StoreResultHero10SortFirstGrade takes card 0, and the
		// rest keep their order. With ten heroes and the match at position 4, card 0 gets it and
		// cards 1 to 9 get the other nine. The list must contain such a hero, because setIcon
		// reads the grade of what Find returns.
		HeroBases hero3_6 = HeroList.Find(row => row.grade == GameConstraints.StoreResultHero10SortFirstGrade);
		setIcon(CardTrans[cnt], hero3_6);
		cnt++;
		
		HeroList.Remove(hero3_6);
		
		for(int i=0; i < HeroList.Count; i++)
		{
			setIcon(CardTrans[cnt], HeroList[i]);
			cnt++;
		}
		
		StartCoroutine(CoroutineMiseenScene());
	}
	
	/// <summary>
	/// Adds a grade-specific prefab only when the card is empty; otherwise it refills the child
	/// already there. Grades other than 3 to 6 add nothing, so in that case the card must already
	/// hold a child.
	/// </summary>
	private void setIcon(Transform _trans, HeroBases _heroBase)
	{	
		GameObject iconStore = null;
		
		if(_heroBase.grade == 3)
		{
			if(tIconStoreResultHero10Grade3 == null)
			{
				tIconStoreResultHero10Grade3 = Resmanager.Load("UI/Icon/IconStoreResultHero10Grade3", "prefab") as GameObject;
			}
			
			if(_trans.childCount == 0)
            {
	            iconStore = NGUITools.AddChild(_trans.gameObject, tIconStoreResultHero10Grade3);
			}
		}
		else if(_heroBase.grade == 4)
		{
			if(tIconStoreResultHero10Grade4 == null)
			{
				tIconStoreResultHero10Grade4 = Resmanager.Load("UI/Icon/IconStoreResultHero10Grade4", "prefab") as GameObject;
			}
			
			if(_trans.childCount == 0)
            {
	            iconStore = NGUITools.AddChild(_trans.gameObject, tIconStoreResultHero10Grade4);
			}
		}
		else if(_heroBase.grade == 5)
		{
			if(tIconStoreResultHero10Grade5 == null)
			{
				tIconStoreResultHero10Grade5 = Resmanager.Load("UI/Icon/IconStoreResultHero10Grade5", "prefab") as GameObject;
			}
			
			if(_trans.childCount == 0)
            {
	            iconStore = NGUITools.AddChild(_trans.gameObject, tIconStoreResultHero10Grade5);
			}
		}
		else if(_heroBase.grade == 6)
		{
			if(tIconStoreResultHero10Grade6 == null)
			{
				tIconStoreResultHero10Grade6 = Resmanager.Load("UI/Icon/IconStoreResultHero10Grade6", "prefab") as GameObject;
			}
			
			if(_trans.childCount == 0)
            {
	            iconStore = NGUITools.AddChild(_trans.gameObject, tIconStoreResultHero10Grade6);
			}
		}

        _trans.GetChild(0).localScale = new Vector3(1f, 1f, 1f);
		IconLoad load = _trans.GetChild(0).GetComponent<IconLoad>();
		UISprite iconImg = _trans.GetChild(0).GetComponent<UISprite>();
		UILabel nameLabel = _trans.GetChild(0).transform.FindChild("Label").GetComponent<UILabel>();
		UISprite gradeImg = _trans.GetChild(0).transform.FindChild("star").GetComponent<UISprite>();
		UISprite backImg = _trans.GetChild(0).transform.FindChild("background").GetComponent<UISprite>();
		
		load.ut.enabled = true;
		load.LoadImageToAsset(ASSET_TYPE.ASSET_ICON_128, _heroBase.g_index);
		nameLabel.text = _heroBase.heroname;
		gradeImg.spriteName = DefineClass.getStarSpriteName(DefineClass.ProductType.Hero, _heroBase.grade);
        gradeImg.MakePixelPerfect();
		gradeImg.transform.localScale = Vector3.one * 0.7f;
	}
	
	/// <summary>
	/// Six frames pass before the cards and sounds start.
	/// </summary>
	private IEnumerator CoroutineMiseenScene()
    {
		yield return null;
		yield return null;
		yield return null;
		yield return null;
		yield return null;
		yield return null;

        StartCoroutine(CoroutineEffectPlay());
        StartCoroutine(CoroutineSoundPlay());

        // With ten heroes the last card appears 2.25 seconds after the start, before the close
        // button returns at 2.65 seconds.
        yield return new WaitForSeconds(2.65f);

        CloseBtnObj.SetActive(true);
		ManagerCS.instance.MissionNoticePopup();
		ManagerCS.instance.RenewalGuideQuestUpdate();
    }
	
	private IEnumerator CoroutineEffectPlay()
    {
        int cnt = 0;
        while (cnt < heroListCount)
        {
			CardTrans[cnt].gameObject.SetActive(true);
			CardTrans[cnt].GetChild(0).gameObject.SetActive(true);
			cnt++;
			yield return new WaitForSeconds(0.25f);
        }
    }
	
	private IEnumerator CoroutineSoundPlay()
    {
        // The 0.03 second offset places each flip sound just after its card appears, since both
        // loops then step every 0.25 seconds.
        yield return new WaitForSeconds(0.03f);

        int cnt = 0;
        while (cnt < heroListCount)
        {
            SoundPlay.instance.Play(SOUND_LIST.CHARACTER_01_CARD_FLIP, SOUND_TYPE.EFFECT_TYPE);
            cnt++;

            yield return new WaitForSeconds(0.25f);
        }
    }
	
	public void SetRePurchaseUI()
	{
		setUI();
	}
	
	/// <summary>
	/// Neither button here checks a touch block or the tutorial, so both respond at any time.
	/// </summary>
	public void SelectRePurchaseBtn()
	{
		_uiStore.Popup_WaitTime = 0.0f;
		_uiStore.ReceivePacket(info.FunType);
	}
	
	
	public void SelectCloseBtn()
	{
		popup.PressCloseBtn();
	}

}
