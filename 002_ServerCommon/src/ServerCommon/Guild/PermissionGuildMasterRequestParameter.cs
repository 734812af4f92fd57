
/*
 * Request that names the target member by its long target_accidx.
 */
namespace ServerCommon.Guild
{
    public class PermissionGuildMasterRequestParameter : ClientProtocolGenenal
    {
        public long target_accidx;
    }
}
