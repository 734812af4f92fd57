/*
 * Request type that adds no fields to ClientProtocolGenenal.
 */
namespace ServerCommon.GiftBox
{
    public class GiftBox_ChoiceRequestParameter : ClientProtocolGenenal
    {
    }
}
