/*
 * It has no members of its own beyond those inherited from DRATADEXHive_TransCheckResultParameter.
 */
namespace ServerCommon
{
    public class C2SHive_TransCheckResultParameter : DRATADEXHive_TransCheckResultParameter
    {
    }
}
