/*
 * An empty subclass of DRATADEXHive_TransAcceptRequestParameter that gives it another name.
 */
namespace ServerCommon
{
    public class C2SHive_TransAcceptRequestParameter : DRATADEXHive_TransAcceptRequestParameter
    {
    }
}
