/*
 * Declares an empty TestKeycord class and a component with public lists of tutorial step fields,
 * plus a line count and a TutorialID; the component has no behaviour of its own.
 */
using UnityEngine;
using System.Collections.Generic;
using ServerCommon.Tutorials;


public class TestKeycord
{
}




public class TutorialTestScript : MonoBehaviour {

	/// <summary>
	/// Nothing here keeps these lists the same length or in step with maxline.
	/// </summary>
	public List<int> 	midx  = new List<int>();
	public List<int>	order = new List<int>();
	public List<string>	position = new List<string>();
	public List<string> npc = new List<string>();
	public List<string> message = new List<string>();
	public List<string> npc_name = new List<string>();
	public List<int> midx2  = new List<int>();
	public List<int> stage = new List<int>();
	public List<string> evTiming = new List<string>();
	public List<string> BackImage = new List<string>();

	public int maxline;
	public TutorialID target;
}
