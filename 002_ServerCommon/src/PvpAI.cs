using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The AI of one arena fighter (PvpAction adds it to its AI_DATA/AI_LEADER child): it holds the
/// target, finds the nearest opponent that can be hit, gives the points to move to and attack, and
/// in a live match closes to the attack range and presses the attack (as RTA_AI does for the
/// real-time arena). Without a target the fighter stays where it is.
/// </summary>
public class PvpAI : MonoBehaviour
{
	public GameObject EnemyObject;

	public bool IsNormalMoveMode;
	public bool IsAccelMoveMode;

	PvpAction pPvpAction;

	// Set by a taunt: the taunting opponent stays the target while it can be hit.
	bool bEyeCatchingActive = false;

	// Set once the attack cooldown is over: the fighter closes to NowTargetDistance, then attacks.
	bool IsAttackReservationMode;

	// Seconds since the last attack; it starts past the cooldown, so the first attack goes at once.
	float PvpCoolStartTime = 1.0f;
	float PvpCoolMaxTime = 0.5f;

	PvpAction GetPvpAction()
	{
		if (pPvpAction == null)
			pPvpAction = gameObject.GetComponentInParent<PvpAction>();
		return pPvpAction;
	}

	// The range an attack is reserved at starts as the fighter's attack range.
	void Start()
	{
		GetPvpAction().NowTargetDistance = GetPvpAction().AttackTargetDistance;
	}

	/// <summary>
	/// Each frame of a live match: a held target that can no longer be hit is dropped and the
	/// nearest opponent taken (standing still that frame); after the cooldown the next attack is
	/// reserved. A movement lock (but for silence) drops the target; a fighter that cannot move
	/// (hit, down, skill, dead) or is still pressing its attack waits.
	/// </summary>
	void Update()
	{
		PvpAction action = GetPvpAction();
		if (action.IsActionStart == false || action.IsGameReady == true)
			return;

		if (action.GetTroubleMoveLock() && action.GetSilenceMode() == false)
		{
			EnemyObject = null;
			return;
		}

		if (action.IsNowMove() == false)
			return;

		if (Get_TargetObject() == null)
		{
			EnemyObject = Find_TargetObject(100.0f);
			IsNormalMoveMode = false;
			IsAccelMoveMode = false;
			return;
		}

		if (IsAttackReservationMode)
		{
			UpdateAttackReservationMode();
			return;
		}

		if (action.GetPressAttack())
			return;

		PvpCoolStartTime += Time.deltaTime;
		if (PvpCoolStartTime < PvpCoolMaxTime)
			return;

		IsNormalMoveMode = false;
		IsAccelMoveMode = false;
		IsAttackReservationMode = true;
	}

	// Walks on while the target is beyond NowTargetDistance; within it, attacks and restarts the
	// cooldown.
	void UpdateAttackReservationMode()
	{
		if (GetEnemyDistance(EnemyObject) > pPvpAction.NowTargetDistance)
		{
			IsNormalMoveMode = true;
			return;
		}

		IsNormalMoveMode = false;
		IsAccelMoveMode = false;
		IsAttackReservationMode = false;
		pPvpAction.StartAttack();

		PvpCoolStartTime = 0.0f;
		pPvpAction.NowTargetDistance = pPvpAction.AttackTargetDistance;
	}

	// An opponent can be targeted while it is active, alive, visible and not about to vanish.
	bool IsTargetable(GameObject _target)
	{
		if (_target == null || _target.activeSelf == false)
			return false;

		PvpAction action = _target.GetComponent<PvpAction>();
		if (action == null)
			return false;
		if (action.pLeaderData.CurrentHP <= 0)
			return false;
		if (action.GetShadowMode())
			return false;
		if (action.GetReservationReady())
			return false;
		return true;
	}

	/// <summary>
	/// The nearest targetable opponent within _MaxDistance, else the nearest at any distance, else
	/// null. A taunting opponent is kept first.
	/// </summary>
	public GameObject Find_TargetObject(float _MaxDistance)
	{
		PvpAction action = GetPvpAction();
		GameObject managerObj = GameObject.Find("PVPManager");
		if (action == null || managerObj == null)
			return null;

		PvpManager manager = managerObj.GetComponent<PvpManager>();
		if (manager == null)
			return null;

		if (bEyeCatchingActive && IsTargetable(EnemyObject))
			return EnemyObject;

		// The opponents of my team are the enemy team, and the other way round.
		List<GameObject> opponents = manager.GetPvpObject(action.pvpType != CREATURE_TYPE.PVP_MYTEAM);

		GameObject nearInRange = null;
		GameObject nearAny = null;
		float minInRange = float.MaxValue;
		float minAny = float.MaxValue;

		for (int i = 0; i < opponents.Count; i++)
		{
			if (!IsTargetable(opponents[i]))
				continue;

			float distance = Vector3.Distance(action.transform.position, opponents[i].transform.position);
			if (distance < minAny)
			{
				minAny = distance;
				nearAny = opponents[i];
			}
			if (distance <= _MaxDistance && distance < minInRange)
			{
				minInRange = distance;
				nearInRange = opponents[i];
			}
		}

		return nearInRange != null ? nearInRange : nearAny;
	}

	/// <summary>
	/// The held target, or null once it is dead, hidden or about to vanish.
	/// </summary>
	public GameObject Get_TargetObject()
	{
		if (EnemyObject == null)
			return null;

		PvpAction action = EnemyObject.GetComponent<PvpAction>();
		if (action != null)
		{
			if (action.pLeaderData.CurrentHP <= 0)
				return null;
			if (action.GetShadowMode())
				return null;
			if (action.GetReservationReady())
				return null;
		}
		return EnemyObject;
	}

	public void Set_TargetObject(GameObject _targetObject)
	{
		EnemyObject = _targetObject;
	}

	// Without a target both points are the fighter's own position.
	Vector3 TargetOrOwnPosition()
	{
		if (EnemyObject != null)
			return EnemyObject.transform.position;

		PvpAction action = GetPvpAction();
		return action != null ? action.transform.position : transform.position;
	}

	public Vector3 Get_TargetAttackVector()
	{
		return TargetOrOwnPosition();
	}

	public Vector3 Get_TargetMoveVector()
	{
		return TargetOrOwnPosition();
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
	/// The distance between the two fighters' edges: the centre distance less 70% of each one's
	/// scaled radius, so that they may overlap a little.
	/// </summary>
	public float GetEnemyDistance(GameObject _EnemyObject)
	{
		PvpAction action = GetPvpAction();
		float distance = Vector3.Distance(action.transform.position, _EnemyObject.transform.position);

		PvpAction enemy = _EnemyObject.GetComponent<PvpAction>();
		if (enemy != null)
		{
			float radius = enemy.charController.radius * 0.7f * _EnemyObject.transform.localScale.x
				+ action.GetNavMesh().radius * 0.7f * action.transform.localScale.x;
			distance -= radius;
		}
		return distance;
	}

	public void ProvocationObject(bool Active = false, GameObject enemyObj = null)
	{
		EnemyObject = enemyObj;
		bEyeCatchingActive = Active;
	}
}
