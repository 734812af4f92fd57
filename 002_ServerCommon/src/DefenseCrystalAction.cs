/*
 * Runs a defense crystal: damage lowers its hit points, which pick one of four health stages,
 * update an HP bar and percentage label, and choose which numbered child model is shown. Each hit
 * also spawns a hit effect for one second and tints the shown model red with its textures blanked;
 * Update undoes the tint after 0.12 seconds. When HP reaches zero the registered callback fires
 * and the crystal locks into DESTROY, after which hits are ignored. InitHP sets the starting
 * stage, model and cached colors, so it should run before any hit.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

#pragma warning disable 219 
[System.Reflection.Obfuscation(Feature = "Apply to member * when method or constructor: virtualization", Exclude = false)]
public class DefenseCrystalAction : MonoBehaviour
{

	public delegate void Callback ();

	/// <summary>
	/// The integer values double as child object names: SetState shows the child named after the
	/// stage number, for example "2" for HP60.
	/// </summary>
	public enum CrystalState{
		IDLE = 0,
		HP100 = 1,
		HP60 = 2,
		HP20 = 3,
		HP0 = 4,
		DESTROY = 5,
		
	}

	bool IsColorChange;                                 //색을 바꾸고 있나
	float StartColorChangeTime;                       //색 변경 시작 시간
	GameObject AnimationObject;                         //에니메이션 중인 오브젝트
	
	Dictionary<string, Texture> MonsterTextureDic;      //메터리얼에 포함된 텍스쳐 맞춤 박스 
	/// <summary>
	/// Holds the last _Color found by InitObjectColor and is reapplied when the red flash ends.
	/// </summary>
	private Color ObjectColor = new Color ();          //오브젝트의 본래 색깔 
	
	Soccer.Inzaghi MaxHP = 100;

	Soccer.Inzaghi CurHP = 100;
	public CrystalState CurState = CrystalState.HP100;

	public GameObject HitEffect;

	[HideInInspector]
	public CharacterController charController;
	

	private CrystalState BefState;


	private BattleManager pBattleManager;
	private GameObject[] pDefenseUI;
	private UIProgressBar hpBar;
	private UILabel hpLabel;


	[NonSerialized]
	Callback mCachedCallback;

	/// <summary>
	/// When set, the label shows twice the bar fraction, so a full bar reads 200 %.
	/// </summary>
	private bool maxHPBoost;

	void Start()
	{

		charController = transform.GetComponent<CharacterController> ();

		GetDefenseUI ();
		StartCoroutine (CorrectPosition ());
		IsColorChange = false;
	}

	void Update()
	{
		UpdateColorChange ();
	}

	bool GetBattleManager()
	{
		
		// Returns true only on the call that does the lookup, so GetDefenseUI fetches the UI
		// references only on that first call.
		if(pBattleManager == null){
			pBattleManager = GameObject.Find ("BattleManager").transform.GetComponent<BattleManager> ();
			return true;
		}
		else{
			return false;
		}
	}



	/// <summary>
	/// Runs for the object's lifetime, lowering it 0.001 and raising it back each frame.
	/// </summary>
	IEnumerator CorrectPosition(){

		while(true){
			transform.position = transform.position - new Vector3(0,0.001f,0);
			yield return null;
			transform.position = transform.position + new Vector3 (0, 0.001f, 0);
		}

	} 


	public int GetCrystalID()
	{
		return 20000;
	}

	public void SetDelegate(Callback call)
	{
		mCachedCallback = call;
	}

	public void setHit(int dmg)
	{
		if (CurState == CrystalState.DESTROY) {
			return;
		}

		// HP is clamped at zero so SetState yields HP0 rather than a negative percentage, and the
		// value is copied to ManagerCS for other code to read.
		if ( (int)CurHP > 0 ) {
			CurHP -= dmg;

			if((int)CurHP <= 0){
				CurHP = 0;
			}

			ManagerCS.instance.CrystalData.curHp = CurHP;
			SetState ();
			StartCoroutine (StartHitEffect ());

			SetColorChange ();
		}
	}

	void GetDefenseUI()
	{
		if (GetBattleManager ()) {
			pDefenseUI = pBattleManager.GetDefenseInfoUI ();		
			hpBar =  pDefenseUI [0].transform.FindChild ("crystal/hp").GetComponent<UIProgressBar>();
			hpLabel = pDefenseUI [0].transform.FindChild ("crystal/hp_num").GetComponent<UILabel>();

		}
	}

	
	void SetCrystalHP(float per, int cur, int max, bool boost)
	{

		if(pDefenseUI == null){
			GetDefenseUI();
		}
		
		hpBar.value = per;
		
		if(boost){
			hpLabel.text = Mathf.CeilToInt(per * 200) + " % ";
		}
		else{
			hpLabel.text = Mathf.CeilToInt(per * 100) + " % ";
		}
		
	}

	IEnumerator StartHitEffect(){
		GameObject obj = (GameObject) Instantiate(HitEffect);
		obj.SetActive (true);

		yield return new WaitForSeconds (1f);

		Destroy (obj);

	}



	public void InitHP(int cur, int max, bool boost)
	{

		// The integer Range excludes its upper bound, so sub is -10 to 9 and is taken off both
		// values, for example cur 100, max 100, sub 5 gives 95 of 95.
		int sub = UnityEngine.Random.Range (-10, 10);

				CurHP = cur - sub;
				MaxHP = max - sub;
				maxHPBoost = boost;

		SetState ();
	}

	void SetState()
	{
		if (CurState == CrystalState.DESTROY) {
			return;
		}

		// For example 45 of 100 gives 45 and HP60, exactly 60 also gives HP60, and 0 gives HP0 and
		// fires the callback before the UI update.
		float NowPer = (int)CurHP * 100f / (int)MaxHP;
		if (NowPer > 60) {
			CurState = CrystalState.HP100;

		} else if (NowPer > 20) {
			CurState = CrystalState.HP60;

		} else if (NowPer > 0) {
			CurState = CrystalState.HP20;
		} else {
			CurState = CrystalState.HP0;

			if(mCachedCallback != null){
				mCachedCallback();
			}
		}

		SetCrystalHP (NowPer / 100, (int)CurHP, (int)MaxHP, maxHPBoost);

		// The model swap and color caching only run when the stage changes, while the bar updates
		// on every call.
		if (BefState == CurState) {
			return;
		}

		BefState = CurState;
		
		for (int ii = 0; ii < transform.childCount; ii++) {
			transform.GetChild (ii).gameObject.SetActive (false);
		}

		transform.FindChild (((int)CurState).ToString ()).gameObject.SetActive (true);

		AnimationObject = transform.FindChild (((int)CurState).ToString ()).gameObject;
		
		InitObjectColor ();
		
		
		// Switching to DESTROY after the swap makes later setHit and SetState calls return early,
		// so the callback fires only once.
		if (CurState == CrystalState.HP0) {
			CurState = CrystalState.DESTROY;
		}
	}


	void SetColorChange()
	{
		// A flash already running is not restarted, so hits within 0.12 seconds do not extend it.
		if (IsColorChange)                                  return;

		StartColorChangeTime = Time.time;
		IsColorChange = true;
		SetTextureChange (true);

		setObjectColor (new Color32(255,0,0,192)); //Alpha: 192
	}
	
	void UpdateColorChange()
	{
		if (IsColorChange == false)                         return;
		
		if (Time.time - StartColorChangeTime > 0.12f) {
			IsColorChange = false;
			SetTextureChange (false);
			setObjectColor (ObjectColor);
		}

	}

	void InitObjectColor()
	{

		MonsterTextureDic = null;
		MonsterTextureDic = new Dictionary<string, Texture>();

		// Caches each material's main texture by material name, with the first one seen kept, so
		// SetTextureChange(false) can put it back.
		Transform[] AllChild = AnimationObject.transform.GetComponentsInChildren<Transform>();							// 모든 자식을 돌면서
		for (int ii = 0; ii < AllChild.Length; ii++) {
			if (AllChild [ii].renderer != null) {																		// 랜더러를 가지고 있는 자식중에
				Material[] Materials = AllChild [ii].renderer.materials;												// 메터리얼중
				for (int jj = 0; jj < Materials.Length; jj ++) {
					if( MonsterTextureDic.ContainsKey(Materials[jj].name) == false ) {
						MonsterTextureDic.Add (Materials [jj].name, Materials [jj].mainTexture);
					}
					if(Materials[jj].HasProperty("_Color"))
					{
						ObjectColor = Materials[jj].GetColor("_Color");
					}
				}
			}
		}
		
	}

	void setObjectColor(Color _ChangeColor) { 
		
		Transform[] AllChild = AnimationObject.transform.GetComponentsInChildren<Transform>();							// 모든 자식을 돌면서
		for (int ii = 0; ii < AllChild.Length; ii++) {
			if (AllChild [ii].renderer != null) {																		// 랜더러를 가지고 있는 자식중에
				Material[] Materials = AllChild [ii].renderer.materials;												// 메터리얼중
				for (int jj = 0; jj < Materials.Length; jj ++) {
					if(Materials[jj].HasProperty("_Color") ) { Materials[jj].SetColor("_Color",_ChangeColor); }
				}
			}
		}
		
	}



	void SetTextureChange(bool _IsSet)
	{
		Transform[] AllChild = AnimationObject.transform.GetComponentsInChildren<Transform>();							// 모든 자식을 돌면서
		for (int ii = 0; ii < AllChild.Length; ii++) {
			if (AllChild [ii].renderer != null) {																		// 랜더러를 가지고 있는 자식중에
				Material[] Materials = AllChild [ii].renderer.materials;												// 메터리얼중
				for (int jj = 0; jj < Materials.Length; jj ++) {
					// Clearing assigns a blank Texture; restoring looks textures up by material
					// name, and a name not in the cache gives null from TryGetValue.
					if (_IsSet) { Materials [jj].mainTexture = new Texture (); }
					else { Texture TempTexture = new Texture (); MonsterTextureDic.TryGetValue (Materials [jj].name, out TempTexture); Materials [jj].mainTexture = TempTexture; }
				}
			}
		}
	}																							// 모든 텍스쳐를 지우거나 혹은 집어 넣는다




}
