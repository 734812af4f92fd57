/*
 * Destroys its own GameObject offTime seconds after Awake, so a notice removes itself after a
 * fixed delay.
 */
using UnityEngine;
using System.Collections;
using ServerCommon.DataTables;
using System.Collections.Generic;

public class NoticeTimer : MonoBehaviour {
	
	public float offTime;


	void  Awake()
	{
		StartCoroutine(off(offTime));
	}

	IEnumerator off(float sec)
	{
		yield return new WaitForSeconds(sec);
		Destroy(gameObject);
	}



}
