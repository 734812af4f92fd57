/*
 * It declares nothing itself, so its fields are those of DRATADEXHive_TransCheckRequestParameter.
 */
namespace ServerCommon
{
    public class C2SHive_TransCheckRequestParameter : DRATADEXHive_TransCheckRequestParameter
    {
    }
}
