/*
 * Animates an NPC's eyes as timed frame sequences. For TYPE_1, Start builds one hidden UITexture
 * child under NPCEyeTexture for each EyeAnimation name, then starts MovePatternEye. MovePatternEye
 * waits the current EyeWaitTime entry and raises EyeSwitch. Update turns each raised switch into
 * one MoveEye run, which waits EyeFrame seconds and shows the next frame. After the last frame,
 * control returns to MovePatternEye with the next wait time.
 */
using UnityEngine;
using System.Collections;
using ServerCommon.DataTables;
using System.Collections.Generic;

public class NPCViewer : MonoBehaviour {
	public enum NPCType
	{
		TYPE_NONE = 0,
		TYPE_1,
	}
	public UITexture NPCTexture;
	public GameObject NPCEyeTexture;
	public List<GameObject> NPCEyeObject = new List<GameObject>();

	public NPCType _Type;
	public List<string> EyeAnimation;
	public List<float> EyeWaitTime;
	public float EyeFrame;
	private int EyeTimer;
	private int EyePattern;
	private bool EyeSwitch;

	void Start ()
	{
		switch(this._Type)
		{
		case NPCViewer.NPCType.TYPE_1:
			{
				for(int i = 0; i < this.EyeAnimation.Count; ++i)
				{
					GameObject newEyeTetxure = new GameObject();
					newEyeTetxure.AddComponent<UITexture>();
					// Textures load from "UI/" plus the animation name. Children are added in
					// EyeAnimation order, which MoveEye relies on when indexing by EyeTimer.
					newEyeTetxure.GetComponent<UITexture>().mainTexture = Resmanager.Load("UI/" + this.EyeAnimation[i] , "png") as Texture;
					newEyeTetxure.GetComponent<UITexture>().MakePixelPerfect();
					newEyeTetxure.GetComponent<UITexture>().depth = 2;
					newEyeTetxure.transform.parent = NPCEyeTexture.transform;
					newEyeTetxure.transform.localPosition = new Vector3(0f,0f,0f);
					newEyeTetxure.transform.localScale = new Vector3(1f,1f,1f);
					newEyeTetxure.layer = 8;
					this.NPCEyeObject.Add(newEyeTetxure);
				}
				for(int i = 0; i < this.NPCEyeObject.Count; ++i)
				{
					this.NPCEyeObject[i].SetActive (false);
				}
			}
			break;
		}
		StartCoroutine (this.MovePatternEye());
	}

	void Update ()
	{
		// The flag is cleared before MoveEye starts, so each raise starts exactly one MoveEye.
		if(this.EyeSwitch)
		{
			this.EyeSwitch = false;
			StartCoroutine(this.MoveEye());
		}
	}

	private IEnumerator MoveEye()
	{
		yield return new WaitForSeconds(this.EyeFrame);
		for(int i = 0; i < this.NPCEyeObject.Count; ++i)
		{
			this.NPCEyeObject[i].SetActive (false);
		}
		this.NPCEyeObject[this.EyeTimer].SetActive (true);
		++EyeTimer;
		// EyeAnimation.Count bounds the frame index. For example, with three frames EyeTimer goes
		// 0, 1, 2, then wraps to 0 and hands over to MovePatternEye.
		if(this.EyeTimer >= this.EyeAnimation .Count)
		{
			this.EyeTimer = 0;
			StartCoroutine (this.MovePatternEye());
		}
		else
		{
			this.EyeSwitch = true;
		}
	}

	private IEnumerator MovePatternEye()
	{
		// Wait times cycle. For example, EyeWaitTime {2, 5} waits 2 s, then 5 s, then 2 s again.
		yield return new WaitForSeconds(this.EyeWaitTime[this.EyePattern]);
		this.EyeSwitch = true;
		this.EyeTimer = 0;
		++EyePattern;
		if(this.EyePattern >= this.EyeWaitTime.Count)
		{
			this.EyePattern = 0;
		}
	}


}
