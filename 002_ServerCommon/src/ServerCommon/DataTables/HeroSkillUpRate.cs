/*
 * Two plain row types: hero skill-up rates, and enchant multipliers.
 */
namespace ServerCommon.DataTables
{
	public class HeroSkillUpRate
	{
		public int grade = 0;
		public int herocnt = 0;
		public int rate = 0;
	}

	public class HeroEnchatMul
	{
		public int selidx;
		public int arate;
		public int multiple;
	}
}
