public class ItemCellData
{
    public int Index;
    public int uiState;
    public ServerCommon.HeroCompanion heroCompanionData;
    public ServerCommon.Pets.PetCompanion petCompanionData;
}
