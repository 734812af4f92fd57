/*
 * Lists the heroes a vortex dungeon asks for. SetData must store the list before Start runs,
 * because InitUI walks it to clone one icon per hero under HeroListGrid. Each icon gets a photo,
 * grade stars, a grade colour and handlers for one shared ToolTip label: a click shows the label
 * near the icon for three seconds, and a drag over the icon hides it. ToolTipTimer holds the
 * running tooltip coroutine so a new click or drag can stop it first.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using ServerCommon.DataTables;

public class VortexDungeonHeroPopup : MonoBehaviour
{
	public GameObject MonsterListObj;
	public UIGrid HeroListGrid;
	public GameObject ToolTip;

	private List<VortexDungeonTable.HeroReqInfo> heroReqList;

	void Start()
	{
		InitUI();
	}

	IEnumerator ToolTipTimer;

	void Update()
	{
		
	}
	public void SetData(List<VortexDungeonTable.HeroReqInfo> heroList)
	{
		heroReqList = heroList;
	}

	void InitUI()
	{
		for(int i = 0;i < heroReqList.Count;i++)
		{
			GameObject obj = NGUITools.AddChild(HeroListGrid.gameObject, MonsterListObj);
			int idx = (int)heroReqList[i].heroIdx;
			// The only call passes appear and bBoss as false, so stars and the grade colour are
			// shown and the boss mark is hidden.
			SetHeroIcon(obj,idx,false,false);
		}
	}
	
	void SetHeroIcon(GameObject obj,int idx,bool appear,bool bBoss)
	{
		UISprite sprBack = obj.GetComponent<UISprite>();
		sprBack.color =  DefineClass.DEFAULT_BGCOLOR;
		
		UITexture tPhoto = obj.transform.FindChild("photo").GetComponent<UITexture>();
		UISprite sPhotoBand = obj.transform.FindChild("bar").GetComponent<UISprite>();
		UISprite sGrade = obj.transform.FindChild("star").GetComponent<UISprite>();
		GameObject gBoss = obj.transform.FindChild("boss").gameObject;
		// The tooltip text is stored as the name of the first child under "tooltip", and
		// SetToolTip reads it back from obj.name.
		GameObject tooltipInfo = obj.transform.FindChild("tooltip").GetChild(0).gameObject;
		
		tPhoto.mainTexture = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_128, TableManagerCS.instance.HeroTable.GetResName(idx));
		
		int grade = TableManagerCS.instance.HeroTable.GetGrade(idx);
		
		if (appear) {
			sPhotoBand.gameObject.SetActive(false);
			sGrade.gameObject.SetActive(false);
		} else {
			sGrade.spriteName = DefineClass.getStarSpriteName(DefineClass.ProductType.Hero, grade);
			sGrade.MakePixelPerfect();
			sGrade.transform.localScale = DefineClass.VECTOR_06;
			sprBack.color = DefineClass.getHeroBackColor(grade);
		}
		
		gBoss.SetActive(bBoss);

		// NGUI colour tags tint the grade and the name; a grade 5 hero yields "★5" followed by the
		// hero name.
		tooltipInfo.name = string.Format("[f8ff2f]★{0} [ffa42f]{1}",grade,TableManagerCS.instance.HeroTable.GetHeroName(idx));
		// Stopping the previous coroutine before starting a new one keeps an older three-second
		// timer from hiding the freshly shown tooltip early.
		EventDelegate.Add(obj.GetComponent<UIEventTrigger>().onClick, delegate()
		          	{ 			
			ToolTip.SetActive(false);
			if(ToolTipTimer != null)
			{
				StopCoroutine(ToolTipTimer);
			}
			ToolTipTimer = SetToolTip(tooltipInfo);
			StartCoroutine(ToolTipTimer);
		});
		EventDelegate.Add(obj.GetComponent<UIEventTrigger>().onDragOver, delegate()
		          {   
			ToolTip.SetActive(false);
			if(ToolTipTimer != null)
			{
				StopCoroutine(ToolTipTimer);
			}
		});
		
	}
	IEnumerator SetToolTip(GameObject obj)
	{
		ToolTip.SetActive(true);
		ToolTip.GetComponent<UILabel>().text = obj.name;
		// The label is filled and moved while fully transparent, and only turned opaque one frame
		// later.
		ToolTip.GetComponent<UILabel>().alpha = 0.0f;
		Camera cam = UICamera.currentCamera;
		Vector3 pos = cam.ViewportToWorldPoint(cam.WorldToViewportPoint(obj.transform.position));
		
		ToolTip.transform.position = pos;
		// The offset is added in local space after the world position is set, placing the label 10
		// units right of and above the icon.
		ToolTip.transform.localPosition += new Vector3(10f,10f,0f);
		yield return null;
		
		ToolTip.GetComponent<UILabel>().alpha = 1.0f;
		yield return new WaitForSeconds(3f);
		
		ToolTip.SetActive(false);
	}
}
