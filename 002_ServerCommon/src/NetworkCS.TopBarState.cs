public partial class NetworkCS
{
    // The top bar's sub type before the current screen.
    public static TopUI.TopSubType _TopPresubtype;
}
