using System.Collections.Generic;
using System.Linq;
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

        // A pet's awakened passives for battle (ManagerCS.GetPetAwakenInGameDataList): the skill row's option
        // number becomes its AWAKENING_PET_SKILL_TYPE, which the battle finds again by the BUFF_TYPE it lands;
        // no id (0), an unknown id and a row without its explanation give no passive.
        [Fact]
        public void PetPassiveOptionNumberBecomesTheSkillTheBattleFindsByBuffType()
        {
            UnityEngine.FrameLoop.Reset();
            try
            {
                TableBundle.Feed();
                List<AwakenPetSkillData> list = ManagerCS.instance.GetPetAwakenInGameDataList(501, 502);

                Assert.Equal(new[] { AWAKENING_PET_SKILL_TYPE.DrunkenMove, AWAKENING_PET_SKILL_TYPE.FrozenPrison }, list.Select(row => row.PassiveType));
                AwakenPetSkillData found = null;
                Assert.True(AwakenPetSkillData.FindAwakenPetSkillData(BUFF_TYPE.STUN_TYPE, list, ref found));
                Assert.Equal(30f, found.SkillChance);
                Assert.True(AwakenPetSkillData.CheckAwakenPetSkillData(BUFF_TYPE.FREEZE_DAMAGE_TYPE, list));
                Assert.False(AwakenPetSkillData.CheckAwakenPetSkillData(BUFF_TYPE.BURN_DAMAGE_TYPE, list));

                Assert.Empty(ManagerCS.instance.GetPetAwakenInGameDataList(0, 999));
                Assert.Empty(ManagerCS.instance.GetPetAwakenInGameDataList(503, 0));
            }
            finally
            {
                UnityEngine.FrameLoop.Reset();
            }
        }
    }
}
