/*
 * Rune data types, each with a nested Packet class that holds values from it under short field
 * names. A Packet's constructor copies fields from a full object, and its Get method builds a new
 * object from the Packet's fields. RuneArticle.Packet applies this to the prime info and to each
 * option in order, so a whole article converts in one call. Each Packet also has a parameterless
 * constructor that leaves its fields at their defaults.
 */
using System.Collections.Generic;
using System.Linq;

namespace ServerCommon.Runes {
    public class RuneSlotDesc {
        public long manidx;
        public long heromanidx;
        public int slotno;
        public long equip_rune_manidx;
        public int category;

        /// <summary>
        /// Copies all five fields from right into this object; right must not be null, because each
        /// field is read from it.
        /// </summary>
        public void CopyFrom(RuneSlotDesc right) {
            this.manidx = right.manidx;
            this.heromanidx = right.heromanidx;
            this.slotno = right.slotno;
            this.equip_rune_manidx = right.equip_rune_manidx;
            this.category = right.category;
        }
        public class Packet {
            public long m;
            public long hm;
            public int s;
            public long em;
            public int c;

            public Packet() { }
            /// <summary>
            /// Copies the five slot fields. Get reverses the copy into a new RuneSlotDesc, so a
            /// slot round-trips with all five values intact.
            /// </summary>
            public Packet(RuneSlotDesc src) {
                this.m = src.manidx;
                this.hm = src.heromanidx;
                this.s = src.slotno;
                this.em = src.equip_rune_manidx;
                this.c = src.category;
            }
            public RuneSlotDesc Get() {
                RuneSlotDesc ret = new RuneSlotDesc {
                    manidx = this.m,
                    heromanidx = this.hm,
                    slotno = this.s,
                    equip_rune_manidx = this.em,
                    category = this.c,
                };
                return ret;
            }
        }
    }

    public class RuneArticle {
        public RunePrimeDesc primeInfo = new RunePrimeDesc();
        public List<RuneOptionDesc> optionList = new List<RuneOptionDesc>();

        /// <summary>
        /// Reads through to primeInfo, so the value reflects whichever prime descriptor is
        /// currently assigned.
        /// </summary>
        public long MANIDX { get { return primeInfo.manidx; } }
        /// <summary>
        /// Returns the matching options in their original order, or an empty list if none match.
        /// For example, options in groups 1, 2, 1 with groupno 1 give the first and third options.
        /// </summary>
        public List<RuneOptionDesc> GetOptionListByGroup(int groupno) {
            return this.optionList.FindAll((row) => { return row.optgroupno == groupno; }).ToList();
        }

        public class Packet {
            public RunePrimeDesc.Packet pi;
            public List<RuneOptionDesc.Packet> ol = new List<RuneOptionDesc.Packet>();

            public Packet() { }
            /// <summary>
            /// Converts the prime info and then each option in list order; src.primeInfo must not
            /// be null, since the RunePrimeDesc.Packet constructor reads its fields.
            /// </summary>
            public Packet(RuneArticle src) {
                this.pi = new RunePrimeDesc.Packet(src.primeInfo);
                foreach (RuneOptionDesc row in src.optionList)
                    this.ol.Add(new RuneOptionDesc.Packet(row));
            }
            /// <summary>
            /// pi must be set before this is called: a Packet built with the parameterless
            /// constructor has pi null and ol empty, and pi.Get() would throw.
            /// </summary>
            public RuneArticle Get() {
                RuneArticle ret = new RuneArticle();
                ret.primeInfo = this.pi.Get();
                foreach (RuneOptionDesc.Packet row in this.ol)
                    ret.optionList.Add(row.Get());
                return ret;
            }
        }
    }

    public class RunePrimeDesc {
        public long manidx;
        public long accidx;
        public long equip_runeslot_manidx;
        public int runeidx;
        public int runelv;
        public int runeexp;
        public int category;
        public short tlock;

        public class Packet {
            public long m;
            public long a;
            public long em;
            public int ri;
            public int c;
            public short t;

            public Packet() { }
            public Packet(RunePrimeDesc src) {
                this.m = src.manidx;
                this.a = src.accidx;
                this.em = src.equip_runeslot_manidx;
                this.ri = src.runeidx;
                this.c = src.category;
                this.t = src.tlock;
            }
            public RunePrimeDesc Get() {
                RunePrimeDesc ret = new RunePrimeDesc {
                    manidx = this.m,
                    accidx = this.a,
                    equip_runeslot_manidx = this.em,
                    runeidx = this.ri,
                    category = this.c,
                    tlock = this.t,
                };
                return ret;
            }
        }
    }
    /// <summary>
    /// Each option points back to its rune through runeprime_manidx; optgroupno is the field that
    /// GetOptionListByGroup filters on.
    /// </summary>
    public class RuneOptionDesc {
        public long manidx;
        public long runeprime_manidx;
        public int optgroupno;
        public int optidx;
        public int optv1;
        public int optv2;

        public class Packet {
            public long m;
            public long rm;
            public int on;
            public int oi;
            public int o1;
            public int o2;

            public Packet() { }
            /// <summary>
            /// Copies all six option fields. Get reverses the copy into a new RuneOptionDesc, so an
            /// option round-trips unchanged.
            /// </summary>
            public Packet(RuneOptionDesc src) {
                this.m = src.manidx;
                this.rm = src.runeprime_manidx;
                this.on = src.optgroupno;
                this.oi = src.optidx;
                this.o1 = src.optv1;
                this.o2 = src.optv2;
            }
            public RuneOptionDesc Get() {
                RuneOptionDesc ret = new RuneOptionDesc {
                    manidx = this.m,
                    runeprime_manidx = this.rm,
                    optgroupno = this.on,
                    optidx = this.oi,
                    optv1 = this.o1,
                    optv2 = this.o2,
                };
                return ret;
            }
        }
    }
}
