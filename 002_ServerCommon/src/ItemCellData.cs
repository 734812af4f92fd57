/// <summary>
/// Data for one reusable list cell: its index, a UI state value, and a hero companion and a pet
/// companion.
/// </summary>
public class ItemCellData : IReuseCellData
{
    public int Index { get; set; }
    public int uiState { get; set; }
    public ServerCommon.HeroCompanion heroCompanionData { get; set; }
    public ServerCommon.Pets.PetCompanion petCompanionData { get; set; }
}
