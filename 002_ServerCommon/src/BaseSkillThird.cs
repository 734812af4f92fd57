using UnityEngine;

public class BaseSkillThird
{
	protected GameObject gEffect = null;
	protected GameObject gTarget = null;
	protected PlayersData targetData = null;

	protected float fStartTime = 0f;
	protected bool dbo = false;

	protected class EffectInfo
	{
		public string path;
		public Transform parent;
		public Vector3 localPos;
		public Vector3 angle;
		public Vector3 scale;

		public EffectInfo() { }
		public EffectInfo(string path, Transform parent, Vector3 pos, Vector3 angle, Vector3 scale)
		{
			this.path			= path;
			this.parent			= parent;
			this.localPos		= pos;
			this.angle			= angle;
			this.scale			= scale;
		}
	}

	EffectInfo effectInfo = null;

	protected bool bCreateEffect;
	protected bool bDestroyEffect;
	SkillThird6 skillThird6 = null;
	SkillThird10 skillThird10 = null;
	SkillThird13 skillThird13 = null;
	object parent = null;

	protected int HeroID;
	protected AWAKENING_SKILL_TYPE Skill_Type;

	bool bTest;
	public BaseSkillThird()
	{}

	public void Init()
	{
		Clear();
	}

	public virtual void InitTargetData(PlayersData targetData, GameObject targetObj)
	{
		this.targetData = targetData;
		this.gTarget = targetObj;
	}

	void InitEffect()
	{}

	public GameObject GetEffectActive(bool state) {return GetEffectActive(state, GetEffectInfo());}

	public void SetHeroID(int _HeroID)
	{
		HeroID = _HeroID;
	}

	public int GetHeroID()
	{
		return HeroID;
	}

	public void SetSkillType(AWAKENING_SKILL_TYPE _Skill_Type)
	{
		Skill_Type = _Skill_Type;
	}

	public AWAKENING_SKILL_TYPE GetSkillType()
	{
		return Skill_Type;
	}

	protected GameObject GetEffectActive(bool state, EffectInfo effectInfo)
	{

		if(gEffect == null && effectInfo != null)
		{
			GameObject clone = Resources.Load(effectInfo.path) as GameObject;
			gEffect = Object.Instantiate(clone) as GameObject;
		}
		gEffect.transform.parent = effectInfo.parent;
		gEffect.transform.localScale = effectInfo.scale;
		gEffect.transform.localPosition = effectInfo.localPos;
		gEffect.transform.localEulerAngles = effectInfo.angle;
		if(state)
		{
			if(Skill_Type == AWAKENING_SKILL_TYPE.A6_TYPE)
			{
				if(!gEffect.activeSelf)
				{
					bCreateEffect = true;
				}
			}
			else
			{
				bCreateEffect = true;
			}
		}
		else
		{
			bDestroyEffect = true;
		}
		gEffect.SetActive(state);
		return gEffect;
	}
	public bool IsCreateEffect(){return bCreateEffect;}
	public void SetCreateEffect(bool bCreate){bCreateEffect = bCreate;}

	public bool IsDestroyEffect(){return bDestroyEffect;}
	public void SetDestroyEffect(bool bDestroy){bDestroyEffect = bDestroy;}

	public GameObject GetEffectObject()
	{
		if(gEffect == null)
		{
		}
		else
		{
			return gEffect;
		}

		return null;
	}

	public GameObject GetEffectTimeActive(bool state, float skillTime = 0)
	{
		GameObject effectObj = GetEffectActive(state);
		if(state && effectObj != null)
		{
			EffectDestroy2 destroyObject2 = effectObj.GetComponent<EffectDestroy2>();
			if(destroyObject2 == null) destroyObject2 = effectObj.AddComponent<EffectDestroy2>();

			if(targetData != null && targetData.PassiveSkillList != null)
			{
				float fSkillTime = skillTime;
				destroyObject2.SetDestroyTime(fSkillTime);
			}
		}

		return effectObj;
	}

	EffectInfo GetEffectInfo() 
	{
		if(effectInfo == null)
		{
			bCreateEffect = true;
			effectInfo = SetEffectInfo();
		}


		if(effectInfo != null && effectInfo.parent == null && gTarget != null)
		{
			effectInfo.parent = gTarget.transform;
		}

		if(effectInfo == null)
		{
#if UNITY_EDITOR
			Debug.LogError("이것이 나오면 안됨. BaseSkillThird.cs, SetEffectInfo 를 override 해주세요.");
#endif
		}
		return effectInfo;
	}

	protected virtual EffectInfo SetEffectInfo() {return null;}

	public PlayersData GetTargetData()
	{
		if(targetData == null)
		{
#if UNITY_EDITOR
			Debug.LogError("타겟 데이터가 없으면 안되는 상황");
#endif
		}
		

		if(targetData == null)
		{
			ContinuityLog.LogError(GetType().Name, " 제대로 세팅하길..");
		}

		return targetData;
	}

	public T GetParent<T>()
	where T: BaseSkillThird
	{
		if(parent == null)
		{
			if(this is T)
			{
				parent = this as T;
			}
			else
			{
				ContinuityLog.LogWarning("타입이 맞지 않아요. 다시 확인 부탁드립니다.", GetType());
			}
		}

		return parent as T;
	}

	public SkillThird6 GetParent6()
	{
		if(skillThird6 == null)
		{
			skillThird6 = GetParent<SkillThird6>();
			parent = null;
		}

		return skillThird6;
	}

	public SkillThird10 GetParent10()
	{
		if(skillThird10 == null)
		{
			skillThird10 = GetParent<SkillThird10>();
			parent = null;
		}

		return skillThird10;
	}

	public SkillThird13 GetParent13()
	{
		if(skillThird13 == null)
		{
			skillThird13 = GetParent<SkillThird13>();
			parent = null;
		}

		return skillThird13;
	}

	protected virtual PlayersData GetInitTestTargetData() {return null;}

	protected virtual PlayersData GetInitTargetData(){return null;}


	protected bool IsChance(int num)
	{
		int randomNum = UnityEngine.Random.Range(0, 100);
		return randomNum < num ? true : false;
	}

	public virtual void Death(){}

	public virtual void Update(){}

	public virtual void BeforeInPortal(){}

	public virtual void Stop(){}

	public virtual void ReStart(){}

	public virtual void Clear()
	{
		fStartTime = 0f;
		dbo = false;

		effectInfo = null;
		gEffect = null;
		gTarget = null;
		targetData = null;
	}
}
