/*
 * Fills a before-and-after growth comparison popup for one hero. SetGrowthInfoPopup sets only the
 * title. SetCompletePopup also loads the hero's icon, background colour and grade stars. Both then
 * call SetOption, which writes every old level and shows a new level only where it rose.
 */
using UnityEngine;
using ServerCommon;
using ServerCommon.DataTables;

public class PopupGrowthRoom_GrowthInfo : MonoBehaviour
{
	public UITexture HeroTexture;
	public UILabel HeroNameText;
	public UISprite HeroGrade;
	public UISprite HeroBack;
	public UILabel[] BeforeStat;
	public UILabel[] AfterStat;

	public void SetGrowthInfoPopup(HeroCompanion _herodata, HeroGrowth _before, HeroGrowth _after)
	{
		HeroBases herobase = TableManagerCS.instance.HeroTable.FindHeroBase(_herodata.idx);
		HeroNameText.text = SSLocalization.Format("mainlobby", 608, herobase.heroname);
		SetOption(_before, _after);
	}

	public void SetCompletePopup(HeroCompanion _herodata, HeroGrowth _before, HeroGrowth _after)
	{
		HeroBases herobase = TableManagerCS.instance.HeroTable.FindHeroBase(_herodata.idx);
		string iconname = ManagerCS.instance.GetHeroCostumeIcon(_herodata.idx, _herodata.costidx, _herodata.costidx);
		HeroTexture.mainTexture = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_128, iconname) as Texture;
		HeroBack.color = DefineClass.getHeroBackColor(herobase.grade);
		HeroNameText.text = SSLocalization.Format("mainlobby", 610, herobase.heroname);
		HeroGrade.spriteName = DefineClass.getStarSpriteName(DefineClass.ProductType.Hero, herobase.grade);
		HeroGrade.MakePixelPerfect();
		// Scaling after MakePixelPerfect leaves the stars at 60% of the size that call sets.
		HeroGrade.transform.localScale = Vector3.one * 0.6f;
		SetOption(_before, _after);
	}

	private void SetOption(HeroGrowth _before, HeroGrowth _after)
	{
		int[] beforelv = new int[BeforeStat.Length];
		for (int i = 0; i < BeforeStat.Length; i++)
		{
			if (null != _before)
			{
				// Label i shows growth option idx i+1. A null _before or a missing option reads as
				// level 0.
				HeroGrowthContext grow = _before.list.Find(row => row.idx == i + 1);
				beforelv[i] = (null != grow) ? grow.lv : 0;
			}
			else
			{
				beforelv[i] = 0;
			}
			BeforeStat[i].text = SSLocalization.Format("mainlobby", 621, beforelv[i]);
		}

		for (int i = 0; i < AfterStat.Length; i++)
		{
			HeroGrowthContext grow = _after.list.Find(row => row.idx == i + 1);
			// The after label appears only when the level rose: before 2 and after 3 shows it,
			// while before 3 and after 3 hides it. beforelv is read with the same index, so
			// AfterStat must not be longer than BeforeStat.
			if (null != grow && beforelv[i] < grow.lv)
			{
				AfterStat[i].gameObject.SetActive(true);
				AfterStat[i].text = SSLocalization.Format("mainlobby", 621, grow.lv);
			}
			else
			{
				AfterStat[i].gameObject.SetActive(false);
			}
		}
	}
}
