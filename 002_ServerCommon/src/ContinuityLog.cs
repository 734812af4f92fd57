/*
 * Wraps Unity's Debug logging so messages appear only in the editor or when the static test flag
 * is set. Each message is prefixed with the calling file, method and line number.
 */
using UnityEngine;
using System.Diagnostics;
using System.Text;
using System.IO;

public static class ContinuityLog {

	static int logCount = 0;
	static bool isVisible = true;
	static bool test = false;
	
	#region Log
	public static void LogError (params object[] messages)
	{
		if(Application.isEditor || test)
		{
			UnityEngine.Debug.LogError (GetMessages (messages));
		}
	}

	public static void LogWarning (params object[] messages)
	{
		if(Application.isEditor || test)
		{
			UnityEngine.Debug.LogWarning (GetMessages (messages));
		}
	}

	public static void Log (params object[] messages)
	{
		if(Application.isEditor || test)
		{
			UnityEngine.Debug.Log (GetMessages (messages));
		}
	}

	
	private static string GetMessages (params object[] messages)
	{
		var builder = new StringBuilder ();
		
		StackTrace st = new StackTrace(true);            
		// Frame 0 is GetMessages, frame 1 is the public Log method, and frame 2 is the code that
		// called it.
		StackFrame sf = st.GetFrame(2);
		
		// isVisible wraps the caller prefix in a green rich-text colour tag.
		if(isVisible)
		{
			builder.AppendFormat ("<color=green>{0}, {1}, {2} ==> </color>", Path.GetFileName (sf.GetFileName ()), sf.GetMethod ().ToString(), sf.GetFileLineNumber());
		}
		else
		{
			builder.AppendFormat ("{0}, {1}, {2} ==> ", Path.GetFileName (sf.GetFileName ()), sf.GetMethod ().ToString (), sf.GetFileLineNumber());				
		}
		// A call with no arguments logs a running counter, "Count 0", then "Count 1", and so on.
		if (messages.Length == 0)
		{
			builder.AppendFormat ("Count {0}", logCount++);
		}
		else
		{
			for (var i = 0; i < messages.Length; i++)
			{
				// Each argument is written followed by " , ", including the last one.
				builder.AppendFormat ("{0} , ", messages[i]);
			}
		}
		
		return builder.ToString ();
	}
	#endregion	
}
