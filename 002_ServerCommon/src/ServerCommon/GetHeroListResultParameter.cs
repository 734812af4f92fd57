/*
 * Result holding the hero capacity, a hero list and a team list; both lists start empty rather
 * than null.
 */
using System.Collections.Generic;

namespace ServerCommon
{
	public class GetHeroListResultParameter
	{
		public int heroMaxCapacity = 0;
		public List<HeroCompanion> heroes = new List<HeroCompanion>();

		//팀정보
		public List<TeamSquadParameter> teams = new List<TeamSquadParameter>();
	}
}
