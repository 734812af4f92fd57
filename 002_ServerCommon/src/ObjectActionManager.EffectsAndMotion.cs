//Action 기본 동작들을 매슈이미 행동으로 

using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial class ObjectActionManager : MonoBehaviour
{
	/// <summary>
	/// Scans the leader's passive list in order and returns true at the first entry whose type
	/// equals passiveType, leaving PassiveID at that entry's index. Null entries and NONE_TYPE
	/// entries are skipped, so asking for NONE_TYPE never matches.
	/// </summary>
	public bool IsCorrectPassive(AWAKENING_SKILL_TYPE passiveType, out int PassiveID )
	{
		if(pLeaderData != null && pLeaderData.PassiveSkillList != null) 
		{
			for (PassiveID = 0; PassiveID < pLeaderData.PassiveSkillList.Count; PassiveID++ )
			{
				if(pLeaderData.PassiveSkillList[PassiveID] != null && pLeaderData.PassiveSkillList[PassiveID].PassiveType != AWAKENING_SKILL_TYPE.NONE_TYPE)
				{
					if(passiveType == pLeaderData.PassiveSkillList[PassiveID].PassiveType)
					{	
						return true;
					}
				}
    		}
		}
		// Reached when pLeaderData or its list is null, or when nothing matched. The out index is
		// then -1, so callers must check the return value before using it as an index.
		PassiveID = -1;
		return false;
	}

	#region 의지의 어웨이크닝
	/// <summary>
	/// Coroutine that waits _remainTime seconds and then shows the will-awakening effects. It
	/// spawns one ground effect per will passive the leader holds, then a text effect chosen by how
	/// many were found.
	/// </summary>
	private IEnumerator CreateWillePassiveEffect(AWAKENING_SKILL_TYPE _type, float _remainTime)
	{
		yield return new WaitForSeconds(_remainTime);
		
		int _PassiveSkillCount = 0;
			
		// Each of the three will types adds its own ground effect and bumps the count. An entry of
		// any other type adds nothing, and two entries of the same type spawn that effect twice.
		for (int i = 0; i < pLeaderData.PassiveSkillList.Count; i++) 
		{
			if (pLeaderData.PassiveSkillList[i].PassiveType == AWAKENING_SKILL_TYPE.WILLE_BITTER_TYPE) 
			{
				CreateEffectObject ("Re_Effect/passive/e_will_attack_ex", EFFECT_ROOT_TYPE.GROUND_TYPE);
				_PassiveSkillCount++;
			} else if (pLeaderData.PassiveSkillList[i].PassiveType == AWAKENING_SKILL_TYPE.WILLE_STEEL_TYPE) 
			{
				CreateEffectObject ("Re_Effect/passive/e_will_defense_ex", EFFECT_ROOT_TYPE.GROUND_TYPE);
				_PassiveSkillCount++;
			} else if (pLeaderData.PassiveSkillList[i].PassiveType == AWAKENING_SKILL_TYPE.WILLE_BALANCE_TYPE) 
			{
				CreateEffectObject ("Re_Effect/passive/e_will_strength_ex", EFFECT_ROOT_TYPE.GROUND_TYPE);
				_PassiveSkillCount++;
			}
		}
		// With zero or one will passive, the text is specific to _type; if _type is not one of the
		// three will types, no text appears. With two or more, one combined stat text is shown
		// instead. For example, holding bitter and steel gives a count of 2, so the addstat prefab
		// is used.
		if (_PassiveSkillCount < 2) 
		{
			if (_type == AWAKENING_SKILL_TYPE.WILLE_BITTER_TYPE) 
			{
				CreateWillePassiveEffectText ("Re_Effect/passive/e_will_attack", _type, _PassiveSkillCount);
			} else if (_type == AWAKENING_SKILL_TYPE.WILLE_STEEL_TYPE) 
			{
				CreateWillePassiveEffectText ("Re_Effect/passive/e_will_defense", _type, _PassiveSkillCount);
			} else if (_type == AWAKENING_SKILL_TYPE.WILLE_BALANCE_TYPE) 
			{
				CreateWillePassiveEffectText ("Re_Effect/passive/e_will_strength", _type, _PassiveSkillCount);
			}
		} 
		else 
		{
			CreateWillePassiveEffectText ("Re_Effect/passive/e_will_addstat", _type, _PassiveSkillCount);
		}
	}
	#endregion

	#region 캐릭터 Color관련
	// 오브젝트 전체 색상 변경 (멀티패스에 의해 알파는 설정하지 못함)
	protected void setObjectColor(Color _ChangeColor)
    {
		// Does nothing when AnimationObject is null. Otherwise every material on every child
		// renderer that has a _Color property gets the new color.
		if( AnimationObject != null)
        {
			Transform[] Trans = AnimationObject.transform.GetComponentsInChildren<Transform>();
			for( int i = 0; i < Trans.Length; i++)
			{
				if( Trans[i] != null && Trans[i].renderer != null )
				{
					// Unity's renderer.materials hands back this renderer's own material
					// instances, so the change does not reach other objects that share the source
					// material.
					Material[] mat = Trans[i].renderer.materials;
					if( mat == null || mat.Length == 0)
						continue;
					for (int Idx = 0; Idx < mat.Length; Idx++)
					{		
						if( mat[Idx].HasProperty("_Color") )
							mat[Idx].SetColor("_Color", _ChangeColor);
					}
				}
			}
        }
    }

	// 원본 색상 백업
	protected void InitObjectColor()
	{
		// 원본 칼라 초기화를 통합으로 설정
		Transform[] Trans = AnimationObject.transform.GetComponentsInChildren<Transform>();
		for( int i = 0; i < Trans.Length; i++)
		{												  
			if( Trans[i].renderer != null )
			{
				Material[] mat = Trans[i].renderer.materials;
				if( mat == null || mat.Length == 0)
					continue;
				for (int Idx = 0; Idx < mat.Length; Idx++)
				{
					// 텍스쳐 딕셔너리 설정	(중복체크)
					if(!TextureDic.ContainsKey(mat[Idx].name))
					{
						// Only the first texture seen for each material name is kept.
						// SetStoneTextureChange later looks textures up by that name to undo the
						// stone look.
						TextureDic.Add(mat[Idx].name, mat[Idx].mainTexture);
					}
					if( mat[Idx].HasProperty("_Color") )
					{
						// ObjectColor ends up as the color of the last material with _Color, with
						// its alpha replaced by ShadowColor.a. The shadow fades compare the
						// trouble color against this value.
						ObjectColor = mat[Idx].GetColor("_Color");
						ObjectColor.a = ShadowColor.a;
					}
				}
			}
		}
	}
	
	// 오브젝트 반종(석상) 설정
	protected void SetStoneTextureChange(bool _IsSet)
	{
		// 텍스쳐 설정을 통합으로
		Transform[] Trans = AnimationObject.transform.GetComponentsInChildren<Transform>();
		for( int i = 0; i < Trans.Length; i++)
		{
			if( Trans[i].renderer != null )
			{
				Material[] mat = Trans[i].renderer.materials;
				if( mat == null || mat.Length == 0)
					continue;
				for (int Idx = 0; Idx < mat.Length; Idx++)
				{
					// 석상일 경우 공격 진행하지 않기
					if (mat[Idx].shader.name.Equals("Toon/Basic") || mat[Idx].shader.name.Equals("Toon/Alpha"))
					{
						// Only materials using the Toon/Basic or Toon/Alpha shaders are
						// retextured. Turning the effect on swaps in the golden texture when
						// IsPetAwakenGoldenStatueMode is set, and the stone texture otherwise.
						if (_IsSet)
						{
							if (IsPetAwakenGoldenStatueMode)
								mat[Idx].mainTexture = ManagerCS.instance.GoldenState;
							else
								mat[Idx].mainTexture = ManagerCS.instance.StoneState;
						}
						else
						{
							// TryGetValue replaces the placeholder Texture. If the material's name
							// is not in TextureDic, Tex becomes null and the material is left with
							// no main texture.
							Texture Tex = new Texture();
							TextureDic.TryGetValue(mat[Idx].name, out Tex);
							mat[Idx].mainTexture = Tex;
						}
					}
				}
			}
		}
	}
	
	// 도주 반투명 설정
	private int ShadowFadeVersion = 0;

	protected void SetShadowShaderChange(bool _IsSet, bool _reload = false)
	{
		// Each call bumps the version. Fade coroutines started by earlier calls see the change and
		// stop, so only the latest on/off request keeps animating.
		ShadowFadeVersion++;
		// 트레일의 활용을 대기
		Transform[] Trans = AnimationObject.transform.GetComponentsInChildren<Transform>(true);

		// Inactive children are included, so hidden particle systems and meshes are switched as
		// well.
		for (int i = 0; i < Trans.Length; i++)
		{
			ParticleSystem ps = Trans[i].gameObject.particleSystem;

			if (ps != null)
			{
				// Particle systems are hidden or shown instead of recolored, and the Shadow child
				// under CurrentTransform is toggled to match. FindChild("Shadow") is expected to
				// exist on every call.
				if (_IsSet)
				{
					ps.renderer.enabled = false;
					CurrentTransform.FindChild("Shadow").gameObject.SetActive(false);
				}
				else
				{
					ps.renderer.enabled = true;
					CurrentTransform.FindChild("Shadow").gameObject.SetActive(true);
				}
			}
			else if( Trans[i].renderer != null && ps == null)
			{
				Material[] mat = Trans[i].renderer.materials;
				if( mat == null || mat.Length == 0)
					continue;
				for (int Idx = 0; Idx < mat.Length; Idx++)
				{
					if (_IsSet)
					{

						// Every material of a non-particle renderer gets the shadow shader,
						// whether or not it has a _Color property.
						mat[Idx].shader = ManagerCS.instance.ShadowState;
						if (mat[Idx].HasProperty("_Color"))
						{
							// ShadowColorMat ends up as the last material with _Color. Each
							// material also starts its own fade coroutine, which works on the
							// material ShadowColorMat points to when it starts.
							ShadowColorMat = mat[Idx];
						}
						CurrentTransform.FindChild("Shadow").gameObject.SetActive(false);
                        // 400 버거시 처리
                        if (_reload == true)
                        {
                            // Reload path: no fade is run. The color applies at once, with the
                            // trouble color taking over from ObjectColor when they differ, and
                            // alpha taken from ShadowColor.
                            Color Default_ApplyColor = new Color();

                            Color _TroubleColor = GetTroubleDataColor(pLeaderData.TroubleDataList);
                            if (_TroubleColor.Equals(ObjectColor))
                                Default_ApplyColor = new Color(ObjectColor.r, ObjectColor.g, ObjectColor.b, ShadowColor.a);
                            else
                                Default_ApplyColor = new Color(_TroubleColor.r, _TroubleColor.g, _TroubleColor.b, ShadowColor.a);

                            ShadowColorMat.SetColor("_Color", Default_ApplyColor);
                        }
                        else
                        {
                            // 알파 체크 
                            StartCoroutine(UpdateShadowColor(true));
                        }
					}
					else
					{
						// Turning off records ShadowColorMat the same way and starts a fade back
						// toward full opacity for each material.
						if (mat[Idx].HasProperty("_Color"))
						{
							ShadowColorMat = mat[Idx];
						}
						CurrentTransform.FindChild("Shadow").gameObject.SetActive(true);
						// 원본으로 되돌리기 
						StartCoroutine(UpdateShadowColor(false));
					}
				}
			}
			
		}
	}

	private IEnumerator UpdateShadowColor(bool _IsSet)
	{
		// The material and version are captured at start, so later changes to ShadowColorMat do
		// not redirect this fade. A newer SetShadowShaderChange call ends it at the next step.
		Material _TargetMat = ShadowColorMat;
		int _Version = ShadowFadeVersion;
		Color color = new Color();

		// The base RGB is the trouble color when one differs from ObjectColor, else ObjectColor.
		// The fade starts from ShadowColor.a, the alpha the last finished fade left behind.
		Color _CurrentColor = GetTroubleDataColor(pLeaderData.TroubleDataList);
		if (_CurrentColor.Equals(ObjectColor))
			color = new Color( ObjectColor.r, ObjectColor.g, ObjectColor.b, ShadowColor.a);//원본색 + 도주 알파 값
		else
			color = new Color(_CurrentColor.r, _CurrentColor.g, _CurrentColor.b, ShadowColor.a);// 변신 + 도주 알파 값

		if (_IsSet)
		{
			float alpha = 0.3f;

			// Alpha floor: 0.3 for the player's team and for untagged objects. Enemy-team objects
			// fade almost fully out to 0.02 and get the enemy shadow shader with a nearly
			// invisible outline.
			if (CurrentTransform.tag.Equals("PVP_MYTEAM"))
			{
				alpha = 0.3f;
			}
			else if (CurrentTransform.tag.Equals("PVP_ENEMYTEAM"))
			{
				_TargetMat.shader = ManagerCS.instance.EnemyShadowState;
				if (_TargetMat.HasProperty("_OutlineColor"))
				{
					_TargetMat.SetColor("_OutlineColor", new Color(0, 0, 0, 0.05f));
				}
				alpha = 0.02f;
			}
			else
			{
				alpha = 0.3f;
			}

			// Every 0.1 s alpha drops by 0.1 until it reaches the floor, then it is clamped there
			// and stored in ShadowColor. From 1.0 to 0.3 this takes about seven steps, or 0.7 s.
			// If alpha already starts at or below the floor, nothing runs.
			while (color.a > alpha)
			{
				yield return new WaitForSeconds(0.1f);
				if (_Version != ShadowFadeVersion)
					yield break;
				color.a -= 0.1f;
				if (color.a <= alpha)
				{
					color.a = alpha;
					ShadowColor = color;
				}
				_TargetMat.SetColor("_Color", color);
			}
		}
		else
		{
			// Start from the alpha the material currently has.
			if (_TargetMat.HasProperty("_Color"))
				color.a = Mathf.Min(color.a, _TargetMat.GetColor("_Color").a);
			// Fade-in starts from the lower of the stored alpha and the material's current alpha.
			// If that is already opaque, the basic shader goes back on at once and the loop is
			// skipped.
			if (color.a >= 1f)
			{
				_TargetMat.shader = ManagerCS.instance.BasicState;
				_TargetMat.SetColor("_Color", color);
			}
			// Alpha rises 0.1 every 0.1 s. From 0.3 it reaches 1.0 in about seven steps. At 1.0 it
			// is clamped and stored in ShadowColor, and the basic shader is restored. A cancelled
			// fade leaves ShadowColor unchanged.
			while (color.a < 1)
			{
				yield return new WaitForSeconds(0.1f);
				if (_Version != ShadowFadeVersion)
					yield break;
				color.a += 0.1f;
				if( color.a >= 1f)
				{
					color.a = 1f;
					ShadowColor = color;
					_TargetMat.shader = ManagerCS.instance.BasicState;
				}
				_TargetMat.SetColor("_Color", color);
			}
		}
	}
	#endregion

	#region Effect 체크
	// 텍스트 형식의 이펙트( 크리티컬 어택 & Miss ) 생성
	protected void CreateEffectText(string _loadname, BUFF_TYPE _TextureChangeBuff = BUFF_TYPE.NONE_TYPE)
	{
		// The effect is reported through Send_RealTimeArenaDamageEffect before loading, with the
		// buff passed as its int value or as 0. The report goes out even if the load below fails.
		if (_TextureChangeBuff != BUFF_TYPE.NONE_TYPE)
			Send_RealTimeArenaDamageEffect(_loadname, EFFECT_ROOT_TYPE.NONE_TYPE, true, AWAKENING_SKILL_TYPE.NONE_TYPE, 0, (int)_TextureChangeBuff);
		else
			Send_RealTimeArenaDamageEffect(_loadname, EFFECT_ROOT_TYPE.NONE_TYPE, true, AWAKENING_SKILL_TYPE.NONE_TYPE, 0, 0);
		// 로드 
		var CritVal = ManagerCS.instance.LoadInGameResource(_loadname) as GameObject;
		// A missing resource is logged and nothing is shown.
		if (CritVal == null)
		{
			Debug.Log("Effect Load ERROR!!! = " + _loadname);
			return;
		}
		Vector3 OrgScale = CritVal.transform.localScale;

		// 빌보드 오브젝트 밑으로 연결 
		// 사크리포가 확인해 본 결과 빌보드 오브젝트 밑으로 연결할 경우 오브젝트 간격에 상관없이
		// 자동으로 텍스트 수정 및 정렬을 수행하는 효과를 자동으로 받는다
		GameObject EffectInst = NGUITools.AddChild(UI_BillboardObject, CritVal);
		EffectInst.layer = LayerMask.NameToLayer("SubCamera_Layer");

		// 부모 밑으로 들어가면 크기가 줄어든다는 현상이 있어서 다시 로드해서 스케일 동기화
		EffectInst.transform.localScale = OrgScale;

		// 빌보드 오브젝트는 로테이션이 유아이 카메라의 어웨이크에서 잡기 때문에 로테이션이 필요없다
		EffectInst.transform.rotation = CurrentTransform.rotation;
		// The local rotation is reset after the world rotation, so the billboard parent controls
		// facing. The lines below place the text above the character: at nav-mesh height 2 and
		// scale 1 it sits 3.5 to 4.5 units up, with the random part spreading out texts that fire
		// together.
		EffectInst.transform.localRotation = Quaternion.identity;

		// 포스처리 & 최종 정렬
		EffectInst.transform.position = CurrentTransform.position;

		// 어웨이크에서 높이를 설정했을 경우 이펙트의 위치를 반드귀 체크해야함
		// 현재 어웨이크에서 NavMesh로 설정 NavMesh의 높이는 2 (트롤 기준) -> 프레이어~2 * 크기 + 이펙트 위치 1
		EffectInst.transform.position += Vector3.up * (pNavMesh.height * CurrentTransform.localScale.x + Random.Range(1.5f, 2.5f));

		// 텍스트 뎁스 처리 
		UILabel _label = EffectInst.GetComponent<UILabel>();

		// Texts created within 1.5 s of the previous one get a depth one higher so newer text
		// draws on top. After a quiet gap the depth goes back to 30. The 1.5 s gap matches the
		// text's lifetime.
		if (Time.time - TextStartTime > 1.5f)
			TextDepth = 30;
		else
			TextDepth = TextDepth + 1;

		_label.depth = TextDepth;
		// Every text effect on this object shares TextStartTime and TextDepth, including the
		// will-passive texts.
		TextStartTime = Time.time;
		// 제거
		Destroy(EffectInst, 1.5f);
	}

	// 오브젝트 형식의 이펙트
	protected GameObject CreateEffectObject(string _loadname, EFFECT_ROOT_TYPE _RootType = EFFECT_ROOT_TYPE.GROUND_TYPE)
	{
		// Every object effect is reported with its root type before the load, even when the
		// resource turns out to be missing.
		Send_RealTimeArenaDamageEffect(_loadname, _RootType, true, AWAKENING_SKILL_TYPE.NONE_TYPE, 0, 0);

		// 로드
		var CritVal = ManagerCS.instance.LoadInGameResource(_loadname) as GameObject;
		if (CritVal == null)
		{
			Debug.Log("Condition Effect Load ERROR!!! = " + _loadname);
			return null;
		}
		// The prefab's own position, rotation and scale serve as an offset relative to the
		// placement chosen by _RootType.
		Vector3 OrgPos = CritVal.transform.position;
		Quaternion OrgRot = CritVal.transform.rotation;
		Vector3 OrgScale = CritVal.transform.localScale;

		var EffectInst = Instantiate(CritVal, CurrentTransform.position, CurrentTransform.rotation) as GameObject;

		// 이펙트 파일 기준 그라운드 이펙트 인스턴스 연산 루틴
		if( _RootType == EFFECT_ROOT_TYPE.GROUND_TYPE )
		{
			// Ground effects add the prefab position as a world offset from the character's feet
			// and keep the prefab's world rotation.
			EffectInst.transform.position += OrgPos;
			EffectInst.transform.localScale = OrgScale;			
			EffectInst.transform.rotation = OrgRot;
		}
		else if(_RootType == EFFECT_ROOT_TYPE.MIDDLE_TYPE )
		{
			// 오브젝트 미들 연산 루틴 (객체 크기 필요)
			OrgPos += Vector3.up * ((pNavMesh.height / 2) + 0.5f) * CurrentTransform.localScale.x;
			// The middle offset is half the nav-mesh height plus 0.5, times the character's x
			// scale. At height 2 and scale 1 this is 1.5 units above the feet plus the prefab
			// offset.
			EffectInst.transform.position += OrgPos;
			EffectInst.transform.localScale = OrgScale;
			EffectInst.transform.localRotation = OrgRot;
			EffectInst.transform.parent = CurrentTransform;
		}
		else if (_RootType == EFFECT_ROOT_TYPE.BONE_TYPE)
		{
			// 뼈대 기준 시작 루틴
			EffectInst.transform.parent = ManagerCS.instance.FindTransform(CurrentTransform, "Bip001");
			// Bone effects take the prefab transform as a local pose under Bip001.
			EffectInst.transform.localPosition = OrgPos;
			EffectInst.transform.localScale = OrgScale;
			EffectInst.transform.localRotation = OrgRot;
		}
		else if (_RootType == EFFECT_ROOT_TYPE.HEAD_TYPE)
		{
			// 오브젝트 머리 연산 루틴 (객체 크기 필요)
			OrgPos += Vector3.up * (pNavMesh.height + 0.2f) * CurrentTransform.localScale.x;
			// Head puts the effect 0.2 above the nav-mesh height and hat puts it 0.5 above, both
			// scaled by x scale. At height 2 and scale 1 that is 2.2 or 2.5.
			EffectInst.transform.position += OrgPos;
			EffectInst.transform.localScale = OrgScale;
			EffectInst.transform.rotation = OrgRot;
		}
		else if (_RootType == EFFECT_ROOT_TYPE.HAT_TYPE )
		{
			// 오브젝트 머리 연산 루틴 (객체 크기 필요)
			OrgPos += Vector3.up * (pNavMesh.height + 0.5f) * CurrentTransform.localScale.x;
			EffectInst.transform.position += OrgPos;
			EffectInst.transform.localScale = OrgScale;
			EffectInst.transform.rotation = OrgRot;
		}
		else if (_RootType == EFFECT_ROOT_TYPE.BONE_HEAD_TYPE)
		{
			// 뼈대 기준 머리 연산 루틴
			// "Bip01 Head"가 우선순위인데 해골이나 몇몇 종족들은 "Bip01 Head 000" 형식으로 되어 있음
			int BoneCnt = 0;
			bool boolBoneCheck = false;
			Transform FindBoneNode = null;

			// Probes "Bip001 Head", "Bip002 Head" and so on, stopping at the first name that is
			// missing and keeping the last one found. If "Bip001 Head" is absent, FindBoneNode
			// stays null.
			while (!boolBoneCheck)
			{
				string str = "Bip{0} Head";
				BoneCnt += 1;
				
				Transform BoneFindTransform = ManagerCS.instance.FindTransform(CurrentTransform, string.Format(str, BoneCnt.ToString("000")));
				if(BoneFindTransform == null)
				{
					boolBoneCheck = true;
				}
				else
				{
					FindBoneNode = BoneFindTransform;
				}
			}
			
			// A head bone was found, so the prefab pose is applied in that bone's local space.
			if(FindBoneNode != null)
			{
				EffectInst.transform.parent = FindBoneNode;
				EffectInst.transform.localPosition = OrgPos;
				EffectInst.transform.localScale = OrgScale;
				EffectInst.transform.localRotation = OrgRot;
			}
			else
			{
				// Bip01 본의 경우 0.0.0이 허리쯤임
				Transform CenterBone = ManagerCS.instance.FindTransform(CurrentTransform, "Bip001");
				EffectInst.transform.parent = CenterBone;
				// No head bone, so the effect goes half the scaled nav-mesh height plus 1 above
				// its spawn point. At height 2 and scale 1 that is 2 units.
				OrgPos += Vector3.up * ((pNavMesh.height * CurrentTransform.localScale.x / 2) + 1);
				EffectInst.transform.position += OrgPos;
				EffectInst.transform.localScale = OrgScale;
				EffectInst.transform.localRotation = OrgRot;
			}
			
		}
		else if (_RootType == EFFECT_ROOT_TYPE.HEIGHT_1)
		{
			// Fixed pose: one unit up in local space, flipped by 180 degrees in yaw and roll, at
			// unit scale.
			EffectInst.transform.parent = CurrentTransform;
			EffectInst.transform.localScale = Vector3.one;
			EffectInst.transform.localPosition = new Vector3(0, 1, 0);
			EffectInst.transform.localEulerAngles = new Vector3(0, 180, 180);
		}

		// Every effect ends up parented to the character, bone types included. Unity keeps the
		// world pose when the parent changes, so the placement worked out above holds.
		EffectInst.transform.parent = CurrentTransform;
		EffectBuffAction _EffectBuffAction = EffectInst.GetComponent<EffectBuffAction>();
		if(_EffectBuffAction != null)
		{
			// The attached buff script gets this object and the final offset, which has been
			// raised for the middle, head, hat and fallback cases.
			_EffectBuffAction.SetBuffEffectData(this.gameObject, OrgPos);
		}
		return EffectInst;
	}

    // 체인지 스킬 오버라이드
    protected GameObject CreateEffectObject(string _loadname, Transform _TargetTransform, bool _IsParent = true)
    {
        // 로드
        var CritVal = ManagerCS.instance.LoadInGameResource(_loadname) as GameObject;
        if (CritVal == null)
        {
            Debug.Log("Condition Effect Load ERROR!!! = " + _loadname);
            return null;
        }
        Vector3 OrgPos = CritVal.transform.position;
        Vector3 OrgScale = CritVal.transform.localScale;

        // This overload sends no network report. The spawn uses identity rotation, so Translate
        // shifts by the prefab position along world axes before any rotation is applied.
        var EffectInst = Instantiate(CritVal, CurrentTransform.position, Quaternion.identity) as GameObject;
        EffectInst.transform.Translate(OrgPos, Space.Self);
        // Only yaw is kept: the target's yaw plus the prefab's own yaw. Pitch and roll are zeroed.
        EffectInst.transform.eulerAngles = new Vector3(0, _TargetTransform.eulerAngles.y + CritVal.transform.eulerAngles.y, 0);

        if (_IsParent)
        {
            EffectInst.transform.parent = CurrentTransform;
        }

        // Scale is set after the optional parenting, so the local scale always equals the
        // prefab's.
        EffectInst.transform.localScale = OrgScale;

        EffectBuffAction _EffectBuffAction = EffectInst.GetComponent<EffectBuffAction>();

        if (_EffectBuffAction != null)
        {
            _EffectBuffAction.SetBuffEffectData(this.gameObject, OrgPos);
        }

        return EffectInst;
    }


    // 항상 이펙트 뼈대 오버라이드
	protected GameObject CreateEffectBoneHeadObject(string _loadname, Transform _boneHead)
	{
		// 로드
		var CritVal = ManagerCS.instance.LoadInGameResource(_loadname) as GameObject;
		if (CritVal == null)
		{
			Debug.Log("Trouble Effect Load ERROR!!! = " + _loadname);
			return null;
		}
		Vector3 OrgPos = CritVal.transform.position;
		Quaternion OrgRot = CritVal.transform.rotation;
		Vector3 OrgScale = CritVal.transform.localScale;
		
		var EffectInst = Instantiate(CritVal, CurrentTransform.position, CurrentTransform.rotation) as GameObject;
		
		// Given a head bone, the prefab pose is applied locally under it. Without one, this falls
		// back like the BONE_HEAD case. It sends no report and does not reparent to the character.
		if (_boneHead != null)
		{
			EffectInst.transform.parent = _boneHead;
			EffectInst.transform.localPosition = OrgPos;
			EffectInst.transform.localScale = OrgScale;
			EffectInst.transform.localRotation = OrgRot;
		}
		else
		{
			// Bip01 본의 경우 0.0.0이 허리쯤임
			Transform CenterBone = ManagerCS.instance.FindTransform(CurrentTransform, "Bip001");
			EffectInst.transform.parent = CenterBone;
			OrgPos += Vector3.up * ((pNavMesh.height * CurrentTransform.localScale.x / 2) + 1);
			EffectInst.transform.position += OrgPos;
			EffectInst.transform.localScale = OrgScale;
			EffectInst.transform.localRotation = OrgRot;
		}
		
		EffectBuffAction _EffectBuffAction = EffectInst.GetComponent<EffectBuffAction>();
		if(_EffectBuffAction != null)
		{
			_EffectBuffAction.SetBuffEffectData(this.gameObject, OrgPos);
		}
		
		return EffectInst;
	}


	/// <summary>
	/// Builds the will-awakening text: one line per passive when _passiveCount is below 2,
	/// otherwise a summed table of max HP, defense and attack changes. The result floats above the
	/// character for 2 s.
	/// </summary>
	protected void CreateWillePassiveEffectText(string _loadname, AWAKENING_SKILL_TYPE _type, int _passiveCount)
	{
		// The type and count are reported along with the path so the text can be rebuilt from
		// them.
		Send_RealTimeArenaDamageEffect(_loadname, EFFECT_ROOT_TYPE.NONE_TYPE, true, _type, _passiveCount, 0);

		// 의지의 어웨이크닝
		string strOption = string.Empty;
		string strReduction = string.Empty;

		// 로드 
		var CritVal = ManagerCS.instance.LoadInGameResource(_loadname) as GameObject;
		if (CritVal == null)
		{
			Debug.Log("Effect Load ERROR!!! = " + _loadname);
			return;
		}

		Will_Passive_Stat _WillPassiveStat = new Will_Passive_Stat();
		int _WillPassiveStatNum = 0;
		// The label text is written onto the loaded prefab before Instantiate, so the copy carries
		// it.
		if (_passiveCount < 2)
		{
			// 공포증
			for (int i = 0; i < pLeaderData.PassiveSkillList.Count; i++)
			{
				// For each entry of this type, the first option index above zero gives the main
				// line and the reduction index gives the sub line. A later matching entry
				// overwrites an earlier one.
				if (pLeaderData.PassiveSkillList[i].PassiveType == _type)
				{
					if (pLeaderData.PassiveSkillList[i].OptionIdx > 0)
					{
						strOption = GetWillePassiveOptionText(pLeaderData.PassiveSkillList[i].OptionIdx, pLeaderData.PassiveSkillList[i].SkillPower);
					}
					else if (pLeaderData.PassiveSkillList[i].OptionIdx2 > 0)
					{
						strOption = GetWillePassiveOptionText(pLeaderData.PassiveSkillList[i].OptionIdx2, pLeaderData.PassiveSkillList[i].SkillPower2);
					}
					if (pLeaderData.PassiveSkillList[i].ReductionIdx > 0)
					{
						strReduction = GetWillePassiveOptionText(pLeaderData.PassiveSkillList[i].ReductionIdx, pLeaderData.PassiveSkillList[i].ReductionrRte);
					}
				}
			}
			UILabel _OptionLabel = CritVal.transform.GetComponent<UILabel>();
			if (_OptionLabel != null)
			{
				_OptionLabel.text = strOption;
			}
			if (CritVal.transform.FindChild("sub") != null)
			{
				UILabel _ReductionLabel = CritVal.transform.FindChild("sub").transform.GetComponent<UILabel>();
				if (_ReductionLabel != null)
				{
					_ReductionLabel.text = strReduction;
				}
			}
		}
		else 
		{
			// 내열성 & 내한성 & 내전기성
			for (int i = 0; i < pLeaderData.PassiveSkillList.Count; i++)
			{
				if (pLeaderData.PassiveSkillList[i].PassiveType == AWAKENING_SKILL_TYPE.WILLE_BALANCE_TYPE
				    || pLeaderData.PassiveSkillList[i].PassiveType == AWAKENING_SKILL_TYPE.WILLE_BITTER_TYPE
				    || pLeaderData.PassiveSkillList[i].PassiveType == AWAKENING_SKILL_TYPE.WILLE_STEEL_TYPE)
				{
					// Every will passive, whatever its type, is accumulated into _WillPassiveStat.
					CalcWillData(pLeaderData.PassiveSkillList[i], ref _WillPassiveStat);
				}
			}
			string[] WillPassiveOptionTableTextList = new string[3];
			bool[] IncreaseText = new bool[3];
			// Slots 0, 1 and 2 hold max HP, defense and attack. A zero total leaves its slot null
			// and hides it.
			if (_WillPassiveStat.MaxHp != 0)
			{
				WillPassiveOptionTableTextList[0] = GetWillePassiveOptionText(AWAKENING_STAT_OPTION.MAX_HP, _WillPassiveStat.MaxHp);
				if (_WillPassiveStat.MaxHp < 0)
					IncreaseText[0] = false;
				else
					IncreaseText[0] = true;
			}
			if(_WillPassiveStat.DefPower != 0)
			{
				WillPassiveOptionTableTextList[1] = GetWillePassiveOptionText(AWAKENING_STAT_OPTION.DEF_POWER, _WillPassiveStat.DefPower);
				if (_WillPassiveStat.DefPower < 0)
					IncreaseText[1] = false;
				else
					IncreaseText[1] = true;
			}
			if(_WillPassiveStat.AtkPower != 0)
			{
				WillPassiveOptionTableTextList[2] = GetWillePassiveOptionText(AWAKENING_STAT_OPTION.ATK_POWER, _WillPassiveStat.AtkPower);
				if (_WillPassiveStat.AtkPower < 0)
					IncreaseText[2] = false;
				else
					IncreaseText[2] = true;
			}
			// The list includes the prefab's own UILabel and inactive children. At least three
			// labels are needed because the loops index up to position 2.
			UILabel[] _ApplyPassiveOptionLabelList = CritVal.transform.GetComponentsInChildren<UILabel>(true);
			if (_ApplyPassiveOptionLabelList != null)
			{
				// 일단 라벨을 끄고
				for (int i = 0; i < WillPassiveOptionTableTextList.Length; i++)
				{
					// Pass one hides labels 0 to 2 and fills labels from index 0 with decreases,
					// in red. For example, max HP -50, defense 0 and attack +30 put the HP text
					// red in label 0.
					_ApplyPassiveOptionLabelList[i].gameObject.SetActive(false);
					// 텍스트가 존재하고 감소 수치가 표기된 경우
					if (WillPassiveOptionTableTextList[i] != null)
					{
						if (!IncreaseText[i])
						{
							_ApplyPassiveOptionLabelList[_WillPassiveStatNum].gameObject.SetActive(true);
							// 구현된 라벨에 텍스트를 입힘
							_ApplyPassiveOptionLabelList[_WillPassiveStatNum].text = WillPassiveOptionTableTextList[i];
							_ApplyPassiveOptionLabelList[_WillPassiveStatNum].gradientBottom = DefineClass.getColor(212, 0, 75);
							_ApplyPassiveOptionLabelList[_WillPassiveStatNum].color = DefineClass.getColor(255, 146, 146);
							_WillPassiveStatNum = _WillPassiveStatNum + 1;
						}
					}
				}
				// Pass two fills the following labels with increases, in green. In the same
				// example the attack text goes green into label 1, and label 2 stays hidden.
				for (int i = 0; i < WillPassiveOptionTableTextList.Length; i++)
				{
					// 텍스트가 존재하고 증가 수치가 표기된 경우
					if (WillPassiveOptionTableTextList[i] != null)
					{
						if (IncreaseText[i])
						{
							_ApplyPassiveOptionLabelList[_WillPassiveStatNum].gameObject.SetActive(true);
							// 구현된 라벨에 텍스트를 입힘
							_ApplyPassiveOptionLabelList[_WillPassiveStatNum].text = WillPassiveOptionTableTextList[i];
							_ApplyPassiveOptionLabelList[_WillPassiveStatNum].gradientBottom = DefineClass.getColor(39, 255, 112);
							_ApplyPassiveOptionLabelList[_WillPassiveStatNum].color = DefineClass.getColor(216, 255, 206);
							_WillPassiveStatNum = _WillPassiveStatNum + 1;
						}
					}
				}
			}
		}
		

		// 빌보드 오브젝트 밑으로 연결 
		// 사크리포가 확인해 본 결과 빌보드 오브젝트 밑으로 연결할 경우 오브젝트 간격에 상관없이
		// 자동으로 텍스트 수정 및 정렬을 수행하는 효과를 자동으로 받는다
		Vector3 OrgScale = CritVal.transform.localScale;
		// Unity keeps the world pose when the parent is set, so the copy starts at the character's
		// position under the billboard object.
		GameObject EffectInst = Instantiate(CritVal, CurrentTransform.position, CurrentTransform.rotation) as GameObject;
		EffectInst.transform.parent = UI_BillboardObject.transform;
		EffectInst.transform.localScale = OrgScale;

		// 빌보드 오브젝트는 로테이션이 유아이 카메라의 어웨이크에서 잡기 때문에 로테이션이 필요없다
		EffectInst.transform.localRotation = Quaternion.identity;

		// 텍스트 뎁스 처리 
		UILabel _label = EffectInst.GetComponent<UILabel>();

		// Same depth stacking as CreateEffectText, on the shared TextStartTime and TextDepth.
		if (Time.time - TextStartTime > 1.5f)
			TextDepth = 30;
		else
			TextDepth = TextDepth + 1;
		// 어웨이크닝 텍스트가 2줄 돼서 뎁스 처리
		if (_passiveCount > 1)
		{
			// The combined table is taller, so its tween target is raised 200 units and every
			// label, including inactive ones, gets the same depth.
			EffectInst.GetComponent<TweenPosition>().to.y = EffectInst.GetComponent<TweenPosition>().to.y + 200;
			UILabel[] _label2 = EffectInst.transform.GetComponentsInChildren<UILabel>(true);
			for (int i = 0; i < _label2.Length; i++ )
			{
				_label2[i].depth = TextDepth;
			}
		}
		else 
		{
			_label.depth = TextDepth;
		}

		// 어웨이크에서 높이를 설정했을 경우 이펙트의 위치를 반드귀 체크해야함
		// 현재 어웨이크에서 NavMesh로 설정 NavMesh의 높이는 2 (트롤 기준) -> 프레이어~2 * 크기 + 이펙트 위치 1
		EffectInst.transform.position += Vector3.up * (pNavMesh.height + Random.Range(1.0f, 1.5f)) * CurrentTransform.localScale.x;
		// The height offset above is (nav-mesh height + 1.0 to 1.5) times x scale, so 3.0 to 3.5
		// at height 2 and scale 1. The text is removed after 2 s, longer than the 1.5 s depth
		// window.
		TextStartTime = Time.time;
		// 제거
		Destroy(EffectInst, 2.0f);
	}
	/// <summary>
	/// Formats a signed value into a localized line. Positive values get a leading "+", so 15
	/// becomes "+15". Zero and negative values print as they are: "0" and "-10".
	/// </summary>
	private string GetWillePassiveOptionText(AWAKENING_STAT_OPTION _idx, float _skillpower)
	{
		string text = string.Empty;
		string _addString = string.Empty;
		if (_skillpower > 0)
		{
			_addString += "+" + _skillpower.ToString();
		}
		else
		{
			_addString += _skillpower.ToString();
		}
		// Only attack, defense and max HP have a localized line. Every other option returns an
		// empty string.
		switch (_idx)
		{
		case AWAKENING_STAT_OPTION.ATK_POWER:
			text = SSLocalization.Format("ingameEffect", 35, _addString);
			break;
		case AWAKENING_STAT_OPTION.DEF_POWER:
			text = SSLocalization.Format("ingameEffect", 36, _addString);
			break;
		case AWAKENING_STAT_OPTION.CURRENT_HP:
			break;
		case AWAKENING_STAT_OPTION.MAX_HP:
			text = SSLocalization.Format("ingameEffect", 37, _addString);
			break;
		case AWAKENING_STAT_OPTION.ATK_SPEED:
			break;
		case AWAKENING_STAT_OPTION.MOVE_SPEED:
			break;
		case AWAKENING_STAT_OPTION.CRI_DAMAGE:
			break;
		case AWAKENING_STAT_OPTION.SKILL_COOLDOWN:
			break;
		case AWAKENING_STAT_OPTION.SUPPORT_LIFETIME:
			break;
		}
		return text;
	}
	#endregion

	
	/// <summary>
	/// Fires each motion effect once, when its start time is reached, scaled by attack speed for
	/// attack motions. It also sets up collision and, on a first attack, trouble data.
	/// </summary>
	protected void UpdateMotionEffect( AnimationData _Motion, bool _bNeedCollisionCheck = true)
	{
		float UnitAtkSpeed = 100.0f;
		if (_Motion.IsAttackType)
		{
			float _OriginalAdapterAtkPercent = 0.0f;
			if (pLeaderData.ObjectAdapterData != null)
				_OriginalAdapterAtkPercent = pLeaderData.ObjectAdapterData.atkSPD;

			// Attack speed is a percentage built from the base value, buff and debuff percentages,
			// the original percentage and the adapter's value. Non-attack motions stay at 100,
			// which means no scaling.
			UnitAtkSpeed = pLeaderData.Datas.atkSPD + IncreaseAttackSpeedPersent + DecreaseAttackSpeedPersent + OriginalAttackSpeedPersent + _OriginalAdapterAtkPercent;
		}

		float EffectTime = 0;

		for (int i = 0; i < _Motion.EffectSetting.Length; i++)
		{
			if (_Motion.EffectSetting[i].isEffect)
				continue;

			// Start time is divided by speed/100. A 0.6 s start at speed 150 fires at 0.4 s; at
			// speed 50 it fires at 1.2 s.
			EffectTime = _Motion.EffectSetting[i].Effect_StartTime / (UnitAtkSpeed / 100.0f);
			if(_Motion.AnimationStartTime >= EffectTime)
			{
				if (_Motion.EffectSetting[i].Effect_Data != null)
				{
					_Motion.EffectSetting[i].Effect_Data.setNormalEffect();
					// In the mod dungeon game type, collision is set up only when
					// _bNeedCollisionCheck is true. Every other game type always sets it up.
					if (ManagerCS.instance.GameType == GAME_TYPE.MODUNGEON_GAME_TYPE)
					{
						if (_bNeedCollisionCheck)
							_Motion.EffectSetting[i].Effect_Data.SetEffectCollision(CurrentTransform, PlayCombatData);
					}
					else
						_Motion.EffectSetting[i].Effect_Data.SetEffectCollision(CurrentTransform, PlayCombatData);
					// isEffect marks the entry as done, so it is skipped for the rest of this
					// motion. Entries without Effect_Data are never marked and are checked again
					// on every call.
					_Motion.EffectSetting[i].isEffect = true;
				}
			}
		}
		// 메테오 스킬 공격은 아니니까 체크
		if (_bNeedCollisionCheck)
		{
			// While IsFirstAttack is set, every call pushes trouble data to all of the motion's
			// effects, including ones not yet fired.
			if (IsFirstAttack)
			{
				for (int i = 0; i < _Motion.EffectSetting.Length; i++)
				{				
					if (_Motion.EffectSetting[i].Effect_Data != null)
					{
						_Motion.EffectSetting[i].Effect_Data.SetEffectCollisionTroubleData();
					}
				}
			}
		}
	}
	// 상태 이상 체크에서 첫번째 공격인지 체크
	public void SetFirstAttack() 
	{
		IsFirstAttack = true;
	}
	// 상태 이상 체크에서 첫번째 공격인지 체크 값 호출
	public bool GetFirstAttack() 
	{
		return IsFirstAttack;
	}
	// 중복 된 루틴 검토를 위한 리스트
	// 공격 타입에 대한 현재 히트 오브젝트 값을 리스트화 해특별한 스킬에서 사용
	public bool GetHitID(ATTACK_KIND _Attack_Kind, int _ID )
	{
		// A null list means nothing has been hit. Otherwise the answer is true if any saved entry
		// matches both the attack kind and the hero index.
		if (HitIDList == null)
			return false;
		
		bool HitCheck = false;

		for (int i = 0; i < HitIDList.Count; i++) 
		{
			if (HitIDList[i].AttackKind == _Attack_Kind && HitIDList[i].HeroIdx == _ID) 
			{
				HitCheck = true;
			}
		}
		return HitCheck;
	}

	// 중복 된 루틴 검토를 위한 리스트
	// 공격 타입에 대한 현재 히트 오브젝트 값을 리스트화 해특별한 스킬에서 사용
	public void SetHitID(ATTACK_KIND _Attack_Kind, int _ID)
	{
		// Adds the (attack kind, hero index) pair only if it is not already present, so each pair
		// appears at most once. A null list silently records nothing.
		if (HitIDList != null)
		{
			// ID 검색
			bool bFindID = false;
			for (int i = 0; i < HitIDList.Count; i++)
			{
				if (HitIDList[i].AttackKind == _Attack_Kind && HitIDList[i].HeroIdx == _ID)
				{
					bFindID = true;
					break;
				}
			}
			
			// 없는경우 Data 생성 및 등록
			if (!bFindID)
			{
				Hit_ID_SaveCalss SaveData = new Hit_ID_SaveCalss();
				
				SaveData.AttackKind = _Attack_Kind;
				SaveData.HeroIdx = _ID;
				
				HitIDList.Add(SaveData);
			}
		}
	}
	
	
	
	protected void UpdateMotionMoveCharacter(AnimationData _Motion , AnimationData[] _Atk_Data, AnimationData[] _Skill_Data)
	{
		// No motion movement happens while a trouble effect locks movement.
		if( GetTroubleMoveLock() == true )
			return;

		float UnitAtkSpeed = 100.0f;
		if (_Motion.IsAttackType)
		{
			float _OriginalAdapterAtkPercent = 0.0f;
			if(pLeaderData.ObjectAdapterData != null)
				_OriginalAdapterAtkPercent = pLeaderData.ObjectAdapterData.atkSPD;

			UnitAtkSpeed = pLeaderData.Datas.atkSPD + IncreaseAttackSpeedPersent + DecreaseAttackSpeedPersent + OriginalAttackSpeedPersent + _OriginalAdapterAtkPercent;

			// If the adapter drives the total below zero, it is left out. For example, base 100,
			// buffs -20 and adapter -90 give -10, so the total becomes 80.
			if (UnitAtkSpeed < 0.0F) {
				UnitAtkSpeed = pLeaderData.Datas.atkSPD + IncreaseAttackSpeedPersent + DecreaseAttackSpeedPersent + OriginalAttackSpeedPersent;
			}
		}

		AnimationMoveData MoveData = null;
		float MoveStartTime = 0;
		float MoveEndTime = 0;

		bool IsAttackType = false;
		// This flag checks CurrentAnimationData, not _Motion, against the attack and skill tables.
		// It only decides the last argument of SetKnockBack.
		for (int i = 0; i < _Atk_Data.Length; i++)
		{
			if( _Atk_Data[i] == CurrentAnimationData)
			{
				IsAttackType = true;
				break;
			}
        }

		if( !IsAttackType )
		{
			for (int i = 0; i < _Skill_Data.Length; i++)
			{
				if( _Skill_Data[i] == CurrentAnimationData )
				{
					IsAttackType = true;
					break;
				}
			}
		}

		for (int i = 0; i < _Motion.MoveSetting.Length; i++)
		{
			MoveData = _Motion.MoveSetting[i];
			if (MoveData.IsMoveStart)
				continue;

			// 이동 거리 정보가 0일 경우 체크 X
			if (MoveData.Move_Length == 0)
				continue;
			
			// Move start and end are scaled the same way as effect times. A 0.2 to 0.5 s move at
			// speed 200 runs from 0.1 to 0.25 s.
			MoveStartTime = MoveData.Move_StartTime / (UnitAtkSpeed / 100.0f);
			MoveEndTime = MoveData.Move_EndTime / (UnitAtkSpeed / 100.0f);

			if (_Motion.AnimationStartTime >= MoveStartTime)
			{
				MoveData.IsMoveStart = true;
				// Each move entry is triggered once. SetKnockBack gets the elapsed animation time
				// together with the scaled window, length and ease curve.
				SetKnockBack(_Motion.AnimationStartTime, MoveStartTime, MoveEndTime, MoveData.Move_Length, MoveData.Move_EaseCurve, IsAttackType);
			}
		}
	}
}
