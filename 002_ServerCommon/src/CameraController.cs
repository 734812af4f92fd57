/*
 * Moves the "Main Camera" along movePath each frame using the percentage held by its EventCamera
 * component, slides lookTarget along lookPath by the same fraction, and turns the camera toward
 * that point on lookPath. SetPercentage changes the fraction only through EventCamera.SlideTo. The
 * Test methods call it with 0.5 and 0.8. The gizmos draw both paths in the editor.
 */
using UnityEngine;

public class CameraController : MonoBehaviour{
	public Transform[] movePath;
	public Transform[] lookPath;
	public Transform lookTarget;
	public GameObject TargetCamera;
	public bool bActive = false;
	
	
	
	// Use this for initialization
	void Start () {
		SetCamera();
	}
	
	// Update is called once per frame
	void Update () {
		// The fraction is read fresh every frame, so any SlideTo call shows up here on the next
		// Update.
		float percentage = TargetCamera.GetComponent<EventCamera>().percentage;
		iTween.PutOnPath(TargetCamera.gameObject, movePath, percentage);
		iTween.PutOnPath(lookTarget, lookPath, percentage);
		TargetCamera.transform.LookAt(iTween.PointOnPath(lookPath, percentage));
	}
	
	public void SetCamera(){
		TargetCamera = GameObject.Find("Main Camera");
	}
	
	public void SetPercentage(float p){
		if(TargetCamera != null){
			TargetCamera.GetComponent<EventCamera>().SlideTo(p);
		}
	}
	
	public void TestA(){
		Debug.Log("aa");
		SetPercentage(0.5f);
	}
	
	public void TestB(){
		Debug.Log("bb");
		SetPercentage(0.8f);
	}
	void OnDrawGizmos () {
		iTween.DrawPath(movePath, Color.magenta);
		iTween.DrawPath(lookPath, Color.cyan);
		
		Gizmos.color = Color.black;
		Gizmos.DrawLine(transform.position, lookTarget.position);
		
	}
	
	
}
