/*
 * Holds two lists of GuildAdmirationList rows, free and pay. Each row gives an index, a use type,
 * a reward type and three values, and no lookups are defined here.
 */
using System.Collections.Generic;

namespace ServerCommon.DataTables
{
    public class GuildAdmirationTable
    {
        public List<GuildAdmirationList> free = new List<GuildAdmirationList>();

        public List<GuildAdmirationList> pay = new List<GuildAdmirationList>();

    }

    public class GuildAdmirationList
    {
        public int idx;

        public int UseType;

        public RewardType RewardType;

        public int v1;

        public int v2;

        public int v3;
    }
}
