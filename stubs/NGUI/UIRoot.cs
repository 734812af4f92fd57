// Stand-in for NGUI's UIRoot: the top of the interface, laid out for a manualWidth x manualHeight screen.
using UnityEngine;

public class UIRoot : MonoBehaviour
{
	public int manualWidth = 1280;
	internal int manualHeight = 720;

	// The height the interface is laid out in: manualHeight, or more when the screen is narrower than
	// manualWidth x manualHeight, so that manualWidth still fits across.
	public int activeHeight
	{
		get
		{
			if (Screen.width <= 0 || Screen.height <= 0) return manualHeight;
			float fitWidth = (float)manualWidth * Screen.height / Screen.width;
			return Mathf.Max(manualHeight, Mathf.RoundToInt(fitWidth));
		}
	}
}
