/*
 * Lists the heroes of one synastry in an awakening or super-awakening dungeon as icons cloned from
 * a template under a grid, each showing a short-lived tooltip on click. SetPopup sets the synastry
 * icon and title, gathers hero indexes from the matching dungeon table and builds one icon per
 * hero through SetHeroIcon. Each icon keeps its tooltip text in the name of a child object. Its
 * click handler starts SetToolTip, and the shared ToolTipTimer lets a new click or a drag-over
 * stop the running tooltip before another one starts.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ServerCommon.DataTables;
using System;
using ServerCommon;

using GameTable = ServerCommon.DataTables;

using AwakeningDungeon = ServerCommon.DataTables.AwakeningDungeonTable;
using SuperAwakeningDungeon = ServerCommon.DataTables.SuperAwakeningDungeonTable;

/// <summary>
/// Popupspecialdungeonhero에 사용되는 클래스.
/// </summary>
public class PopupSpecialDungeonHero : MonoBehaviour
{
    /// <summary>
    /// The synastry icon.
    /// </summary>
    public UISprite SynastryIcon;
    /// <summary>
    /// The title text.
    /// </summary>
    public UILabel TitleText;
    /// <summary>
    /// The monster list obj.
    /// </summary>
    public GameObject MonsterListObj;
    /// <summary>
    /// The hero list grid.
    /// </summary>
    public UIGrid HeroListGrid;
    /// <summary>
    /// The tool tip.
    /// </summary>
    public GameObject ToolTip;
    /// <summary>
    /// The running tooltip coroutine, or null; it is kept so the next click or drag-over can stop
    /// it.
    /// </summary>
    private IEnumerator ToolTipTimer = null;
    
    /// <summary>
    /// Sets the popup.
    /// </summary>
    /// <param name="_synastry">_synastry.</param>
    public void SetPopup(SpecialDungeonLobbyUI.eDungeonType _type, int _synastry)
    {
        SynastryIcon.spriteName = TableManagerCS.instance.HeroSynastryTable.GetSynastryIconName(_synastry);
        TitleText.text = SSLocalization.Format("specialDungeon", 298, TableManagerCS.instance.HeroSynastryTable.GetSynastryData(_synastry).name);

        List<int> heroList = new List<int>();

        // Other dungeon types leave heroList empty, so no icons are made.
        if (_type == SpecialDungeonLobbyUI.eDungeonType.Awaken) {
            List<AwakeningDungeon.SynastryDictionaryList> getOriginalList = TableManagerCS.instance.AwakeningDungeonTable.synastrydic.FindAll(row => row.synastry == _synastry);
            for (int i = 0; i < getOriginalList.Count; i++) {
                heroList.Add(getOriginalList[i].idx);
			}
		}
        else if (_type == SpecialDungeonLobbyUI.eDungeonType.SuperAwaken) {
            List<SuperAwakeningDungeon.SynastryDictionaryList> getOriginalList = TableManagerCS.instance.SuperAwakeningDungeonTable.synastrydic.FindAll(row => row.synastry == _synastry);
            for (int i = 0; i < getOriginalList.Count; i++) {
                heroList.Add(getOriginalList[i].idx);
            }
		}

        for (int i = 0; i < heroList.Count; i++)
        {
            // Each hero gets a new child cloned from MonsterListObj under the grid.
            GameObject obj = NGUITools.AddChild(HeroListGrid.gameObject, MonsterListObj);

            int id = heroList[i];

            SetHeroIcon(obj, id, false, false);
        }

    }


    /// <summary>
    /// Sets the hero icon.
    /// </summary>
    /// <param name="obj">Object.</param>
    /// <param name="idx">Index.</param>
    /// <param name="appear">true / false.</param>
    /// <param name="bBoss">true / false.</param>
    void SetHeroIcon(GameObject obj, int idx, bool appear, bool bBoss)
    {
        UISprite backColor = obj.GetComponent<UISprite>();
        backColor.color = DefineClass.DEFAULT_BGCOLOR;
        UITexture photo = obj.transform.FindChild("photo").GetComponent<UITexture>();
        UISprite bar = obj.transform.FindChild("bar").GetComponent<UISprite>();
        UISprite star = obj.transform.FindChild("star").GetComponent<UISprite>();        
        GameObject boss = obj.transform.FindChild("boss").gameObject;
        // The first child under "tooltip" carries the tooltip text in its name; SetToolTip reads
        // it from there.
        GameObject tooltipInfo = obj.transform.FindChild("tooltip").GetChild(0).gameObject;

        //get photo
        photo.mainTexture = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_128, TableManagerCS.instance.HeroTable.GetResName(idx));
        int grade = TableManagerCS.instance.HeroTable.GetGrade(idx);

        // With appear set, the bar and star are hidden and the background stays default; otherwise
        // the star sprite and the background follow the grade. SetPopup always passes false.
        if (appear)
        {
            bar.gameObject.SetActive(false);
            star.gameObject.SetActive(false);
        }
        else
        {
            //get number of star
            star.spriteName = DefineClass.getStarSpriteName(DefineClass.ProductType.Hero, grade);
            star.MakePixelPerfect();
            // The scale is set after MakePixelPerfect, which resizes the sprite to its native
            // size.
            star.transform.localScale = DefineClass.VECTOR_06;            
            backColor.color = DefineClass.getHeroBackColor(grade);
        }
        
        boss.SetActive(bBoss);

        // The text uses NGUI color tags: grade 5 gives "[f8ff2f]★5 [ffa42f]" followed by the hero
        // name.
        tooltipInfo.name = string.Format("[f8ff2f]★{0} [ffa42f]{1}", grade, TableManagerCS.instance.HeroTable.GetHeroName(idx));

        EventDelegate.Add(obj.GetComponent<UIEventTrigger>().onClick, () =>
        {
            ToolTip.SetActive(false);
            // Stopping the previous timer keeps an earlier coroutine from hiding the new tooltip
            // when its three seconds run out.
            if (ToolTipTimer != null) StopCoroutine(ToolTipTimer);
            ToolTipTimer = SetToolTip(tooltipInfo); StartCoroutine(ToolTipTimer);
        });

        // Dragging over an icon hides the tooltip and cancels its timer.
        EventDelegate.Add(obj.GetComponent<UIEventTrigger>().onDragOver, () =>
        {
            ToolTip.SetActive(false);
            if (ToolTipTimer != null) StopCoroutine(ToolTipTimer);
        });
    }
    /// <summary>
    /// Sets the tool tip.
    /// </summary>
    /// <returns>The tool tip.</returns>
    /// <param name="obj">Object.</param>
	IEnumerator SetToolTip(GameObject obj) 
	{
        ToolTip.SetActive(true);
        ToolTip.GetComponent<UILabel>().text = obj.name;
        // The label starts transparent and becomes visible one frame later, after its text and
        // position are set.
        ToolTip.GetComponent<UILabel>().alpha = 0f;
        Camera cam = UICamera.currentCamera;
        // The label is placed at the icon's world position, then moved 10 local units right and
        // up.
        ToolTip.transform.position = cam.ViewportToWorldPoint(cam.WorldToViewportPoint(obj.transform.position));
        ToolTip.transform.localPosition += new Vector3(10f, 10f, 0f);
        yield return null;
		ToolTip.GetComponent<UILabel>().alpha = 1f;

        // After three seconds the tooltip hides itself, unless a click or drag-over has already
        // stopped this coroutine.
        yield return new WaitForSeconds(3f);
		ToolTip.SetActive(false);
	}
}
