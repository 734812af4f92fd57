/*
 * Result with a trycnt counter and the first hero list; each Node wraps one hero idx.
 */
using System.Collections.Generic;

namespace ServerCommon
{
    public class GetFirstHeroListResultParameter
    {
        public int trycnt;
        public List<Node> heroidxlist = new List<Node>();
        public class Node
        {
            public int idx;// hero idx
            public Node() { }
            public Node(int id) { idx = id; }
        }
    }
}
