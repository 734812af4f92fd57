/*
 * Shows the result of a tower boss summon. Init stores the owning Popup and fills the view from
 * the hero's base table row. Grade splits the view into two cases: grades up to 4, and grades 5
 * and above. Each case picks its own sound and its own effect object. The close button forwards to
 * the stored Popup, so Init must run before it is pressed.
 */
using UnityEngine;

public class PopupTowerResultSummonBoss : MonoBehaviour {
	public UISprite GradeImg;
	public UILabel NameLabel;
	public CharModelViewUI CharacterModel;
	/// <summary>
	/// Indexes into EffectObjs; Max is the number of effects and bounds the reset loop, so
	/// EffectObjs needs at least two entries.
	/// </summary>
	enum eEffect {
		EffectHeroGrade1_4,
		EffectHeroGrade5_6,
		Max,
	}
	public GameObject[] EffectObjs;

	private Popup popup;
	private UIController _uiContoller;

	void Awake() {
		_uiContoller = GameObject.Find("UIObject").GetComponent<UIController>();
	}

	public void Init(Popup _popup, ServerCommon.HeroCompanion _heroCompanion) {
		popup = _popup;

		setUI(_heroCompanion);
	}

	void setUI(ServerCommon.HeroCompanion _heroCompanion) {
		ServerCommon.DataTables.HeroBases _Table = TableManagerCS.instance.HeroTable.FindHeroBase(_heroCompanion.idx);

		if( _Table.grade <= 4 )
			SoundPlay.instance.Play(2032, SOUND_TYPE.EFFECT_TYPE, 0);
		else
			SoundPlay.instance.Play(2031, SOUND_TYPE.EFFECT_TYPE, 0);

		NameLabel.gameObject.SetActive(true);
		NameLabel.text = _Table.heroname;

		GradeImg.gameObject.SetActive(true);
		GradeImg.spriteName = DefineClass.getStarSpriteName(DefineClass.ProductType.Hero, _Table.grade);
		GradeImg.MakePixelPerfect();

		// The model and the chosen effect are both moved onto "Character_Layer" recursively, so
		// every child object gets the layer too.
		CharacterModel.MakeSimpleModel(_Table.uidx, 0, 0, null, LOBBY_ANIMATION_TYPE.LOBBY_BATTLEIDLE_TYPE);
		ManagerCS.instance.ChangeLayersRecursively(CharacterModel.transform, "Character_Layer");

		// Every effect is switched off first so only the one picked below stays on; grade 3
		// enables EffectObjs[0] and grade 6 enables EffectObjs[1].
		for (int i = 0; i < (int)eEffect.Max; i++) {
			EffectObjs[i].SetActive(false);
		}
		if( _Table.grade <= 4 ) {
			EffectObjs[0].SetActive(true);
			ManagerCS.instance.ChangeLayersRecursively(EffectObjs[0].transform, "Character_Layer");
		}
		else {
			EffectObjs[1].SetActive(true);
			ManagerCS.instance.ChangeLayersRecursively(EffectObjs[1].transform, "Character_Layer");
		}
	}

	public void SelectCloseBtn() {
		popup.PressCloseBtn();
	}
}
