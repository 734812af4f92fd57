/*
 * Sends FuncMessage to the scene object named ObjectName when CallObjectMsg runs.
 */
using UnityEngine;

public class CallFindObject : MonoBehaviour {

	public string ObjectName;
	public string FuncMessage;

	public void CallObjectMsg()
	{
		GameObject.Find(ObjectName).SendMessage(FuncMessage);
	}
}
