using UnityEngine;

public class HeroMixLeftBoard_SaveInfo
{
	public HeroMixInfo saveHeroInfo;                            // 영웅 정보 저장하기.
	public ServerCommon.DataTables.HeroBases saveHeroBases;    //영웅 기본 정보 임시 저장하기.
	public int idx;                                     //임시 저장된 영웅 정보의 인덱스 값
}
