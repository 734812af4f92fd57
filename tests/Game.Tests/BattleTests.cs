using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class BattleTests
    {
        static void RunSeconds(SkillThird6 skill, float seconds)
        {
            float end = Time.time + seconds;
            while (Time.time < end)
            {
                FrameLoop.RunFrames(1);
                skill.Update();
            }
        }

        // The A6 awakening passive (surprise): a hero left unhit for StandardTime seconds gains
        // SkillPower of speed, then SkillPower more each second up to RateMax; a hit drops it to 0
        // and the count starts again.
        [Fact]
        public void A6PassiveBuildsSpeedWhileUnhitAndAHitResetsIt()
        {
            FrameLoop.Reset();
            try
            {
                PlayersData hero = new PlayersData();
                PassiveData a6 = new PassiveData();
                a6.PassiveType = AWAKENING_SKILL_TYPE.A6_TYPE;
                a6.SkillPower = 2;
                a6.StandardTime = 5;
                a6.RateMax = 6;
                hero.PassiveSkillList = new List<PassiveData> { a6 };

                SkillThird6 skill = new SkillThird6();
                skill.SetSkillType(AWAKENING_SKILL_TYPE.A6_TYPE);
                skill.InitTargetData(hero, new GameObject("hero"));
                skill.Init();

                RunSeconds(skill, 4.5f);
                Assert.Equal(0f, skill.GetSkillThird6Speed());
                Assert.False(skill.IsShowEffect());

                RunSeconds(skill, 0.7f);
                Assert.Equal(2f, skill.GetSkillThird6Speed());
                Assert.True(skill.IsShowEffect());

                RunSeconds(skill, 1.1f);
                Assert.Equal(4f, skill.GetSkillThird6Speed());

                RunSeconds(skill, 5f);
                Assert.Equal(6f, skill.GetSkillThird6Speed());

                skill.Hited();
                Assert.Equal(0f, skill.GetSkillThird6Speed());
                Assert.False(skill.IsShowEffect());

                RunSeconds(skill, 4.5f);
                Assert.Equal(0f, skill.GetSkillThird6Speed());
            }
            finally
            {
                FrameLoop.Reset();
            }
        }

        // A timed battle effect (a buff's or passive's lasting effect) is put away after the time
        // it is given: still shown before, inactive after.
        [Fact]
        public void TimedEffectIsPutAwayAfterItsTime()
        {
            FrameLoop.Reset();
            try
            {
                GameObject effect = new GameObject("e_buff");
                EffectDestroy2 timer = effect.AddComponent<EffectDestroy2>();
                timer.SetDestroyTime(3f);

                while (Time.time < 2.5f)
                    FrameLoop.RunFrames(1);
                Assert.True(effect.activeSelf);

                while (Time.time < 3.5f)
                    FrameLoop.RunFrames(1);
                Assert.False(effect.activeSelf);
            }
            finally
            {
                FrameLoop.Reset();
            }
        }
    }
}
