/*
 * Fills one hero icon in the real-time arena UI and wires its button to either a hero-pick or a
 * ban callback. The two callback overloads store the identifiers the click handler reports, then
 * pass the drawing to the seven-argument overload. That overload reads the hero's base record for
 * grade and synastry and shows or hides child objects found by name. The mark methods set flags
 * that the click handlers read at click time, so a marked icon stops reporting clicks.
 */
using UnityEngine;
using ServerCommon.DataTables;

public class RealTimeArenaHeroIcon : MonoBehaviour
{
	public delegate void HeroSelectDelegate(long _manidx, int _idx);
	public delegate void HeroBanDelegate(int _slotno);
	[HideInInspector]public long HeroManIdx;
	[HideInInspector]public int HeroIdx;
	[HideInInspector]public int Slot;
	[HideInInspector]public bool bSelect;
	[HideInInspector]public bool bSet;
	[HideInInspector]public bool bBan;
	
	
	//영웅 리스트.
	public void SetHeroListIcon(ServerCommon.HeroCompanion hero, HeroSelectDelegate _delegate)
	{
		HeroManIdx = hero.manidx;
		HeroIdx = hero.idx;
		SetHeroListIcon(hero.idx, hero.lv, hero.maxlv, hero.entStep, hero.specialStep, hero.costidx, hero.cosmanidx);
		
		// EventDelegate.Set replaces any earlier onClick handlers, so a reused icon reports only
		// through the latest delegate. bSelect is read when the click happens, so calling
		// SetSelectMark later blocks further picks.
		EventDelegate.Set (this.GetComponent<UIButton> ().onClick, ()=> {
			if (bSelect)
			{
				return;
			}
			if (_delegate != null)
			{
				_delegate(HeroManIdx, HeroIdx);	
			}
		});
	}
	
	public void SetHeroListIcon(int _idx, int _lv, int _maxlv, int _entstep, int _specialstep,int _cosidx, int _slotno, HeroBanDelegate _delegate)
	{
		HeroIdx = _idx;
		Slot = _slotno;
		// This overload has no costume manidx, so 0L is passed and the icon is resolved from _idx
		// and _cosidx.
		SetHeroListIcon(_idx, _lv, _maxlv, _entstep, _specialstep, _cosidx, 0L);
		// bSet is set only by this ban overload, not by the hero-pick overload.
		bSet = true;
		
		// Reports the stored Slot rather than a captured copy, so a later change to Slot changes
		// what is reported; after SetBanMark the click is ignored.
		EventDelegate.Set (this.GetComponent<UIButton> ().onClick, ()=> {
			if (bBan)
			{
				return;
			}
			if (_delegate != null)
			{
				_delegate(Slot);
			}			
		});
	}
	
	public void SetHeroListIcon(int _idx, int _lv, int _maxlv, int _entstep, int _specialstep, int _cosidx , long _cosmanidx)
	{
		HeroBases hero = TableManagerCS.instance.HeroTable.FindHeroBase(_idx);
		
		string iconName = ManagerCS.instance.GetHeroCostumeIcon(_idx, _cosidx, _cosmanidx);
		transform.FindChild("photo").GetComponent<UITexture>().mainTexture = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_128, iconName);
		transform.FindChild("Lv").GetComponent<UILabel>().text = SSLocalization.Format("Arena",148,_lv);
		// With any special step, the special label replaces Strong and shows the sum, e.g. entstep
		// 5 and specialstep 2 give "7". Otherwise Strong shows entstep only when it is above zero.
		if (_specialstep > 0)
		{
			transform.FindChild("Strong").gameObject.SetActive(false);
			transform.FindChild("specialpowerLv").gameObject.SetActive(true);
			transform.FindChild("specialpowerLv").GetComponent<UILabel>().text = (_entstep+_specialstep).ToString();
		}
		else
		{
			transform.FindChild("specialpowerLv").gameObject.SetActive(false);
			if (_entstep > 0){
				transform.FindChild("Strong").gameObject.SetActive(true);
				transform.FindChild("Strong").GetComponent<UILabel>().text = SSLocalization.Format("Arena",149,_entstep);
			}
			else{
				transform.FindChild("Strong").gameObject.SetActive(false);
			}
		}
		// The star sprite depends on both max level and base grade, and MakePixelPerfect resizes
		// it to that sprite's size.
		transform.FindChild("star/Star").GetComponent<UISprite>().spriteName = 
			DefineClass.GetTranscendenceStarCheck(DefineClass.ProductType.Hero, _maxlv, hero.grade);
		transform.FindChild("star/Star").GetComponent<UISprite>().MakePixelPerfect();
		transform.FindChild("back").GetComponent<UISprite>().color = DefineClass.getHeroBackColor(hero.grade);
		// Synastry is hidden first so a reused icon does not keep an earlier hero's mark when
		// hero_synastry is 0.
		transform.FindChild("Synastry").gameObject.SetActive(false);
		if (hero.hero_synastry != 0)
		{
			transform.FindChild("Synastry").gameObject.SetActive(true);
			transform.FindChild("Synastry").GetComponent<UISprite>().spriteName = TableManagerCS.instance.HeroSynastryTable.GetSynastryIconName(hero.hero_synastry);
		}
		// Hides "off", so calling Init before this overload has its overlay undone.
		transform.FindChild("off").gameObject.SetActive(false);
	}
	
	public void Init()
	{
		Transform _off = transform.FindChild("off");
		if (_off != null)
		{
			_off.gameObject.SetActive(true);
		}
	}
	public void SetSelectMark()
	{
		bSelect = true;
		Transform _check = transform.FindChild("Check");
		if (_check != null)
		{
			_check.gameObject.SetActive(true);
		}
	}
	
	public void SetBanMark()
	{
		bBan = true;
		Transform _ban = transform.FindChild("ban");
		if (_ban != null)
		{
			_ban.gameObject.SetActive(true);
		}
	}
	public void SetDisable()
	{
		Transform _un = transform.FindChild("un");
		if (_un != null)
		{
			_un.gameObject.SetActive(true);
		}
	}
}
