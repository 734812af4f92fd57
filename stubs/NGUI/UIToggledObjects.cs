// Stand-in for NGUI's UIToggledObjects.
using System.Collections.Generic;
using UnityEngine;

// Shows the activate objects while the toggle on the same object is on, and hides them while it is off.
public class UIToggledObjects : MonoBehaviour
{
	public List<GameObject> activate = new List<GameObject>();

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
	}
}
