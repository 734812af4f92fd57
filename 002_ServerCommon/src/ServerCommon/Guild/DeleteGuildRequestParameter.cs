
/*
 * Request type that adds no fields to ClientProtocolGenenal.
 */
namespace ServerCommon.Guild
{
    public class DeleteGuildRequestParameter : ClientProtocolGenenal
    {
    }
}
