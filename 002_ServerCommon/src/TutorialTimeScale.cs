/*
 * Sets Time.timeScale to TimeScale every frame, and sets it back to 1.0 when destroyed.
 */
using UnityEngine;

public class TutorialTimeScale : MonoBehaviour
{
    public float TimeScale = 1.0f;

	void Update ()
    {
        Time.timeScale = TimeScale;
	}

    void OnDestroy()
    {
        Time.timeScale = 1.0f;
    }
}
