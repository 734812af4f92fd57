/*
 * Twist dungeon mode entry request holding only inherited base members.
 */
namespace ServerCommon.SpecialDungeon
{
    public class TwistDungeon_EnterModeRequestParameter : ClientProtocolGenenal
    {
    }
}
