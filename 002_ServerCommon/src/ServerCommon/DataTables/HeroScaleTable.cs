/*
 * Holds per-index scale rows for heroes and pets. Values are stored as integers in hundredths and
 * read through float properties that divide by 100; pet rows have no hms.
 */
using System.Collections.Generic;

namespace ServerCommon.DataTables
{
    public class HeroScaleTable
    {
        public class Heroscale
        {
            public int uidx;
            public int igs,cs,ps,ss,ds,hms;
            /// <summary>
            /// Converts hundredths to a factor: igs 150 gives 1.5f and 0 gives 0. Float rounding
            /// makes results such as 0.1 approximate.
            /// </summary>
            public float Igs { get { return igs * 0.01f; } }
            public float Cs { get { return cs * 0.01f; } }
            public float Ps { get { return ps * 0.01f; } }
            public float Ss { get { return ss * 0.01f; } }
            public float Ds { get { return ds * 0.01f; } }
            public float Hms { get { return hms * 0.01f; } }

        }

        public class Petscale
        {

            public int uidx;
            public int igs, cs, ps, ss, ds;
            public float Igs { get { return igs * 0.01f; } } 
            public float Cs { get { return cs * 0.01f; } }
            public float Ps { get { return ps * 0.01f; } }
            public float Ss { get { return ss * 0.01f; } }
            public float Ds { get { return ds * 0.01f; } }

        }
        public List<Heroscale> heroScale = new List<Heroscale>();
        public List<Petscale> petScale = new List<Petscale>();
    }
}
