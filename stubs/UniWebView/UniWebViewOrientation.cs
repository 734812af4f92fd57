// Stand-in for UniWebView's screen orientation (moved here from the program's MoGlobalConstants.cs, as UniWebView's inset callback names it).
public enum UniWebViewOrientation
{
	Portrait,
	LandScape,
}
