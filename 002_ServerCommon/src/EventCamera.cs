/*
 * Stores a slide value in percentage. SlideTo tweens it with iTween to a target over five seconds,
 * using cubic ease-in-out, through SlidePercentage.
 */
using UnityEngine;

public class EventCamera : MonoBehaviour {
    public float percentage = 0;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    public void SlideTo(float position)
    {
        // Stops any running tween on this object so that only one tween writes percentage.
        iTween.Stop(this.gameObject);

        iTween.ValueTo(this.gameObject, iTween.Hash(
            "from", percentage,
            "to", position,
            "time", 5,
            "onupdate", "SlidePercentage",
            "easetype", iTween.EaseType.easeInOutCubic));
    }

    void SlidePercentage(float p)
    {
        percentage = p;
    }
}
