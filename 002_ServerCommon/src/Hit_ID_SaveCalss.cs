/*
 * Pairs a hero index with an attack kind, which defaults to NONE.
 */
using UnityEngine;

public class Hit_ID_SaveCalss {
	
	public int HeroIdx;
	public ATTACK_KIND AttackKind = ATTACK_KIND.NONE;
}
