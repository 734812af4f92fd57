/*
 * Fills one guild-war castle entry in the UI from a CastleInfo: level and name labels, the
 * leader's hero icon on a grade-colored backing, one star per remaining point, and a castle sprite
 * and effect chosen by that point count. Awake caches the transform that Init resets, so Init must
 * run after Awake.
 */
using UnityEngine;
using System.Collections.Generic;
using ServerCommon.GuildConquest.GuildWar;


// 개별 성  정보
public class GuildWarCastle : MonoBehaviour {
	public UILabel LvLabel = null;
	public UILabel NameLabel = null;
    public UITexture PhotoTexture = null;
    public UISprite PhotoBack = null;
    public UISprite CastleSprite = null;
    public UIButton ClickButton = null;
    public List<GameObject> StarObj;
	public GameObject DuringEffect = null;
	public GameObject CastleV1Effect = null;
	public GameObject CastleV2Effect = null;
    public GameObject EndMark = null;

    private Transform _transform = null;


    void Awake()
    {
        _transform = this.transform;
    }


    public void Init(CastleInfo info, bool master)
    {
        _transform.localPosition = Vector3.zero;
		_transform.localScale = Vector3.one;
		LvLabel.text = SSLocalization.Format("GuildPvp", 123, info.level);
		NameLabel.text = info.name;
		
		string iconName = ManagerCS.instance.GetHeroCostumeIcon(info.photoIdx, info.leaderHero_cosidx, 0);
		PhotoTexture.mainTexture = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_128, iconName);
		
		PhotoBack.color = DefineClass.getHeroBackColor(TableManagerCS.instance.HeroTable.GetGrade(info.photoIdx));
		
		// All stars are hidden first, then the first info.point are shown, so info.point must not
		// exceed StarObj.Count.
		for (int i=0;i<StarObj.Count;++i) {
			StarObj[i].SetActive(false);
			}
		for (int i=0;i<info.point;++i) {
			StarObj[i].SetActive(true);
			}
		
		CastleV1Effect.SetActive(false);
		CastleV2Effect.SetActive(false);
		// master picks the "guild_m_" sprites over "guild_v_"; points 1 and 0 share a sprite, and
		// 0 differs only by the grayed photo.
		if (info.point == 3) {			// 성 3개 (흰색 깃발)
			CastleSprite.spriteName = master ? "guild_m_0" : "guild_v_0";
			}
		else if (info.point == 2) {	// 성 2개 (붉은색 깃발)
			CastleSprite.spriteName = master ? "guild_m_1" : "guild_v_1";
			CastleV1Effect.SetActive(true);
			}
		else if (info.point == 1) {	// 성 1개
			CastleSprite.spriteName = master ? "guild_m_2" : "guild_v_2";
			CastleV2Effect.SetActive(true);
			}
		else {									// 성 0개 (점령됨)
			CastleSprite.spriteName = master ? "guild_m_2" : "guild_v_2";
			PhotoTexture.color = Color.gray;
			}
		CastleSprite.MakePixelPerfect();
        
		EndMark.SetActive(info.bMyAtk);		// 적의 사진에 '표시'를 해준다.
        // With bMyAtk true the effect stays hidden even while bCombat is true.
        DuringEffect.SetActive(info.bMyAtk ? false : info.bCombat);		// 우리편을 공격중이면 DuringEffect 가 보여진다.
	}
}
