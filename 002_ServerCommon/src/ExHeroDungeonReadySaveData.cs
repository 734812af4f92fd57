/*
 * Holds one pet companion slot and a five-slot hero team.
 */
using System.Xml.Serialization;
using ServerCommon.Pets;
using ServerCommon;

public class ExHeroDungeonReadySaveData
{
	public PetCompanion		petSlot;
	/// <summary>
	/// All five entries start null until assigned.
	/// </summary>
	public HeroCompanion[]	teamSlot = new HeroCompanion[5];
}
