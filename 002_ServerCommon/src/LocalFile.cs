/// <summary>
/// String name constants; a single one is defined, Shop, whose value matches its name.
/// </summary>
public static class LocalFile
{
	public const string Shop = "Shop";
}
