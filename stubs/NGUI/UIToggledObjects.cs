// Stand-in for NGUI's UIToggledObjects: shows the activate objects (and hides the deactivate ones)
// while the toggle on the same object is on.
using System.Collections.Generic;
using UnityEngine;

public class UIToggledObjects : MonoBehaviour
{
	public List<GameObject> activate = new List<GameObject>();
	public List<GameObject> deactivate = new List<GameObject>();

	void Awake()
	{
		UIToggle toggle = GetComponent<UIToggle>();
		if (toggle != null) EventDelegate.Add(toggle.onChange, Toggle);
	}

	void Toggle()
	{
		if (!enabled || UIToggle.current == null) return;
		bool on = UIToggle.current.value;
		for (int i = 0; i < activate.Count; ++i)
		{
			if (activate[i] != null) activate[i].SetActive(on);
		}
		for (int i = 0; i < deactivate.Count; ++i)
		{
			if (deactivate[i] != null) deactivate[i].SetActive(!on);
		}
	}
}
