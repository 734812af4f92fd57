/*
 * Holds one active buff entry: a sequence id, a numeric type code, a duration, ability descriptors
 * and spawned effect objects.
 */
using ServerCommon;
using ServerCommon.RoomContents.BossRaid;
using ServerCommon.RoomContents.BossRaid.DataClass;
using System.Collections.Generic;

public class GetBuffData
{
	public int seqid;

	public int sType;

	public float duration;

	public List<PlayerAbilityDesc> ablist = new List<PlayerAbilityDesc>();

	public BuffEffectData effObj = new BuffEffectData();
}
