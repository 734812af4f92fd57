/*
 * Holds a fusion event's active flag, date window and details, with hero and pet lists keyed by
 * grade. GetHeroes and GetPets return null for a grade that has no entry, so callers must check
 * before iterating.
 */
using System;
using System.Collections.Generic;

namespace ServerCommon {
    public class FusionEvent_GetInfoResultParameter {
        public bool bActive;
        public System.DateTime startDate;
        public System.DateTime endDate;
        public FusionEventDesc evtInfo = new FusionEventDesc();

        public Dictionary<int, List<Numeric32>> heroes = new Dictionary<int, List<Numeric32>>();
        public Dictionary<int, List<Numeric32>> pets = new Dictionary<int, List<Numeric32>>();

        /// <summary>
        /// The ContainsKey check avoids the KeyNotFoundException the indexer would throw for a
        /// missing grade.
        /// </summary>
        public List<Numeric32> GetHeroes(int grade) {
            if (!heroes.ContainsKey(grade)) {
                return null;
            }
            return heroes[grade];
        }
        public List<Numeric32> GetPets(int grade) {
            if (!pets.ContainsKey(grade)) {
                return null;
            }
            return pets[grade];
        }


    }
}
