using UnityEngine;

/// <summary>
/// Turns its object steadily while enabled. The fusion and power-up screens switch it on for the
/// icons of their effect (FusionAni), so the icon spins while the effect plays.
/// </summary>
public class Spin : MonoBehaviour
{
	/// <summary>
	/// Turns per second around each axis; set on the object (by default a slow turn in the screen's plane).
	/// </summary>
	public Vector3 rotationsPerSecond = new Vector3(0f, 0f, 0.1f);

	void Update()
	{
		transform.Rotate(rotationsPerSecond * (360f * Time.deltaTime));
	}
}
