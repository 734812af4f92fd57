/*
 * Builds both sides of an arena or guild-war battle. Each Init method reads squad data from
 * ManagerCS, turns every hero or pet into unit data, spawns its prefab on a formation slot,
 * attaches a PvpAction, and for arena fills the match and in-game panels. Hero unit data is staged
 * in ManagerCS.LFData, with my side at indexes 0 to 4 and the enemy at 5 onward. Pets are staged
 * in ManagerCS.PetData, mine from index 0 and the enemy's from 1. Pet setup gives its buffs to the
 * heroes already in MyTeam or EnemyTeam, so each team method must run before its pet method.
 */
using UnityEngine;
using System.Collections.Generic;
using Soccer;
using ServerCommon;
using ServerCommon.Pets;
using ServerCommon.DataTables;
using ServerCommon.GuildConquest.GuildWar;

public partial class PvpManager : MonoBehaviour
{
	/// <summary>
	/// Sets up my arena heroes from ArenaData.my_team. It fills MyTeam, MyTeam_Hp and MyTeam_MaxHp
	/// and sets LeaderObject to the first hero. It also fills the skill buttons, the match-info
	/// hero and pet icons, and the header portraits, name, rank points and flag for both panels.
	/// </summary>
	void InitMyTeam()
	{
		// All five skill buttons start as their inactive placeholders. The hero loop below turns
		// back on only the indexes it uses, so with three heroes, buttons 3 and 4 stay
		// placeholders.
		for(int i=0; i<5; i++)
		{
			SkillBtns[i].SetActive(false);
			SkillNonBtns[i].SetActive(true);
		}
		
		// Formation 1 is the arena layout. Each slot's x is changed in place below, so the array
		// is fetched fresh on every call.
		Vector3[] newLeaderPos = GetPvpFormation(1);
		
		PvpAction newAction = null;
		MyTeam = new GameObject[ManagerCS.instance.ArenaData.my_team.armyForces.Count];
		
		MyTeam_Hp = 0;
		
		string iconName = null;
		for (int i = 0; i < ManagerCS.instance.ArenaData.my_team.armyForces.Count; i++)
		{
			// Builds unit data for index i with the my-team flags. The prefab on the next line is
			// then taken from LFData at that same index.
			SetPvpData(ManagerCS.instance.ArenaData.my_team.armyForces[i], i, false, true);
			MyTeam[i] = Instantiate(ManagerCS.instance.LFData[i].PrefabData) as GameObject;
			// The hero's slot comes from the team's herolist entry whose hsidx matches the hero's
			// manidx. Subtracting 1 turns it into an index into the formation array, so slot 3
			// gives newLeaderPos[2].
			int slotidx = ManagerCS.instance.ArenaData.my_team.armyTeamInfo.herolist.Find(row => row.hsidx == ManagerCS.instance.ArenaData.my_team.armyForces[i].owninfo.manidx).slotidx - 1;
			
			// Shifts the slot outward by posSpace and writes the result back into the array. With
			// a slot x of 2 and posSpace of 5, my hero stands at x = 7.
			newLeaderPos[slotidx].x = posSpace + newLeaderPos[slotidx].x;
			MyTeam[i].transform.position = newLeaderPos[slotidx];
			// A -90 degree yaw turns my heroes to face the enemy side, which is rotated +90.
			MyTeam[i].transform.rotation = Quaternion.Euler(new Vector3(0, -90, 0));
			
			newAction = MyTeam[i].AddComponent<PvpAction>();
			// Passes true only for the first hero, the same object that becomes LeaderObject.
			newAction.InitPvpMode(i == 0, CREATURE_TYPE.PVP_MYTEAM);
			// Unit ids on my side are 1000 plus the index, and 2000 plus the index on the enemy
			// side, so the two teams' ids never overlap.
			newAction.InitLeaderAction(
				ManagerCS.instance.LFData[i],
				1000 + i,
				true,
				NavRadius,
				ManagerCS.instance.LFData[i].ResourceData,
				ManagerCS.instance.LFData[i].CostumeData);
			newAction.CostumeIdx = ManagerCS.instance.ArenaData.my_team.armyForces[i].owninfo.costidx;
			
			// Adds up every hero's starting HP, so MyTeam_MaxHp ends up as the team's full total.
			MyTeam_Hp += newAction.pLeaderData.CurrentHP;
			
			// Adds one non-interactive hero icon to the MyTeam grid in the match-info panel for
			// each hero.
			GameObject go = NGUITools.AddChild(MatchInfoPanel.transform.FindChild("MyTeam/Grid").gameObject, NewIcon);
			
			NewIconManage nm = go.GetComponent<NewIconManage>();
			nm.SetHero(ManagerCS.instance.ArenaData.my_team.armyForces[i].owninfo, 0f, false, false, false, false);
			nm.OffSoundBtn();
			
			// Re-enables the skill button at this hero's index in place of its placeholder.
			SkillBtns[i].SetActive(true);
			SkillNonBtns[i].SetActive(false);
			
			SkillDesc skill1 = null;
			SkillOptionDesc option1 = null;
			// Looks up the hero's base skillprimary in the primary skill table. The returned
			// option's g_index picks the button's skill icon.
			TableManagerCS.instance.SkillPrimaryHeroTable.Find(TableManagerCS.instance.HeroTable.FindHeroBase(ManagerCS.instance.ArenaData.my_team.armyForces[i].owninfo.idx).skillprimary, ref skill1, ref option1);
			SkillBtns[i].GetComponent<IconLoad>().LoadImageToAsset(ASSET_TYPE.ASSET_ICON_SKILL, option1.g_index);
			
			iconName = ManagerCS.instance.GetHeroCostumeIcon(ManagerCS.instance.ArenaData.my_team.armyForces[i].owninfo.idx, ManagerCS.instance.ArenaData.my_team.armyForces[i].owninfo.costidx, ManagerCS.instance.ArenaData.my_team.armyForces[i].owninfo.cosmanidx);
			SkillBtns[i].transform.FindChild("photo").GetComponent<IconLoad>().LoadImageToAsset(ASSET_TYPE.ASSET_ICON_128, iconName);
			
			// Clicking this button calls SetPvpSkill_btn on this hero's own PvpAction.
			EventDelegate.Set(SkillBtns[i].GetComponent<UIButton>().onClick, newAction.SetPvpSkill_btn);
			
			HeroBases table = TableManagerCS.instance.HeroTable.FindHeroBase(ManagerCS.instance.ArenaData.my_team.armyForces[i].owninfo.idx);

			if (table != null)
			{
				// 4각성 체크
				if (table.grade > 7)
				{
					skill1 = null;
					option1 = null;
					
					int skillPrimary = 0;
					
					skillPrimary = ManagerCS.instance.ArenaData.my_team.armyForces[i].abilities.skillprimary2;
					
					TableManagerCS.instance.SkillPrimaryHeroTable2.Find(skillPrimary, ref skill1, ref option1);
					// The icon image is loaded here but the icon object is switched off right
					// after, with its lock hidden. Lower grades keep the lock visible.
					AwakenPrimarySkillIcon[i].LoadImageToAsset(ASSET_TYPE.ASSET_ICON_SKILL, option1.g_index);
					
					AwakenPrimarySkillIcon[i].gameObject.SetActive(false);
					AwakenPrimarySkillIcon[i].transform.FindChild("lock").gameObject.SetActive(false);
				}
				else
				{
					AwakenPrimarySkillIcon[i].transform.FindChild("lock").gameObject.SetActive(true);
				}
			}
		}
		
		HeroCompanion target = null;
		PetCompanion pet = null;
		
		// Pets get only a match-info icon here. SetPet needs a PetCompanion, so the listed fields
		// are copied from the entry's owninfo.
		for (var i = 0; i < ManagerCS.instance.ArenaData.my_team.armyPets.Count; i++)
		{
			GameObject go = NGUITools.AddChild(MatchInfoPanel.transform.FindChild("MyTeam/Grid").gameObject, NewIcon);
			
			target = ManagerCS.instance.ArenaData.my_team.armyPets[i].owninfo;
			pet = new PetCompanion();
			pet.idx = target.idx;
			pet.manidx = target.manidx;
			pet.maxlv = target.maxlv;
			pet.lv = target.lv;
			pet.entStep = target.entStep;
			
			NewIconManage nm = go.GetComponent<NewIconManage>();
			nm.SetPet(pet, 0f, false, false);
			nm.OffSoundBtn();
		}
		
		// The total is set once, here at setup, so it is the full HP the battle starts from.
		MyTeam_MaxHp = MyTeam_Hp;
		LeaderObject = MyTeam[0];
		
		// Both team portraits use the first hero's costume icon, built from its idx, costidx and
		// cosmanidx.
		string myTeamIconPath = ManagerCS.instance.GetHeroCostumeIcon(ManagerCS.instance.ArenaData.my_team.armyForces[0].owninfo.idx,
			ManagerCS.instance.ArenaData.my_team.armyForces[0].owninfo.costidx,
			ManagerCS.instance.ArenaData.my_team.armyForces[0].owninfo.cosmanidx);
		string enemyTeamIconPath = ManagerCS.instance.GetHeroCostumeIcon(ManagerCS.instance.ArenaData.enemy_team.armyForces[0].owninfo.idx,
			ManagerCS.instance.ArenaData.enemy_team.armyForces[0].owninfo.costidx,
			ManagerCS.instance.ArenaData.enemy_team.armyForces[0].owninfo.cosmanidx);
		
		InGamePanel.transform.FindChild("anchor/MyTeam/photo").GetComponent<UITexture>().mainTexture = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_128, myTeamIconPath);
		InGamePanel.transform.FindChild("anchor/MatchTeam/photo").GetComponent<UITexture>().mainTexture = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_128, enemyTeamIconPath);
		
		MatchInfoPanel.transform.FindChild("MyTeam/photo").GetComponent<UITexture>().mainTexture = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_128, myTeamIconPath);
		// The portrait background color follows the grade of the team's first hero.
		MatchInfoPanel.transform.FindChild("MyTeam/iconback").GetComponent<UISprite>().color = DefineClass.getHeroBackColor(TableManagerCS.instance.HeroTable.GetGrade(ManagerCS.instance.ArenaData.my_team.armyForces[0].owninfo.idx));
		MatchInfoPanel.transform.FindChild("MatchTeam/photo").GetComponent<UITexture>().mainTexture = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_128, enemyTeamIconPath);
		MatchInfoPanel.transform.FindChild("MatchTeam/iconback").GetComponent<UISprite>().color = DefineClass.getHeroBackColor(TableManagerCS.instance.HeroTable.GetGrade(ManagerCS.instance.ArenaData.enemy_team.armyForces[0].owninfo.idx));
		
		InGamePanel.transform.FindChild("anchor/MyTeam/name").GetComponent<UILabel>().text = ManagerCS.instance.UserData.nickname;
		MatchInfoPanel.transform.FindChild("MyTeam/name").GetComponent<UILabel>().text =  ManagerCS.instance.UserData.nickname;
		
		InGamePanel.transform.FindChild("anchor/MyTeam/point").GetComponent<UILabel>().text = ManagerCS.instance.ArenaMyData.rankpoint.ToString();
		MatchInfoPanel.transform.FindChild("MyTeam/point").GetComponent<UILabel>().text = ManagerCS.instance.ArenaMyData.rankpoint.ToString();
		
		UITexture country_texture1 = InGamePanel.transform.FindChild("anchor/MyTeam/flag").GetComponent<UITexture>();
		// The flags load in coroutines, so their textures appear after this method returns. Each
		// panel gets its own request.
		StartCoroutine(ManagerCS.instance.GetCountryFlag(ManagerCS.instance.ArenaMyData.countryCode, country_texture1));
		UITexture country_texture2 = MatchInfoPanel.transform.FindChild("MyTeam/flag").GetComponent<UITexture>();
		StartCoroutine(ManagerCS.instance.GetCountryFlag(ManagerCS.instance.ArenaMyData.countryCode, country_texture2));
	}
	
	/// <summary>
	/// Spawns my arena pets and gives their buffs to my heroes. Because of this, InitMyTeam must
	/// already have filled MyTeam.
	/// </summary>
	void InitMyPet()
	{
		//PlayersData pet의 preafab data를 잠시 옮긴다.
		List<PlayersData> petList = ManagerCS.instance.PetData;
		// petList is the same list object as ManagerCS.PetData, so this empties the shared list
		// before SetPetPvpData stages new entries.
		petList.Clear();
		
		Vector3[] newLeaderPos = GetPvpFormation(1);
		
		PvpAction newAction = null;
		MyPet = new GameObject[ManagerCS.instance.ArenaData.my_team.armyPets.Count];
		
		for(int i=0; i<ManagerCS.instance.ArenaData.my_team.armyPets.Count; i++)
		{
			SetPetPvpData(ManagerCS.instance.ArenaData.my_team.armyPets[i], i, false);
			MyPet[i] = Instantiate(petList[i].PrefabData) as GameObject;
			// Every pet uses formation slot 5. Each iteration adds posSpace to that same array
			// element again.
			int slotidx = 5; //도전, 정복에 있는 정령은 무조건 slotidx값이 5이다.
			
			newLeaderPos[slotidx].x = posSpace + newLeaderPos[slotidx].x;
			MyPet[i].transform.position = newLeaderPos[slotidx];
			MyPet[i].transform.rotation = Quaternion.Euler(new Vector3(0, -90, 0));
			
			newAction = MyPet[i].AddComponent<PvpAction>();
			newAction.InitPvpMode(i == 0, CREATURE_TYPE.PVP_MYTEAM);
			// Pets use InitPetAction2 and take the same 1000-based ids as my heroes.
			newAction.InitPetAction2(
				ManagerCS.instance.PetData[i],
				1000+i,
				true,
				NavRadius,
				ManagerCS.instance.PetData[i].ResourceData,
				ManagerCS.instance.PetData[i].CostumeData);
				
			// Gives this pet's buff and awaken skills to each hero in MyTeam.
			SetPetEtcSkill(MyTeam, petList[i]);
		}
	}
	
	/// <summary>
	/// Mirrors InitMyTeam for ArenaData.enemy_team. Instead of skill buttons, it fills the
	/// EnemyState portraits, and it sets EnemyTeam, EnemyTeam_Hp and EnemyTeam_MaxHp.
	/// </summary>
	void InitEnemyTeam()
	{
		for(int i=0; i<5; i++)
			EnemyState[i].SetActive(false);
		
		Vector3[] newLeaderPos = GetPvpFormation(1);
		
		PvpAction newAction = null;
		EnemyTeam = new GameObject[ManagerCS.instance.ArenaData.enemy_team.armyForces.Count];
		
		EnemyTeam_Hp = 0;
		
		string iconName = null;
		for (int i = 0; i < ManagerCS.instance.ArenaData.enemy_team.armyForces.Count; i++)
		{
			// Enemy heroes are staged at LFData index i+5, after my side's slots, and use the
			// enemy flags.
			SetPvpData(ManagerCS.instance.ArenaData.enemy_team.armyForces[i], i+5, true, false);
			EnemyTeam[i] = Instantiate(ManagerCS.instance.LFData[i+5].PrefabData) as GameObject;
			int slotidx = ManagerCS.instance.ArenaData.enemy_team.armyTeamInfo.herolist.Find(row => row.hsidx == ManagerCS.instance.ArenaData.enemy_team.armyForces[i].owninfo.manidx).slotidx - 1;
			
			// Negating the shifted x mirrors the slot to the other side. A slot x of 2 with
			// posSpace 5 gives -7, against my 7.
			newLeaderPos[slotidx].x = -(posSpace + newLeaderPos[slotidx].x);
			EnemyTeam[i].transform.position = newLeaderPos[slotidx];
			EnemyTeam[i].transform.rotation = Quaternion.Euler(new Vector3(0, 90, 0));
			
			newAction = EnemyTeam[i].AddComponent<PvpAction>();
			// No enemy hero is marked with true here, even the first.
			newAction.InitPvpMode(false, CREATURE_TYPE.PVP_ENEMYTEAM);
			newAction.InitLeaderAction(
				ManagerCS.instance.LFData[i+5],
				2000 + i,
				true,
				NavRadius,
				ManagerCS.instance.LFData[i+5].ResourceData,
				ManagerCS.instance.LFData[i+5].CostumeData);
			newAction.CostumeIdx = ManagerCS.instance.ArenaData.enemy_team.armyForces[i].owninfo.costidx;
			
			EnemyTeam_Hp += newAction.pLeaderData.CurrentHP;
			
			GameObject go = NGUITools.AddChild(MatchInfoPanel.transform.FindChild("MatchTeam/Grid").gameObject, NewIcon);
			
			NewIconManage nm = go.GetComponent<NewIconManage>();
			nm.SetHero(ManagerCS.instance.ArenaData.enemy_team.armyForces[i].owninfo, 0f, false, false, false, false);
			nm.OffSoundBtn();
			
			// Shows this enemy's status portrait with its hide overlay off. Unused EnemyState
			// entries stay off from the first loop.
			EnemyState[i].SetActive(true);
			EnemyState[i].transform.FindChild("hide").gameObject.SetActive(false);
			
			iconName = ManagerCS.instance.GetHeroCostumeIcon(ManagerCS.instance.ArenaData.enemy_team.armyForces[i].owninfo.idx, ManagerCS.instance.ArenaData.enemy_team.armyForces[i].owninfo.costidx, ManagerCS.instance.ArenaData.enemy_team.armyForces[i].owninfo.cosmanidx);
			EnemyState[i].GetComponent<IconLoad>().LoadImageToAsset(ASSET_TYPE.ASSET_ICON_128, iconName);
		}
		
		HeroCompanion target = null;
		PetCompanion pet = null;
		
		for (var i = 0; i < ManagerCS.instance.ArenaData.enemy_team.armyPets.Count; i++)
		{
			GameObject go = NGUITools.AddChild(MatchInfoPanel.transform.FindChild("MatchTeam/Grid").gameObject, NewIcon);
			
			target = ManagerCS.instance.ArenaData.enemy_team.armyPets[i].owninfo;
			pet = new PetCompanion();
			pet.idx = target.idx;
			pet.manidx = target.manidx;
			pet.maxlv = target.maxlv;
			pet.lv = target.lv;
			pet.entStep = target.entStep;
			
			NewIconManage nm = go.GetComponent<NewIconManage>();
			nm.SetPet(pet, 0f, false, false);
			nm.OffSoundBtn();
		}
		
		EnemyTeam_MaxHp = EnemyTeam_Hp;
		
		InGamePanel.transform.FindChild("anchor/MatchTeam/name").GetComponent<UILabel>().text = ManagerCS.instance.ArenaEnemyData.nickname;
		MatchInfoPanel.transform.FindChild("MatchTeam/name").GetComponent<UILabel>().text = ManagerCS.instance.ArenaEnemyData.nickname;
		
		InGamePanel.transform.FindChild("anchor/MatchTeam/point").GetComponent<UILabel>().text = ManagerCS.instance.ArenaEnemyData.rankpoint.ToString();
		MatchInfoPanel.transform.FindChild("MatchTeam/point").GetComponent<UILabel>().text = ManagerCS.instance.ArenaEnemyData.rankpoint.ToString();
		
		UITexture country_texture1 = InGamePanel.transform.FindChild("anchor/MatchTeam/flag").GetComponent<UITexture>();
		StartCoroutine(ManagerCS.instance.GetCountryFlag(ManagerCS.instance.ArenaEnemyData.countryCode, country_texture1));
		UITexture country_texture2 = MatchInfoPanel.transform.FindChild("MatchTeam/flag").GetComponent<UITexture>();
		StartCoroutine(ManagerCS.instance.GetCountryFlag(ManagerCS.instance.ArenaEnemyData.countryCode, country_texture2));
	}
	
	/// <summary>
	/// Spawns the enemy arena pets and gives their buffs to EnemyTeam. It clears the shared PetData
	/// list first, the same way InitMyPet does.
	/// </summary>
	void InitEnemyPet()
	{
		//PlayersData pet의 preafab data를 잠시 옮긴다.
		List<PlayersData> petList = ManagerCS.instance.PetData;
		petList.Clear();
		
		Vector3[] newLeaderPos = GetPvpFormation(1);
		
		PvpAction newAction = null;
		EnemyPet = new GameObject[ManagerCS.instance.ArenaData.enemy_team.armyPets.Count];
		
		for(int i=0; i<ManagerCS.instance.ArenaData.enemy_team.armyPets.Count; i++)
		{
			// Enemy pets are staged from PetData index 1, so the first enemy pet is read from
			// petList[1].
			SetPetPvpData(ManagerCS.instance.ArenaData.enemy_team.armyPets[i], i+1, true);
			EnemyPet[i] = Instantiate(petList[i+1].PrefabData) as GameObject;
			int slotidx = 5; //도전, 정복에 있는 정령은 무조건 slotidx값이 5이다.
			
			newLeaderPos[slotidx].x = -(posSpace + newLeaderPos[slotidx].x);
			EnemyPet[i].transform.position = newLeaderPos[slotidx];
			EnemyPet[i].transform.rotation = Quaternion.Euler(new Vector3(0, 90, 0));
			
			newAction = EnemyPet[i].AddComponent<PvpAction>();
			newAction.InitPvpMode(false, CREATURE_TYPE.PVP_ENEMYTEAM);
			newAction.InitPetAction2(
				ManagerCS.instance.PetData[i+1],
				2000 + i,
				true,
				NavRadius,
				ManagerCS.instance.PetData[i+1].ResourceData,
				ManagerCS.instance.PetData[i+1].CostumeData);
				
			SetPetEtcSkill(EnemyTeam, petList[i+1]);
		}
	}
	
	/// <summary>
	/// Sets up my guild-war heroes for the given round from StartCombatInGuildWarResult. Heroes
	/// with idx 0 are empty slots, and they are skipped but still count in the slot numbering. No
	/// match-info panel content is set here.
	/// </summary>
	void InitGuildMyTeam(int round)
	{
		for(int i=0; i<5; i++)
			MyState[i].SetActive(false);
		
		for(int i=0; i<5; i++)
		{
			SkillBtns[i].SetActive(false);
			SkillNonBtns[i].SetActive(true);
		}
		
		// Formation 5 is the guild-war layout, spaced by posGuildSpace instead of posSpace.
		Vector3[] newLeaderPos = GetPvpFormation(5);
		
		// Finds the squad whose idx equals round.
		RoundSquad RS = ManagerCS.instance.StartCombatInGuildWarResult.mySquadinfo.list.Find(row => row.idx == round);
		int mySquadCount = 0;
		
		// Counts the filled slots first so MyTeam has no empty entries. Heroes with idx [5,0,8]
		// give a length of 2.
		for(int i=0; i<RS.heroes.Count; i++)
		{
			if(RS.heroes[i].idx != 0)
				mySquadCount++;
		}
		
		PvpAction newAction = null;
		MyTeam = new GameObject[mySquadCount];
		
		MyTeam_Hp = 0;
		
		string iconName = null;
		int teamIndex = 0;
		
		for (int i = 0; i < RS.heroes.Count; i++)
		{
			if(RS.heroes[i].idx != 0)
			{
				HeroCombatInfo hcInfo = RS.heroes[i];
				
				SetPvpData(hcInfo, teamIndex, false, true);
				MyTeam[teamIndex] = Instantiate(ManagerCS.instance.LFData[teamIndex].PrefabData) as GameObject;
				
				// The formation slot is the position in RS.heroes, while teamIndex packs the units
				// densely. In the [5,0,8] example, MyTeam[1] stands at formation slot 2.
				int slotidx = i;
				
				newLeaderPos[slotidx].x = posGuildSpace + newLeaderPos[slotidx].x;
				MyTeam[teamIndex].transform.position = newLeaderPos[slotidx];
				MyTeam[teamIndex].transform.rotation = Quaternion.Euler(new Vector3(0, -90, 0));
				
				newAction = MyTeam[teamIndex].AddComponent<PvpAction>();
				// Every guild hero on my side passes true, unlike arena, where only the first
				// does.
				newAction.InitPvpMode(true, CREATURE_TYPE.PVP_MYTEAM);
				newAction.InitLeaderAction(
					ManagerCS.instance.LFData[teamIndex],
					1000 + teamIndex,
					true,
					NavRadius,
					ManagerCS.instance.LFData[teamIndex].ResourceData,
					ManagerCS.instance.LFData[teamIndex].CostumeData);
				newAction.CostumeIdx = RS.heroes[i].cosidx;
				
				MyState[teamIndex].SetActive(true);
				MyState[teamIndex].transform.FindChild("hide").gameObject.SetActive(false);
				
				iconName = ManagerCS.instance.GetHeroCostumeIcon(RS.heroes[i].idx, RS.heroes[i].cosidx, RS.heroes[i].cosmanidx);
				MyState[teamIndex].GetComponent<IconLoad>().LoadImageToAsset(ASSET_TYPE.ASSET_ICON_128, iconName);
				
				MyTeam_Hp += newAction.pLeaderData.CurrentHP;
				
				// Skill buttons and awaken icons are indexed by the squad position i, while
				// MyState and LFData use teamIndex.
				SkillBtns[i].SetActive(true);
				SkillNonBtns[i].SetActive(false);
				
				SkillDesc skill1 = null;
				SkillOptionDesc option1 = null;
				TableManagerCS.instance.SkillPrimaryHeroTable.Find(TableManagerCS.instance.HeroTable.FindHeroBase(RS.heroes[i].idx).skillprimary, ref skill1, ref option1);
				SkillBtns[i].GetComponent<IconLoad>().LoadImageToAsset(ASSET_TYPE.ASSET_ICON_SKILL, option1.g_index);
				
				iconName = ManagerCS.instance.GetHeroCostumeIcon(RS.heroes[i].idx, RS.heroes[i].cosidx, RS.heroes[i].cosmanidx);
				SkillBtns[i].transform.FindChild("photo").GetComponent<IconLoad>().LoadImageToAsset(ASSET_TYPE.ASSET_ICON_128, iconName);
				
				HeroBases table = TableManagerCS.instance.HeroTable.FindHeroBase(RS.heroes[i].idx);

				if (table != null)
				{
					// 4각성 체크
					if (table.grade > 7)
					{
						skill1 = null;
						option1 = null;
						int skillPrimary = 0;
						
						skillPrimary = RS.heroes[i].abilities.skillprimary2;
						
						TableManagerCS.instance.SkillPrimaryHeroTable2.Find(skillPrimary, ref skill1, ref option1);
						AwakenPrimarySkillIcon[i].LoadImageToAsset(ASSET_TYPE.ASSET_ICON_SKILL, option1.g_index);
						
						AwakenPrimarySkillIcon[i].gameObject.SetActive(false);
						AwakenPrimarySkillIcon[i].transform.FindChild("lock").gameObject.SetActive(false);
					}
					else
					{
						AwakenPrimarySkillIcon[i].transform.FindChild("lock").gameObject.SetActive(true);
					}
				}
				
				teamIndex++;
			}
		}
		
		MyTeam_MaxHp = MyTeam_Hp;
		LeaderObject = MyTeam[0];
	}
	
	/// <summary>
	/// Spawns my guild pets for the round and gives their buffs to MyTeam, so InitGuildMyTeam must
	/// run first. Pets with idx 0 are skipped.
	/// </summary>
	void InitGuildMyPet(int round)
	{
		Vector3[] newLeaderPos = GetPvpFormation(5);
		
		RoundSquad RS = ManagerCS.instance.StartCombatInGuildWarResult.mySquadinfo.list.Find(row => row.idx == round);
		int petCount = 0;
		
		for(int i=0; i<RS.petList.Count; i++)
		{
			if(RS.petList[i].idx != 0)
				petCount++;
		}
		
		PvpAction newAction = null;
		MyPet = new GameObject[petCount];
		int teamIndex = 0;
		
		for(int i=0; i<RS.petList.Count; i++)
		{
			if(RS.petList[i].idx != 0)
			{
				HeroCombatInfo hcInfo = RS.petList[i];
				// Guild pets are turned into pet data through SetGuildPvpPetData and staged at
				// PetData[teamIndex]. PetData is not cleared here, unlike the arena pet methods.
				SetGuildPvpPetData(hcInfo, teamIndex, false);
				MyPet[teamIndex] = Instantiate(ManagerCS.instance.PetData[teamIndex].PrefabData) as GameObject;
				int slotidx = 5; //도전, 정복에 있는 정령은 무조건 slotidx값이 5이다.
				
				newLeaderPos[slotidx].x = posGuildSpace + newLeaderPos[slotidx].x;
				MyPet[teamIndex].transform.position = newLeaderPos[slotidx];
				MyPet[teamIndex].transform.rotation = Quaternion.Euler(new Vector3(0, -90, 0));
				
				newAction = MyPet[teamIndex].AddComponent<PvpAction>();
				newAction.InitPvpMode(true, CREATURE_TYPE.PVP_MYTEAM);
				newAction.InitPetAction2(
					ManagerCS.instance.PetData[teamIndex],
					1000+teamIndex,
					true,
					NavRadius,
					ManagerCS.instance.PetData[teamIndex].ResourceData,
					ManagerCS.instance.PetData[teamIndex].CostumeData);
				
				SetPetEtcSkill(MyTeam, ManagerCS.instance.PetData[teamIndex]);
				
				teamIndex++;
			}
		}
	}
	
	/// <summary>
	/// Sets up the enemy guild heroes for the round. It uses the same skipping of idx-0 slots,
	/// LFData offset of 5, mirrored x and EnemyState portraits, but has no skill buttons or panel
	/// labels.
	/// </summary>
	void InitGuildEnemyTeam(int round)
	{
		for(int i=0; i<5; i++)
			EnemyState[i].SetActive(false);
		Vector3[] newLeaderPos = GetPvpFormation(5);
		
		RoundSquad RS = ManagerCS.instance.StartCombatInGuildWarResult.enemySquadinfo.list.Find(row => row.idx == round);
		int enemySquadCount = 0;
		
		for(int i=0; i<RS.heroes.Count; i++)
		{
			if(RS.heroes[i].idx != 0)
				enemySquadCount++;
		}
		
		PvpAction newAction = null;
		EnemyTeam = new GameObject[enemySquadCount];
		
		EnemyTeam_Hp = 0;
		
		int teamIndex = 0;
		
		// Called before the hero loop, so whatever it stores from the squad's costume list is
		// already in place when SetPvpData and GetHeroCostumeIcon run for these heroes.
		ManagerCS.instance.SetFriendCostumeArticle(RS.costumeList);
		
		string iconName = null;
		for (int i = 0; i < RS.heroes.Count; i++)
		{
			if(RS.heroes[i].idx != 0)
			{
				HeroCombatInfo hcInfo = RS.heroes[i];
				
				SetPvpData(hcInfo, teamIndex+5, true, false);
				EnemyTeam[teamIndex] = Instantiate(ManagerCS.instance.LFData[teamIndex+5].PrefabData) as GameObject;
				
				// The mirrored position uses the squad position i, while the unit index is the
				// packed teamIndex.
				int slotidx = i;
				
				newLeaderPos[slotidx].x = -(posGuildSpace + newLeaderPos[slotidx].x);
				EnemyTeam[teamIndex].transform.position = newLeaderPos[slotidx];
				EnemyTeam[teamIndex].transform.rotation = Quaternion.Euler(new Vector3(0, 90, 0));
				
				newAction = EnemyTeam[teamIndex].AddComponent<PvpAction>();
				newAction.InitPvpMode(false, CREATURE_TYPE.PVP_ENEMYTEAM);
				newAction.InitLeaderAction(
					ManagerCS.instance.LFData[teamIndex+5],
					2000 + teamIndex,
					true,
					NavRadius,
					ManagerCS.instance.LFData[teamIndex+5].ResourceData,
					ManagerCS.instance.LFData[teamIndex+5].CostumeData);
				newAction.CostumeIdx = RS.heroes[i].cosidx;
				
				EnemyState[teamIndex].SetActive(true);
				EnemyState[teamIndex].transform.FindChild("hide").gameObject.SetActive(false);
				
				iconName = ManagerCS.instance.GetHeroCostumeIcon(RS.heroes[i].idx, RS.heroes[i].cosidx, RS.heroes[i].cosmanidx);
				EnemyState[teamIndex].GetComponent<IconLoad>().LoadImageToAsset(ASSET_TYPE.ASSET_ICON_128, iconName);
				
				EnemyTeam_Hp += newAction.pLeaderData.CurrentHP;
				
				teamIndex++;
			}
		}
		
		EnemyTeam_MaxHp = EnemyTeam_Hp;
	}
	
	/// <summary>
	/// Spawns the enemy guild pets for the round, stages them from PetData index 1, and gives their
	/// buffs to EnemyTeam. Because of this, InitGuildEnemyTeam must run first.
	/// </summary>
	void InitGuildEnemyPet(int round)
	{
		Vector3[] newLeaderPos = GetPvpFormation(5);
		
		RoundSquad RS = ManagerCS.instance.StartCombatInGuildWarResult.enemySquadinfo.list.Find(row => row.idx == round);
		int petCount = 0;
		
		for(int i=0; i<RS.petList.Count; i++)
		{
			if(RS.petList[i].idx != 0)
				petCount++;
		}
		
		PvpAction newAction = null;
		EnemyPet = new GameObject[petCount];
		
		int teamIndex = 0;
		
		for(int i=0; i<RS.petList.Count; i++)
		{
			if(RS.petList[i].idx != 0)
			{
				HeroCombatInfo hcInfo = RS.petList[i];
				// The enemy pet goes to index teamIndex+1, and the next line reads its prefab from
				// that same entry.
				SetGuildPvpPetData(hcInfo, teamIndex+1, true);
				EnemyPet[teamIndex] = Instantiate(ManagerCS.instance.PetData[teamIndex+1].PrefabData) as GameObject;
				int slotidx = 5; //도전, 정복에 있는 정령은 무조건 slotidx값이 5이다.
				
				newLeaderPos[slotidx].x = -(posGuildSpace + newLeaderPos[slotidx].x);
				EnemyPet[teamIndex].transform.position = newLeaderPos[slotidx];
				EnemyPet[teamIndex].transform.rotation = Quaternion.Euler(new Vector3(0, 90, 0));
				
				newAction = EnemyPet[teamIndex].AddComponent<PvpAction>();
				newAction.InitPvpMode(false, CREATURE_TYPE.PVP_ENEMYTEAM);
				newAction.InitPetAction2(
					ManagerCS.instance.PetData[teamIndex+1],
					2000 + teamIndex,
					true,
					NavRadius,
					ManagerCS.instance.PetData[teamIndex+1].ResourceData,
					ManagerCS.instance.PetData[teamIndex+1].CostumeData);
				
				SetPetEtcSkill(EnemyTeam, ManagerCS.instance.PetData[teamIndex+1]);
				
				teamIndex++;
			}
		}
	}
	
	#region 팀에 있는 정령의 패시브(팀 버프 등) 설정
	/// <summary>
	/// Gives one pet's buff skill and awaken skill list to every hero in the team array. Null
	/// entries and objects without a PvpAction are skipped.
	/// </summary>
	void SetPetEtcSkill(GameObject[] _team, PlayersData _data)
	{
		PvpAction tempAction = null;
		
		for(int i=0; i<_team.Length; i++)
		{
			if(_team[i] != null)
			{
				tempAction = _team[i].GetComponent<PvpAction>();
				
				if(tempAction != null)
				{
					tempAction.AddPetBuffSkill(_data.PetBuffSkillData);
					tempAction.AddPetAwakenSkill(_data.AwakenPetSkillDataList);
				}
			}
		}
	}
	#endregion
	
	#region 인게임에서 필요한 유닛 데이터 구성
	/// <summary>
	/// Turns a server combat record into a PlayingHeroInfo and passes it, with the same index and
	/// flags, to the SetPvpData overload that takes a PlayingHeroInfo.
	/// </summary>
	void SetPvpData(HeroCombatInfo PInfo, int _Number, bool _IsFriend, bool bMyTeam = false)
	{
		PlayingHeroInfo temp = new PlayingHeroInfo();
		// manidx is set to 1 instead of being copied from the record. Only the weapon, armor,
		// first accessory and costume fields are carried over besides idx, level and abilities.
		temp.owninfo.manidx = 1;
		temp.owninfo.idx = PInfo.idx;
		temp.owninfo.lv = PInfo.lv;
		temp.owninfo.PassiveSkillID = PInfo.abilities.PassiveSkillID;
		temp.abilities = PInfo.abilities;
		temp.owninfo.wpn = PInfo.equip_weapon;
		temp.owninfo.amr = PInfo.equip_armor;
		temp.owninfo.asr1 = PInfo.equip_acce1;
		temp.owninfo.costidx = PInfo.cosidx;
		temp.owninfo.cosmanidx = PInfo.cosmanidx;
		
		SetPvpData(temp, _Number, _IsFriend, bMyTeam);
	}
	
	/// <summary>
	/// Builds pet unit data from a guild combat record. Unlike heroes, it copies both passive skill
	/// ids and no equipment or costume, then hands off to SetPetPvpData.
	/// </summary>
	void SetGuildPvpPetData(HeroCombatInfo PInfo, int _Number, bool _IsFriend)
	{
		PlayingHeroInfo temp = new PlayingHeroInfo();
		temp.owninfo.manidx = 1;
		temp.owninfo.idx = PInfo.idx;
		temp.owninfo.lv = PInfo.lv;
		temp.owninfo.PassiveSkillID = PInfo.abilities.PassiveSkillID;
		temp.owninfo.PassiveSkillID2 = PInfo.abilities.PassiveSkillID2;
		temp.abilities = PInfo.abilities;
		
		SetPetPvpData(temp, _Number, _IsFriend);
	}
	#endregion
}
