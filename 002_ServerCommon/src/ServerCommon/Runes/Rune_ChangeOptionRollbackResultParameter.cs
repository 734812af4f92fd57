/*
 * Rollback result holding crunemanidx and a changeRune built up front.
 */
using ServerCommon;

namespace ServerCommon.Runes
{
    public class Rune_ChangeOptionRollbackResultParameter
    {
        public long				crunemanidx		= 0;
        public RuneArticle		changeRune		= new RuneArticle();
    }
}
