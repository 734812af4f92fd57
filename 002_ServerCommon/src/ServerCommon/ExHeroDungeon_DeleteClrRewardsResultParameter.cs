/*
 * Fieldless result type for the ExHero Clr-reward delete.
 */
namespace ServerCommon
{
    public class ExHeroDungeon_DeleteClrRewardsResultParameter
    {
    }
}
