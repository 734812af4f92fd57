// Stand-in for NGUI's NGUIDebug: on-screen log lines; here they go to the engine's log.
using UnityEngine;

public static class NGUIDebug
{
	public static void Log(params object[] objs)
	{
		string text = "";
		for (int i = 0; i < objs.Length; ++i) text += (i == 0 ? "" : ", ") + objs[i];
		Debug.Log(text);
	}
}
