/*
 * Holds the entries of collected heroes, equipment and runes, each keyed by idx; heroes also carry
 * a max level and a byte flag.
 */
namespace ServerCommon
{
    public class CollectedHeroDesc
    {
        public int idx;										// 캐릭터 번호
        public byte maxlv;                                  // 최대 레벨
        public byte newflag;
    }

    public class CollectedEquipDesc
    {
        public int idx;										// 번호
    }

    public class CollectedRuneDesc
    {
        public int idx;										// 번호
    }
}
