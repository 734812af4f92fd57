using UnityEngine;

public class HeroMaterialInfoSetting
{
	/// <summary>
	/// 0 is material, 1 is unusable, 2 is level merge material.
	/// </summary>
	public int kind; // 0 : 재료, 1 : 사용 불가, 2 : 레벨 합재료
	public int idx;
	public string starSpriteString;
}
