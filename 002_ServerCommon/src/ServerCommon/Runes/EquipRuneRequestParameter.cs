/*
 * Request naming a rune, hero and equip slot by long indices.
 */
namespace ServerCommon.Runes
{
    public class EquipRuneRequestParameter : ClientProtocolGenenal
    {
        public long runemanidx = 0;
        public long heromanidx = 0;
        public long equipslotmanidx = 0;
    }
}
