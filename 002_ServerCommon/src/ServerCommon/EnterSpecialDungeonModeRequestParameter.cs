/*
 * Request to enter special dungeon mode, carrying only inherited base-class members.
 */
using ServerCommon.SpecialDungeon;

namespace ServerCommon
{
    public class EnterSpecialDungeonModeRequestParameter : ClientProtocolGenenal
    {
    }
}
