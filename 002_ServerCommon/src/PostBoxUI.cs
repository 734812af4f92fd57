using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The post box screen: its tabs (each with a "new" mark) and the picking requests its pick popups hand it.
/// </summary>
public class PostBoxUI : MonoBehaviour
{
	public GameObject[] Tabs;

	/// <summary>
	/// The last picking request handed in (message index, then the picked reward), waiting to be sent.
	/// </summary>
	public List<object> PickingParams;
	public List<object> PickingRenameParams;

	public void PickingNetwork(List<object> _params)
	{
		PickingParams = _params;
	}

	public void PickingRenameNetwork(List<object> _params)
	{
		PickingRenameParams = _params;
	}
}
