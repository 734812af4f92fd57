/*
 * Rollback request naming one rune by long manidx, defaulting to 0.
 */
namespace ServerCommon.Runes
{
    public class Rune_ChangeOptionRollbackRequestParameter : ClientProtocolGenenal
    {
	    public long		rune_manidx = 0;
    }
}
