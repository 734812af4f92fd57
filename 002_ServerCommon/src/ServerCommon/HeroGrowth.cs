/*
 * HeroGrowth wraps a list of HeroGrowthContext entries, each an index and level pair; the list
 * starts empty.
 */
using System.Collections.Generic;

namespace ServerCommon
{
    public class HeroGrowthContext
    {
        //형태소 인덱스
        public int idx = 0;

        public int lv = 0;
    }

    public class HeroGrowth
    {
        public List<HeroGrowthContext> list = new List<HeroGrowthContext>();
    }
}
