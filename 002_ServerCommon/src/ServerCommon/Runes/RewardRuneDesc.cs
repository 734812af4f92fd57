namespace ServerCommon.Runes
{
    /// <summary>
    /// Describes a rune granted as a reward and how it was obtained.
    /// </summary>
    public class RewardRuneDesc
    {
        public int runeidx;//룬 인덱스.
        public int chooseHeroidx;//파티 획득시 지정한 영웅 인덱스.
        public int category;//0:신규획득.1:합성.2:재귀속.3:진화.
    }
}
