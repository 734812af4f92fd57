/*
 * Serializable record of a method name, its target behaviour, a delay and a called flag.
 */
using UnityEngine;

[System.Serializable]
public class SendMessageMethod{
	public string FunctionName = string.Empty;
	public MonoBehaviour MethodObject = null;
	public float DelayTime = 0.0f;
	[HideInInspector] public bool AlreadyCall = false;
}
