using System.Collections.Generic;
using ServerCommon;

/// <summary>
/// The basic-play tutorial's dungeon, built on the client in place of the server's start answer
/// (StartInGameBasicPlayTutorialResultParameter.combatdata): Init makes the answer and the boss's
/// stats, GetDungeonData and GetBossData hand them to ManagerCS's Recv_Tutorial* calls.
/// The dungeon is played locally, so its ticket is 0 and its clear code empty. Its stages,
/// monsters, team and boss come from the tutorial table (TableManagerCS.NewTutorial).
/// </summary>
public class BasicTutorialDungeonData
{
	StartDungeonResultParameter m_DungeonData;
	CombatUnitAbilities m_BossData;

	public void Init()
	{
		m_DungeonData = TableManagerCS.instance.NewTutorial.combatdata;
		m_DungeonData.dticket = 0;
		m_DungeonData.clrcode = string.Empty;
		m_DungeonData.friendpid = 0;
		m_DungeonData.bAppearGoblin = false;
		m_DungeonData.goblin = null;

		m_BossData = TableManagerCS.instance.NewTutorial.boss;
	}

	public StartDungeonResultParameter GetDungeonData()
	{
		if (m_DungeonData == null)
		{
			Init();
		}
		return m_DungeonData;
	}

	public CombatUnitAbilities GetBossData()
	{
		if (m_BossData == null)
		{
			Init();
		}
		return m_BossData;
	}
}
