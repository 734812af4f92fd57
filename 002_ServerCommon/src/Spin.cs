using UnityEngine;

/// <summary>
/// Turns its object around its own axes while enabled; the fusion screens enable it to spin the
/// fusion animation.
/// </summary>
public class Spin : MonoBehaviour
{
	public Vector3 rotationsPerSecond = new Vector3(0f, 0f, 1f);

	void Update()
	{
		transform.Rotate(rotationsPerSecond * 360f * Time.deltaTime);
	}
}
