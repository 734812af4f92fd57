/*
 * Plays a three-part power-up effect by activating each object and enabling its tween, then hides
 * it by resetting positions and tweens.
 */
using UnityEngine;

public class powerUpEff : MonoBehaviour {
	public GameObject obj1;
	public GameObject obj2;
	public GameObject obj3;
	
	/// <summary>
	/// Only active1 clears this and only deactive sets it, so activating obj2 or obj3 alone leaves
	/// it unchanged.
	/// </summary>
	public bool bFinished;
	// Use this for initialization
	void Start () {
	
	}

	// Update is called once per frame
	void Update () {
	}

	public void active1() {
		obj1.SetActive (true);
		obj1.GetComponent<TweenPosition>().enabled = true;
		bFinished = false;
	}
	public void active2() {
		obj2.SetActive (true);
		obj2.GetComponent<TweenPosition>().enabled = true;
	}
	public void active3() {
		obj3.SetActive (true);
		// obj3 animates through TweenTransform rather than TweenPosition, so deactive must reset
		// that component type.
		obj3.GetComponent<TweenTransform>().enabled = true;
	}

	public void deactive() {
		obj1.transform.localPosition = Vector3.zero;
		obj2.transform.localPosition = Vector3.zero;
		obj3.transform.localPosition = Vector3.zero;

		// Rewinds each tween so the next enable plays from the start.
		obj1.GetComponent<TweenPosition>().ResetToBeginning ();
		obj2.GetComponent<TweenPosition>().ResetToBeginning ();
		obj3.GetComponent<TweenTransform>().ResetToBeginning ();

		obj1.SetActive (false);
		obj2.SetActive (false);
		obj3.SetActive (false);
		bFinished = true;
	}

	/// <summary>
	/// Starts only the first object.
	/// </summary>
	public void Play() {
		active1();
	}
}
