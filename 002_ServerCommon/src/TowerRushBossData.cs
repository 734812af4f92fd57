/*
 * Serializable holder for a boss's skill, HP-tactic and trap description lists plus a boss flag;
 * the lists start empty, not null.
 */
using ServerCommon.TowerRush;
using System;
using System.Collections.Generic;

[Serializable]
public class TowerRushBossData
{
    public List<BossSkillDesc> bossSkillList = new List<BossSkillDesc>();
    public List<BossHPTacticDesc> bossHPTacticList = new List<BossHPTacticDesc>();
    public List<TrapDesc> bossTrapList = new List<TrapDesc>();
    public bool bBoss;
}
