/*
 * Fills one row of a hero usage ranking. It looks up the hero in HeroTable by heroidx and sets the
 * name, icon, grade background and star sprite, then formats the rank and the usage share. A click
 * passes the row's EvaluationDesc to the supplied delegate, and SelectListItem and
 * DeselectListItem toggle the highlight frame.
 */
using UnityEngine;
using ServerCommon;
using ServerCommon.DataTables;

public class HeroPopularityListItem : MonoBehaviour {

	public delegate void SelectListItemDelegate(EvaluationDesc data);

	public int HeroIdx;
	public UILabel HeroName;
	public UITexture HeroIcon;
	public UISprite IconBack;
	public UISprite Star;
	public UILabel Ranking;
	public UILabel Percent;
	public GameObject SelectFrame;

	public UIEventTrigger EventTrigger;

	public void SetListItem(EvaluationDesc _data, long _totCnt, SelectListItemDelegate _del)
	{
		HeroIdx = _data.heroidx;
		HeroBases data = TableManagerCS.instance.HeroTable.FindHeroBase(_data.heroidx);
		HeroName.text = data.heroname;
        HeroIcon.mainTexture = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_128, data.g_index);
		IconBack.color = DefineClass.getHeroBackColor(data.grade);
		Star.spriteName = DefineClass.getStarSpriteName(DefineClass.ProductType.Hero, data.grade);
		Star.MakePixelPerfect ();
		Star.transform.localScale = Vector3.one * 0.5f;

		// Ranks 1 to 3 get their own string and color; every other rank is formatted with its
		// number.
		if(_data.rank == 1)
		{
			Ranking.text = SSLocalization.Get("mainlobby", 476);
			Ranking.color = DefineClass.getColor("ff,e5,47");
		}
		else if(_data.rank == 2)
		{
			Ranking.text = SSLocalization.Get("mainlobby", 477);
			Ranking.color = DefineClass.getColor("ff,ff,ff");
		}
		else if(_data.rank == 3)
		{
			Ranking.text = SSLocalization.Get("mainlobby", 478);
			Ranking.color = DefineClass.getColor("fb,b5,7f");
		}
		else
		{
			Ranking.text = SSLocalization.Format("mainlobby", 479, _data.rank);
			Ranking.color = DefineClass.getColor("ff,e9,c2");
		}
		// The share is usecount / _totCnt * 100 rounded to one decimal, e.g. 37 of 240 gives 15.4.
		// A _totCnt of zero does not throw in float division; it yields infinity, or NaN when
		// usecount is also zero.
		Percent.text = SSLocalization.Format("mainlobby", 480, System.Math.Round( (float)_data.usecount / (float)_totCnt * 100f, 1 ));

		// EventDelegate.Set replaces the existing onClick handlers, so a reused row calls only the
		// latest delegate with the latest _data.
		EventDelegate.Set(EventTrigger.onClick, () => {
			_del(_data);
		});
	}

	public void SelectListItem(){
		SelectFrame.SetActive(true);
	}

	public void DeselectListItem(){
		SelectFrame.SetActive(false);
	}
}
