/*
 * Switches a request marker between two states: a null time shows p1, and any other string shows
 * p2 with that text as the charge time.
 */
using UnityEngine;

public class RequestIcon : MonoBehaviour {

    public GameObject p1;
    public GameObject p2;
    public UILabel chargetime;

	// Use this for initialization
	void Start () {
	    
	}
	
	// Update is called once per frame
	void Update () {
	}

    /// <summary>
    /// An empty string is not null, so it still shows p2.
    /// </summary>
    public void SetRequestIcon(string time)
    {
        if (time == null)
        {
            p1.SetActive(true);
            p2.SetActive(false);
        }
        else
        {
            p1.SetActive(false);
            p2.SetActive(true);
            chargetime.text = time;
        }
    }
}
