/*
 * Empty serializable component that declares no fields or behavior.
 */
using UnityEngine;

[System.Serializable]
public class EventData : MonoBehaviour {
	
	
	
}
