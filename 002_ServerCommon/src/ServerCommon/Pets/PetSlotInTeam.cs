/*
 * Pet slot numbers in a team: Slot_1 is 1 and MaxOver is 2, one past it.
 */
namespace ServerCommon.Pets
{
	public enum PetSlotInTeam
	{
		Slot_1 = 1,
		MaxOver = 2,
	}
}
