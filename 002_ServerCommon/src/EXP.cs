/// <summary>
/// The experience potion items (small, medium, big, as EXPPotionUI's buttons): item ids counted up from
/// EXPPotionUI's iEXPPtStartIdx (5000200), one per potion kind (iPotionCount 3).
/// </summary>
public enum EXP
{
	EXP_S = 5000201,
	EXP_M = 5000202,
	EXP_B = 5000203,
}
