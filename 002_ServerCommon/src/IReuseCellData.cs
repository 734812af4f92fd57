/// <summary>
/// The data of one cell of a UIReuseGrid: its place in the list and the hero or pet it shows
/// (uiState picks the layout; 1 is the skewed dungeon hero).
/// </summary>
public interface IReuseCellData
{
	int Index { get; set; }
	int uiState { get; set; }
	ServerCommon.HeroCompanion heroCompanionData { get; set; }
	ServerCommon.Pets.PetCompanion petCompanionData { get; set; }
}
