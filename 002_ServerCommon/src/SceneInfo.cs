using UnityEngine;
using System.Collections.Generic;
using ServerCommon;

/*
	씬관련 정보 
*/

[System.Serializable]
public class SceneInfo 
{
	public string					SceneName;
	/// <summary>
	/// Chooses which door is the exit: 0 uses door 2 and any other value uses door 1, as
	/// PortalManager reads it.
	/// </summary>
	public int						StartPositionType;		// 0: ~ Door01 ,  1 : Door02 ~ 
	public CameraNode				manualCamera;
	public CameraNode				autoCamera;

	// 몬스터 스폰 정보
    public List<MonsterSpawnInfo>			MobSpawnInfo_List;		// 스폰정보

	// 보물 스폰
	public List<TreasureBoxParameter>		TreasureBoxInfo_List;	// 숨겨진 보물상자

	// 타워러시
	public TowerRushBossData		TowerRushData;			// 타워러시 

    //돌발 보스 관련 변수
	public List<DungeonBossTransInfo> MobTrans_List;
}
