using ServerCommon.DataTables;
using Xunit;

namespace Game.Tests
{
    public class EnumRuleTests
    {
        [Fact]
        public void ThirdSkillRowNumberBecomesItsAwakeningPassive()
        {
            // A third-skill row: passive 14 (critical damage by steps) with no second option.
            var row = new SkillThirdDesc { uidx = 14, OptionIdx2 = 0, SkillPower = 125 };
            var passive = new PassiveData();
            passive.SetSkillThirdDesc(row);

            Assert.Equal(AWAKENING_SKILL_TYPE.A14_TYPE, passive.PassiveType);
            Assert.Equal(AWAKENING_STAT_OPTION.NONE, passive.OptionIdx2);
            Assert.Equal(12.5f, passive.SkillPower);

            row.uidx = 3;
            passive.SetSkillThirdDesc(row);
            Assert.Equal(AWAKENING_SKILL_TYPE.A3_TYPE, passive.PassiveType);
        }
    }
}
