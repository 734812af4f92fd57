/*
 * Runs a treasure box through a small state machine: 0 idle, 1 opening, 2 blinking, 3 destroy and
 * 4 done. InitTreasureBox must run first to bind the reward data and the animated child object.
 * setHit moves an idle box to state 1, spawns the explosion, asks BattleManager for the coin or
 * equipment drop and records the box in ManagerCS.GainBox_List. Update advances the remaining
 * states.
 */
using UnityEngine;
using ServerCommon;

public class BoxAction : MonoBehaviour 
{
	GameObject AnimationObject;

	TreasureBoxParameter BoxData;

	//0 대기 1 공격중 2 깨짐
	int BoxState;

	Vector3 BoxPosition;

	public bool IsBoxOpen;

	float TicStartTime;

	int TicCounter;


	void Awake()
	{
		BoxData = null;
		BoxState = 0;
		IsBoxOpen = false;
	}

	void Update()
	{
		if(BoxState == 0)
		{
			if(!AnimationObject.animation.IsPlaying("Idle"))
			{
				AnimationObject.animation.Play("Idle");
			}

			if(Time.time / 2 == 0)
			{
				transform.position += UnityEngine.Vector3.up * (float)0.001;
			}
			else
			{
				transform.position = BoxPosition;
			}
		}
		else if(BoxState == 1)
		{
			if(!AnimationObject.animation.IsPlaying("Attack_01"))
			{
				TicStartTime = Time.time;
				TicCounter = 0;

				AnimationObject.animation.Play("Die");
				AnimationObject.animation.wrapMode = WrapMode.Loop;
				
				BoxState = 2;
			}
		}
		else if(BoxState == 2)
		{
			if(Time.time - TicStartTime >= 0.1f)
			{
				TicStartTime = Time.time;

				// Toggles every 0.1 s. Counts 0 and 2 hide the model, and counts 1 and 3 show it
				// and restart Die. After four ticks, about 0.4 s, the box is visible again and
				// moves to state 3.
				if(TicCounter % 2 == 0)
				{
					AnimationObject.SetActive(false);
				}
				else
				{
					AnimationObject.SetActive(true);
					AnimationObject.animation.Play("Die");
					AnimationObject.animation.wrapMode = WrapMode.Loop;
				}
				
				TicCounter++;

				if(TicCounter >= 4)
				{
					BoxState = 3;
				}
			}
		}
		else if(BoxState == 3)
		{
			Destroy(this.gameObject);
			// State 4 has no branch in Update, so Destroy is requested only once.
			BoxState = 4;
		}
	}

	public void setHit()
	{
		// Only an idle box reacts, so further hits while it is opening or blinking are ignored.
		if(BoxState == 0)
		{
			IsBoxOpen = true;

			BoxState = 1;
			AnimationObject.animation.Stop();
			AnimationObject.animation.Play("Attack_01");

			GameObject ex = Resources.Load("Re_Effect/explosion/e_treasure_box_ex") as GameObject;
			Instantiate(ex, transform.position + UnityEngine.Vector3.up * (float)0.4, ex.transform.rotation);

			SoundPlay.instance.Play(2011, SOUND_TYPE.EFFECT_TYPE, 0.0f);

			BattleManager batlMng = GameObject.Find("BattleManager").GetComponent<BattleManager>();
			if(batlMng != null)
			{
				if(BoxData.rt == 3)	//코인보상
				{
					batlMng.SetMakeCoin(this.gameObject, 1.5f, BoxData.rv1, GOLD_DROP_TYPE.BOX_TYPE);
				}
				else
				{
					// Any rt other than 3 is passed on as the equipment drop type.
					batlMng.SetMakeEquipment(this.gameObject, BoxData.rt, BoxData.rv1, 0f);
				}
			}

			GainBoxInfo gbi = new GainBoxInfo();
			gbi.StageNo = BoxData.stgno;
			gbi.PositionIndex = BoxData.posidx;
			ManagerCS.instance.GainBox_List.Add(gbi);
		}
	}

	public bool InitTreasureBox(TreasureBoxParameter _temInfo)
	{
		BoxData = _temInfo;
		transform.tag = "TREASUREBOX";

		AnimationObject = transform.FindChild(transform.name).gameObject;
		AnimationObject.animation.Play("Idle");

		BoxPosition = transform.position;
		
		Debug.Log("박스 타입 :" + BoxData.rt + " value1:" + BoxData.rv1 + " : value2:" + BoxData.rv2);
		
		return true;
	}
}
