/*
 * On start, instantiates the UI/UIObject prefab once and strips Unity's "(Clone)" suffix from its
 * name.
 */
using UnityEngine;

public class ChangeScene : MonoBehaviour 
{
	private bool bStart = false;
    private void Start()
    {
		if(bStart==false)
		{
			bStart=true;
			GameObject UIObject = Instantiate (Resmanager.Load ("UI/UIObject", "prefab")) as GameObject;
			UIObject.name = UIObject.name.Replace ("(Clone)", string.Empty);
		}
	}

}
