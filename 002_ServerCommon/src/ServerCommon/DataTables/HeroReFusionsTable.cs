/*
 * Holds a list of refusion spend rows, each an idx with fT and fV integers, and an enum with three
 * named values.
 */
using System.Collections.Generic;

namespace ServerCommon.DataTables
{
    public class HeroReFusionsTable
    {
        /// <summary>
        /// Values are explicit and not contiguous, so casting an unlisted int gives an unnamed
        /// value rather than an error.
        /// </summary>
        public enum reFusionType
        {
            GOLD =3,
            DIA = 5,
            RUBY = 22,
        }
        public class reFusionDesc
        {
            public int                      idx ;      
            public int                      fT ;      
            public int                      fV ;    
        }
        public List<reFusionDesc>       reFusionSpendRules = new List<reFusionDesc>();
    }
}
