using UnityEngine;

/// <summary>
/// The arena hero's target keeper (on its "AI_DATA/AI_LEADER" child; the twin of RTA_AI for the
/// arena against a stored team): PvpAction asks it for the nearest living, visible, targetable
/// opponent, holds that target and reads where to walk and strike. With no target the hero stays
/// where it stands.
/// </summary>
public class PvpAI : MonoBehaviour
{
	public GameObject EnemyObject;

	PvpAction pPvpAction;
	PvpManager pPvpManager;

	public bool IsNormalMoveMode;
	public bool IsAccelMoveMode;

	// set by the taunting hero (ProvocationObject)
	bool bEyeCatchingActive = false;

	void Awake()
	{
		EnemyObject = null;

		IsNormalMoveMode = false;
		IsAccelMoveMode = false;
	}

	PvpAction GetPvpAction()
	{
		if (pPvpAction == null)
		{
			pPvpAction = gameObject.GetComponentInParent<PvpAction>();
		}

		return pPvpAction;
	}

	GameObject[] GetOpponents()
	{
		if (pPvpManager == null)
		{
			GameObject obj = GameObject.Find("PVPManager");
			if (obj == null)
			{
				return new GameObject[0];
			}
			pPvpManager = obj.GetComponent<PvpManager>();
		}

		if (GetPvpAction().pvpType == CREATURE_TYPE.PVP_MYTEAM)
		{
			return pPvpManager.EnemyTeam;
		}

		return pPvpManager.MyTeam;
	}

	// living, visible, not about to vanish, active
	bool IsTargetable(GameObject _obj)
	{
		if (_obj == null || _obj.activeSelf == false)
		{
			return false;
		}

		PvpAction pvpAction = _obj.GetComponent<PvpAction>();
		if (pvpAction == null)
		{
			return false;
		}

		if (pvpAction.pLeaderData.CurrentHP <= 0)
		{
			return false;
		}

		if (pvpAction.GetShadowMode())
		{
			return false;
		}

		if (pvpAction.GetReservationReady())
		{
			return false;
		}

		return true;
	}

	/// <summary>
	/// The nearest targetable opponent within _MaxDistance; when none is that near, the nearest
	/// targetable opponent at any distance; null when there is none.
	/// </summary>
	public GameObject Find_TargetObject(float _MaxDistance)
	{
		GameObject[] SwordArrays = GetOpponents();

		GameObject nearInRange = null;
		GameObject nearAny = null;
		float minInRange = float.MaxValue;
		float minAny = float.MaxValue;

		for (int i = 0; i < SwordArrays.Length; i++)
		{
			if (IsTargetable(SwordArrays[i]) == false)
			{
				continue;
			}

			float Distance = Vector3.Distance(GetPvpAction().transform.position, SwordArrays[i].transform.position);

			if (Distance <= _MaxDistance && Distance < minInRange)
			{
				minInRange = Distance;
				nearInRange = SwordArrays[i];
			}

			if (Distance < minAny)
			{
				minAny = Distance;
				nearAny = SwordArrays[i];
			}
		}

		return nearInRange != null ? nearInRange : nearAny;
	}

	public Vector3 Get_TargetAttackVector()
	{
		return Get_TargetPosition();
	}

	public Vector3 Get_TargetMoveVector()
	{
		return Get_TargetPosition();
	}

	public Vector3 Get_TargetPosition()
	{
		if (EnemyObject == null)
		{
			return GetPvpAction().transform.position;
		}

		return EnemyObject.transform.position;
	}

	/// <summary>
	/// The held target, or null when there is none or it can no longer be targeted.
	/// </summary>
	public GameObject Get_TargetObject()
	{
		if (EnemyObject == null)
		{
			return null;
		}

		if (EnemyObject.GetComponent<PvpAction>() != null && IsTargetable(EnemyObject) == false)
		{
			return null;
		}

		return EnemyObject;
	}

	/// <summary>
	/// A taunting opponent keeps the hero's eyes on it: no other target is taken meanwhile.
	/// </summary>
	public void Set_TargetObject(GameObject _targetObject)
	{
		if (bEyeCatchingActive && IsTargetable(EnemyObject))
		{
			return;
		}

		EnemyObject = _targetObject;
	}

	public bool IsMove_Mode()
	{
		return IsNormalMoveMode;
	}

	public bool IsMoveAccel_Mode()
	{
		return IsAccelMoveMode;
	}

	/// <summary>
	/// The distance between the two heroes less 0.7 of each one's body radius (scaled), so that
	/// they may overlap a little.
	/// </summary>
	public float GetEnemyDistance(GameObject _EnemyObject)
	{
		float Distance = Vector3.Distance(GetPvpAction().transform.position, _EnemyObject.transform.position);

		PvpAction enemy = _EnemyObject.GetComponent<PvpAction>();
		if (enemy != null)
		{
			float disRadius = enemy.charController.radius * 0.7f * _EnemyObject.transform.localScale.x
				+ GetPvpAction().charController.radius * 0.7f * GetPvpAction().transform.localScale.x;

			Distance -= disRadius;
		}

		return Distance;
	}

	public void ProvocationObject(bool Active = false, GameObject enemyObj = null)
	{
		EnemyObject = enemyObj;
		bEyeCatchingActive = Active;
	}
}
