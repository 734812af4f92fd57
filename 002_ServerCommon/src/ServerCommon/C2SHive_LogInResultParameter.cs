/*
 * It adds no members and carries exactly what DRATADEXHive_LogInResultParameter declares.
 */
namespace ServerCommon
{
    public class C2SHive_LogInResultParameter : DRATADEXHive_LogInResultParameter
    {
    }
}
