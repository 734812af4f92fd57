/*
 * Hero picker grid on a scroll view. InitHeroGrid caches the scene's UIController and checks its
 * current UI state. Scrolling back to the start happens either at once through ResetScrollPosition
 * or three frames later through the ResetPosition coroutine.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ServerCommon.Pets;
using ServerCommon.DataTables.Pets;

public class MatchToHeroGrid : MonoBehaviour
{
	public enum GridState
	{
		VIEW_ALL,
		POWERUP,
	}

	private UIController _uiController;
	public Vector3 GridPos;
	public Vector2 CellSize;
	public int ColumnLimit;
	public GameObject SortArrow;

	public void InitHeroGrid(List<long> ignoreList = null,	ServerCommon.HeroCompanion targetData = null, ServerCommon.DataTables.HeroBases targetBase = null)
	{
		// GameObject.Find returns null when no active object named "UIObject" exists, and the
		// GetComponent call would then throw, so the scene must contain that object.
		_uiController = GameObject.Find("UIObject").GetComponent<UIController>();

		// A null ignore list becomes an empty one, so code reading it needs no null check.
		if (ignoreList == null)
			ignoreList = new List<long>();

		if (_uiController.State == UIState.TeamManagement)
		{
		}
		else if 
		(
			_uiController.State == UIState.TeamManagement 
			||
			_uiController.State == UIState.PowerUP 
			|| 
			_uiController.State == UIState.SuperPowerUP
			||
			_uiController.State == UIState.Fusion
			)
		{
		}
	}

	IEnumerator ResetPosition()
	{
		// Three frames pass before the reset, so it runs after the grid's contents have gone
		// through those updates.
		yield return null;
		yield return null;
		yield return null;

		GetComponent<UIScrollView>().ResetPosition();
	}

	public void Sort()
	{
		SetStartPos();
	}

	public void SetStartPos()
	{
	}

	public void ResetScrollPosition()
	{
		// Only resets when a UIScrollView is attached to this object.
		if (GetComponent<UIScrollView>() != null)
		{
			GetComponent<UIScrollView>().ResetPosition();
		}
	}
}
