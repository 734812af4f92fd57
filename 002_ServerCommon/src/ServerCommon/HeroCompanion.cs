/*
 * Holds one hero's state: progress counters, three equipment slots, rune slots, skills, costume
 * ids and a growth JSON string. The nested Packet mirrors most of these fields under short names.
 * Its constructor flattens a HeroCompanion, with equipment and runes converted to their own Packet
 * types, and Get rebuilds a new HeroCompanion from it. CopyFrom copies another hero into this one,
 * building new equipment and rune objects. GetHeroGrowth parses the growth string on demand.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using ServerCommon.Runes;

namespace ServerCommon
{
    public class HeroCompanion
    {
        /// <summary>
        /// Carries neither the c_ fields nor sprt1/sprt2, so they come back as 0 after a round trip
        /// through Get.
        /// </summary>
        public class Packet
        {
            public long m; // manidx
            public int i; // idx
            public int e; // exp
            public int lv; // level
            public int ee; // entExp
            public int es; // entStep
            public int ss; // specialstep
            /// <summary>
            /// Holds specialrate, as the constructor and Get show.
            /// </summary>
            public int sbr;
            public EquipItemContext.Packet wp; // wpn
            public EquipItemContext.Packet am; // amr
            public EquipItemContext.Packet ar; // asr1
            public List<RuneSlotDesc.Packet> rl = new List<RuneSlotDesc.Packet>(); // runeslots
            public int p1; // PassiveSkillID
            public int p2; // PassiveSkillID2
            public long cm; // cosmanidx
            public int ci; // costidx
            public int ml; // maxlv

            /// <summary>
            /// The growth JSON, passed on as text and not parsed here.
            /// </summary>
            public string g;

            public Packet()
            {
            }

            public Packet(HeroCompanion src)
            {
                this.m = src.manidx;
                this.i = src.idx;
                this.e = src.exp;
                this.lv = src.lv;
                this.ee = src.entExp;
                this.es = src.entStep;
                this.ss = src.specialStep;
                this.sbr = src.specialrate;

                // Rune order is kept, so Get restores the slots in the same sequence.
                foreach (RuneSlotDesc rune in src.runeslots)
                {
                    RuneSlotDesc.Packet packetRune = new RuneSlotDesc.Packet(rune);
                    this.rl.Add(packetRune);
                }
                this.p1 = src.PassiveSkillID;
                this.p2 = src.PassiveSkillID2;
                this.cm = src.cosmanidx;
                this.ci = src.costidx;
                this.ml = src.maxlv;

                this.g = src.growth;

                // An empty slot stays null here so that Get rebuilds it as null too.
                if (null == src.wpn)
                    this.wp = null;
                else
                    this.wp = new EquipItemContext.Packet(src.wpn);

                if (null == src.amr)
                    this.am = null;
                else
                    this.am = new EquipItemContext.Packet(src.amr);

                if (null == src.asr1)
                    this.ar = null;
                else
                    this.ar = new EquipItemContext.Packet(src.asr1);

                if (this.g != null)
                {
                    this.g = src.growth.ToString();
                }
            }

            /// <summary>
            /// Each call returns a new HeroCompanion with new equipment and rune objects, built
            /// through the nested Packets' Get methods.
            /// </summary>
            public HeroCompanion Get()
            {
                HeroCompanion newCompanion = new HeroCompanion();
                newCompanion.manidx = this.m;
                newCompanion.idx = this.i;
                newCompanion.exp = this.e;
                newCompanion.lv = this.lv;
                newCompanion.entExp = this.ee;
                newCompanion.entStep = this.es;
                newCompanion.specialStep = this.ss;
                newCompanion.specialrate = this.sbr;

                foreach (RuneSlotDesc.Packet packetRune in this.rl)
                {
                    newCompanion.runeslots.Add(packetRune.Get());
                }
                newCompanion.PassiveSkillID = this.p1;
                newCompanion.PassiveSkillID2 = this.p2;
                newCompanion.cosmanidx = this.cm;
                newCompanion.costidx = this.ci;
                newCompanion.maxlv = this.ml;

                // A null g leaves growth null rather than empty.
                if (this.g != null)
                {
                    newCompanion.growth = this.g;
                }

                if (null == this.wp)
                    newCompanion.wpn = null;
                else
                    newCompanion.wpn = wp.Get();

                if (null == this.am)
                    newCompanion.amr = null;
                else
                    newCompanion.amr = am.Get();

                if (null == this.ar)
                    newCompanion.asr1 = null;
                else
                    newCompanion.asr1 = ar.Get();

                return newCompanion;
            }
        }

        /// <summary>
        /// None of the c_ fields is copied by Packet, Get or CopyFrom.
        /// </summary>
        public int c_state;
        public int c_grade; // 0은 특급이 아님. 
        public int c_lock;
        public int c_max;
        public int c_month;
        public int c_used;

        public long manidx;
        public int idx;
        public int exp; // 경험치
        public int lv; // 등급
        public int entExp; // 영혼의 경험치.
        public int entStep; // 영혼의 단계.

        public int specialStep; // 특수 진화단계

        public int specialrate; // 스페셜 진화 확률

        /// <summary>
        /// A null slot means nothing equipped; wpnidx, amridx and asr1idx report 0 for it.
        /// </summary>
        public EquipItemContext wpn = null;
        public EquipItemContext amr = null;
        public EquipItemContext asr1 = null;

        /// <summary>
        /// Starts empty and is never null unless replaced; rune order is kept by every copy path.
        /// </summary>
        public List<RuneSlotDesc> runeslots = new List<RuneSlotDesc>();

        public int sprt1;
        public int sprt2;
        public int PassiveSkillID;
        public int PassiveSkillID2;
        public long cosmanidx;
        public int costidx;
        public int maxlv;

        public string growth;

        /// <summary>
        /// Returns the stored maxlv as is, with no computation.
        /// </summary>
        public int GetMaxLevel()
        {
            return maxlv;
        }

        /// <summary>
        /// Copies every field except the c_ fields. Runes are appended to whatever runeslots
        /// already holds, so existing entries remain next to the copied ones.
        /// </summary>
        public void CopyFrom(HeroCompanion right)
        {
            this.manidx = right.manidx;
            this.idx = right.idx;
            this.exp = right.exp;
            this.lv = right.lv;
            this.entExp = right.entExp;
            this.entStep = right.entStep;
            this.sprt1 = right.sprt1;
            this.sprt2 = right.sprt2;

            // Each rune is copied into a new RuneSlotDesc, so the two heroes never share a rune
            // object.
            foreach (RuneSlotDesc rune in right.runeslots)
            {
                RuneSlotDesc newRune = new RuneSlotDesc();
                newRune.CopyFrom(rune);
                this.runeslots.Add(newRune);
            }
            this.PassiveSkillID = right.PassiveSkillID;
            this.PassiveSkillID2 = right.PassiveSkillID2;
            this.cosmanidx = right.cosmanidx;
            this.costidx = right.costidx;
            this.maxlv = right.maxlv;

            this.growth = right.growth;

            this.specialStep = right.specialStep;

            this.specialrate = right.specialrate;

            // A filled slot gets a new EquipItemContext filled by CopyFrom, so this and right
            // never share the same slot object.
            if (null == right.wpn)
                this.wpn = null;
            else
            {
                this.wpn = new EquipItemContext();
                this.wpn.CopyFrom(right.wpn);
            }
            if (null == right.amr)
                this.amr = null;
            else
            {
                this.amr = new EquipItemContext();
                this.amr.CopyFrom(right.amr);
            }
            if (null == right.asr1)
                this.asr1 = null;
            else
            {
                this.asr1 = new EquipItemContext();
                this.asr1.CopyFrom(right.asr1);
            }
        }

        public int wpnidx()
        {
            if (null == this.wpn) return 0;
            return this.wpn.idx;
        }

        public int amridx()
        {
            if (null == this.amr) return 0;
            return this.amr.idx;
        }

        public int asr1idx()
        {
            if (null == this.asr1) return 0;
            return this.asr1.idx;
        }

        /// <summary>
        /// Returns null when growth is null, empty or whitespace, and also when parsing throws,
        /// because the exception is swallowed. Every call parses again and returns a new object, so
        /// changes to the result are not written back to growth.
        /// </summary>
        public HeroGrowth GetHeroGrowth()
        {
            HeroGrowth growth = null;

            try
            {
                if (this.growth != null && string.IsNullOrEmpty(this.growth.Trim()) == false)
                {
                    growth = JsonConvert.DeserializeObject<HeroGrowth>(this.growth);
                }
            }
            catch (Exception)
            {

            }

            return growth;
        }
    }

}
