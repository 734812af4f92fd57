/*
 * Holds one pet companion and five hero companion slots.
 */
using ServerCommon.Pets;
using ServerCommon;

public class DimensionDungeonReadySaveData {
    public PetCompanion petSlot;
    /// <summary>
    /// All five entries start null until something assigns them.
    /// </summary>
    public HeroCompanion[] teamSlot = new HeroCompanion[5];
}
