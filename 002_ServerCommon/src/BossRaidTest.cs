using UnityEngine;
using ServerCommon;
using Newtonsoft.Json;
using ServerCommon.DataTables;
using ServerCommon.RoomContents.BossRaid;

public class BossRaidTest : MonoBehaviour {
	public GameObject BossObject;
	public GameObject Player1;

	Position3D Player1CurPos;
	Position3D Player1DestPos;


	// Use this for initialization
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{
		// Each W press sends a step of -1 on y from the last destination, at speed 4, with 10 as
		// the first argument.
		if (Input.GetKeyDown(KeyCode.W)) {
			var prevPos = Player1DestPos;
			var newPos = Player1DestPos + new Position3D (0f, -1f, 0);

			NetworkCS.MOServer.MoveForward(10, Player1DestPos, newPos, 4f);
		}
	}

	void CompulsionMove(GameObject target, Position3D pos)
	{
		// Maps server x/z to local x/y: scale by 10 and shift by -200, so (20, 0, 20) lands at (0,
		// 0).
		target.transform.localPosition = new Vector3 (pos.x * 10f - 200f, pos.z * 10f - 200f, 0);
	}

	// 대상 오브젝트, 이전위치, 새로운위치, 스피드값을 넘겨주면 대상 오브젝트는 그 위치로 스피드값으로 Move 합니다.
	void MoveToTarget(GameObject target, Position3D spos, Position3D tpos, float speed)
	{
		// 시작점 설정
		Vector3 initialPos = new Vector3(spos.x * 10f - 200f, spos.z * 10f - 200f, 0);

		// 현재 이동해야 될 위치
		Vector3 targetPos = new Vector3(tpos.x * 10f - 200f, tpos.z * 10f - 200f, 0);

		var tp = target.GetComponent<TweenPosition>();
		
		tp.from = initialPos;
		tp.to = targetPos;
		// Speed is in server units, so it is scaled by the same factor of 10 as positions; 40
		// local units at speed 4 take 1 second.
		tp.duration = Vector3.Distance(initialPos, targetPos) / (speed * 10f);
		// Rewinds the tween so each call starts from the new from point, not from where a previous
		// move stopped.
		tp.ResetToBeginning();
		tp.PlayForward();
	}

	public void MakeRoomBtn()
	{
		

		
	}

	public void JoinRoomBtn()
	{
		
	}
}
