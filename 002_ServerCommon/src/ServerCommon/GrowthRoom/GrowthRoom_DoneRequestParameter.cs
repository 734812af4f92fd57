/*
 * Request that names a slot by slotno, which defaults to 0.
 */
namespace ServerCommon.GrowthRoom
{
    public class GrowthRoom_DoneRequestParameter : ClientProtocolGenenal
    {
        public int slotno = 0;
    }
}
