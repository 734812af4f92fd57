/*
 * A subclass that adds no members to DRATADEXHive_LogInRequestParameter; only its name differs.
 */
namespace ServerCommon
{
    public class C2SHive_LogInRequestParameter : DRATADEXHive_LogInRequestParameter
    {
    }
}
