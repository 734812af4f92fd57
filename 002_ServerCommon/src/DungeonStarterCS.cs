/*
 * Acts as a one-shot bootstrapper for the in-game UI. On its first Update it reads the current
 * game type and loads the matching UI prefab. For the adventure-style group of game types, it
 * creates the UI only when no object named BattleManager exists yet. Each other listed type always
 * instantiates its own prefab, and unlisted types create nothing. The starter then destroys its
 * own GameObject, so Update runs only once.
 */
using UnityEngine;

using ServerCommon.DataTables;
using ServerCommon;

public class DungeonStarterCS : MonoBehaviour 
{
	private void Update()
	{
		switch(ManagerCS.instance.GameType)
		{
			case GAME_TYPE.ADVENTURE_GAME_TYPE:
			case GAME_TYPE.TOWERRUSH_GAME_TYPE:
			case GAME_TYPE.EVENT_GAME_TYPE:
			case GAME_TYPE.GUILDTOWER_GAME_TYPE:
			case GAME_TYPE.DIMENSIONDUNGEON_GAME_TYPE:
			case GAME_TYPE.TWISTDUNGEON_GAME_TYPE:
			case GAME_TYPE.SPECIALDUNGEON_AWAKEN_GAME_TYPE:
			case GAME_TYPE.SPECIALDUNGEON_SUPER_AWAKEN_GAME_TYPE:

				// Checking for an existing BattleManager keeps a second UI instance from being
				// created for these game types.
				GameObject getBM = GameObject.Find("BattleManager");

				if (null == getBM)
				{
					GameObject problem = Resmanager.Load("UI/InGame/UI", "prefab") as GameObject;
					GameObject instantiateCS = Instantiate(problem) as GameObject;
					// Stripping "(Clone)" and trimming the name lets other code find the object by
					// its prefab name, for example with GameObject.Find("BattleManager").
					instantiateCS.name = instantiateCS.name.Replace("(Clone)", string.Empty);
					instantiateCS.name = instantiateCS.name.Trim();
				}

				break;

			case GAME_TYPE.DEFENSE_GAME_TYPE:
				{
					GameObject problem = Resmanager.Load("UI/InGame/Defense_UI", "prefab") as GameObject;
					GameObject instantiateCS = Instantiate(problem) as GameObject;
					instantiateCS.name = instantiateCS.name.Replace("(Clone)", string.Empty);
					instantiateCS.name = instantiateCS.name.Trim();
				}
				break;

			case GAME_TYPE.PVP_GAME_TYPE:
				{
					GameObject problem = Resmanager.Load("UI/InGame/New_PVP_UI", "prefab") as GameObject;
					GameObject instantiateCS = Instantiate(problem) as GameObject;
					instantiateCS.name = instantiateCS.name.Replace("(Clone)", string.Empty);
					instantiateCS.name = instantiateCS.name.Trim();
				}
				break;

			case GAME_TYPE.GUILDPVP_GAME_TYPE:
				{
					GameObject problem = Resmanager.Load("UI/InGame/New_GuildWar_UI", "prefab") as GameObject;
					GameObject instantiateCS = Instantiate(problem) as GameObject;
					instantiateCS.name = instantiateCS.name.Replace("(Clone)", string.Empty);
					instantiateCS.name = instantiateCS.name.Trim();
				}
				break;

			case GAME_TYPE.ARENATOURNAMENT_GAME_TYPE:
				{
					GameObject problem = Resmanager.Load("UI/InGame/New_ArenaTournamentResultUI", "prefab") as GameObject;
					GameObject instantiateCS = Instantiate(problem) as GameObject;
					instantiateCS.name = instantiateCS.name.Replace("(Clone)", string.Empty);
					instantiateCS.name = instantiateCS.name.Trim();
					break;
				}

			case GAME_TYPE.REALTIME_ARENA_GAME_TYPE:
				{
					GameObject problem = Resmanager.Load("UI/InGame/New_RealTimeArenaInGameUI", "prefab") as GameObject;
					GameObject instantiateCS = Instantiate(problem) as GameObject;
					instantiateCS.name = instantiateCS.name.Replace("(Clone)", string.Empty);
					instantiateCS.name = instantiateCS.name.Trim();
				}
				break;

			case GAME_TYPE.MODUNGEON_GAME_TYPE:
				{
					GameObject problem = Resmanager.Load("UI/InGame/New_BossRaid_UI", "prefab") as GameObject;
					GameObject instantiateCS = Instantiate(problem) as GameObject;
					instantiateCS.name = instantiateCS.name.Replace("(Clone)", string.Empty);
					instantiateCS.name = instantiateCS.name.Trim();
				}

				break;
		}

		// The starter destroys itself after the switch in every case, so the prefab load happens
		// at most once per starter.
		Destroy(this.gameObject);
	}
}
