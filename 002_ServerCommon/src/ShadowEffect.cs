/*
 * Fades the object and its child renderers from opaque to transparent over half a second, then
 * destroys it. Each frame it switches every material to a transparent vertex-colour shader and
 * sets alpha to 1 − 2 × elapsed seconds, so 0.25 s gives 0.5.
 */
using UnityEngine;

public class ShadowEffect : MonoBehaviour {
	private float MakeTime;

	private GameObject AnimationObject;

	void Start () {
		AnimationObject = this.transform.gameObject;
		MakeTime = Time.time;
	}
	void Update () {
		if (Time.time - MakeTime < 0.5f) {
			setObjectColor (new Color (1.0f, 1.0f, 1.0f, 1.0f - (Time.time - MakeTime) * 2.0f));
		} else {
			Debug.Log ("aaa");
			Destroy (this.gameObject);
		}
	}
	
	void setObjectColor(Color _ChangeColor){ 
		if(AnimationObject.renderer != null){
			Material[] material2 = AnimationObject.renderer.materials;
			for (int i = 0; i < material2.Length; ++i) {
				material2[i].shader = Shader.Find("Mobile/Transparent/Vertex Color");
				material2[i].SetColor("_Color", _ChangeColor);
			}
		}
		// GetComponentsInChildren includes the object itself, so its own renderer's materials are
		// set a second time here.
		Transform[] List = AnimationObject.transform.GetComponentsInChildren<Transform> ();
		for (int i = 0; i < List.Length; i++) {
			if(List[i].renderer != null){
				Material[] material2 = List[i].renderer.materials;
				for (int j = 0; j < material2.Length; j++) {
					material2[j].shader = Shader.Find("Mobile/Transparent/Vertex Color");
					material2[j].SetColor("_Color", _ChangeColor);
				}
			}
		}
	}
}
