/*
 * Request with no fields beyond those inherited from ClientProtocolGenenal.
 */
namespace ServerCommon.Runes
{
    public class ExpandRuneCabinetRequestParameter : ClientProtocolGenenal
    {
    }
}
