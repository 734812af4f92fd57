/*
 * Raid room component holding grid, label and controller references; its Start and Update are
 * empty.
 */
using UnityEngine;
using System.Collections.Generic;


public class TestRaidRoom : MonoBehaviour {


    public UIGrid roomgrid;
    public GameObject MyInfo;

    public UILabel roomNumber;

    public UIController _uiController;

    private List<long> inUser = new List<long>();

	void Start () 
    {
	
	}
	
	void Update () {
	
	}
}
