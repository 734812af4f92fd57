/*
 * Pet counterpart of the hero grid: it holds layout settings for a scroll view of pets and can
 * reset scrolling at once or three frames later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ServerCommon.Pets;
using ServerCommon.DataTables.Pets;

public class MatchToPetGrid : MonoBehaviour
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

	public void InitPetGrid(List<long> ignoreList = null, PetCompanion targetData = null, PetPrime targetBase = null)
	{

	}

	IEnumerator ResetPosition()
	{
		// Delays the reset three frames; unlike ResetScrollPosition, it calls the scroll view
		// without a null check.
		yield return null;
		yield return null;
		yield return null;

		GetComponent<UIScrollView>().ResetPosition();
	}

	public void Sort()
	{
	}

	public void ResetScrollPosition()
	{
		if (GetComponent<UIScrollView>() != null)
		{
			GetComponent<UIScrollView>().ResetPosition();
		}
	}
}
