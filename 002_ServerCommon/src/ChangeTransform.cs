using UnityEngine;

/// <summary>
/// 게임 시작시 transform 을 바꿔줌
/// </summary>
public class ChangeTransform : MonoBehaviour{
	public Vector3 Position;
	public Vector3 Rotation;
	public Vector3 Scale = new Vector3(1,1,1);

	/// <summary>
	/// Applied once at start in local space, so the parent's transform still applies.
	/// </summary>
	void Start () {
		transform.localPosition = Position;
		transform.localRotation = Quaternion.Euler(Rotation);
		transform.localScale = Scale;
	}

}
