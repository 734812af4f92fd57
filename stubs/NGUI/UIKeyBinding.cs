// Stand-in for NGUI's UIKeyBinding: a key that clicks its object (sends OnClick) when pressed and released.
using UnityEngine;

public class UIKeyBinding : MonoBehaviour
{
	public enum Action
	{
		PressAndClick,
	}

	public enum Modifier
	{
		None,
	}

	public KeyCode keyCode = KeyCode.None;
	public Modifier modifier = Modifier.None;
	public Action action = Action.PressAndClick;

	void Update()
	{
		if (keyCode == KeyCode.None) return;
		if (Input.GetKeyUp(keyCode)) gameObject.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
	}
}
