/*
 * ExHero Clr-reward delete request holding only inherited base members.
 */
namespace ServerCommon
{
    public class ExHeroDungeon_DeleteClrRewardsRequestParameter : ClientProtocolGenenal
    {
    }
}
