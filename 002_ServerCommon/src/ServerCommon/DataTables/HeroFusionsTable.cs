/*
 * Plain row types for hero fusion data (rules, results, evolution steps and super-enchant
 * entries), gathered into lists by HeroFusionsTable, which has no lookup logic of its own.
 */
using System.Collections.Generic;

namespace ServerCommon.DataTables
{
    public class Rules
    {
        public int idx;
        public int rulegrade;
        public int selresultsidx;
        public string explain;
    }

    /// <summary>
    /// Shares the selresultsidx column with Rules, and that column is the only field besides idx
    /// the two row types have in common.
    /// </summary>
    public class Results
    {
        public int idx;
        public int selresultsidx;
        public int heroidx;
        public string heroname;
        public int herograde;
        public int hitrate;
        public string explain;
    }

    public class Evolution
    {
        public int heroidx;
        public int nextheroidx;
        public int evolutionprice_type;
        public int evolutionprice_v1;
    }

    public class SuperEnchantNode
    {
        public int grade;
        public int heroidx;
    }

    public class HeroFusionsTable
    {
        /// <summary>
        /// All four lists start empty and non-null; since they are public fields, any code can add
        /// rows or replace the lists.
        /// </summary>
        public List<Rules> rules = new List<Rules>();
        public List<Results> results = new List<Results>();
        public List<Evolution> Evolution = new List<Evolution>();
        public List<SuperEnchantNode> SuperEnchant = new List<SuperEnchantNode>();
    }
}
