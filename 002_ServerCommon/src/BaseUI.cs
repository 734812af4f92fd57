using UnityEngine;

/// <summary>
/// Base of the popups that set themselves up each time they are shown: Init runs on every OnEnable.
/// </summary>
public abstract class BaseUI : MonoBehaviour
{
	protected virtual void OnEnable()
	{
		Init();
	}

	protected virtual void Init()
	{
	}
}
