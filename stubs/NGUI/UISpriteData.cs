// Stand-in for NGUI's UISpriteData: one sprite of an atlas.
public class UISpriteData
{
	public string name;
}
