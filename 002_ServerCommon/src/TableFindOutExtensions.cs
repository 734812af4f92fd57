using System.Collections.Generic;
using ServerCommon.DataTables;

/// <summary>
/// The skill and set tables' Find/FindList and HeroTable.GetNeedExp take their results by ref (a miss
/// leaves them as passed in); many screens call them with out. These forms start the results at
/// null (0) and forward to the tables' own methods.
/// </summary>
public static class TableFindOutExtensions
{
	public static bool Find(this SkillPrimaryHeroTable table, int skillid, out SkillDesc sd, out SkillOptionDesc optiondesc)
	{
		sd = null;
		optiondesc = null;
		return table.Find(skillid, ref sd, ref optiondesc);
	}

	public static bool Find(this SkillPrimaryHeroTable2 table, int skillid, out SkillDesc sd, out SkillOptionDesc optiondesc)
	{
		sd = null;
		optiondesc = null;
		return table.Find(skillid, ref sd, ref optiondesc);
	}

	public static bool Find(this SkillSecondaryHeroTable table, int skillid, out SkillDesc sd, out SkillOptionDesc optiondesc)
	{
		sd = null;
		optiondesc = null;
		return table.Find(skillid, ref sd, ref optiondesc);
	}

	public static bool Find(this SkillThirdTable table, int skillid, out SkillThirdDesc sd, out SkillThirdExplainDesc explaindesc)
	{
		sd = null;
		explaindesc = null;
		return table.Find(skillid, ref sd, ref explaindesc);
	}

	public static void Find(this SetItemTable table, int itemid, out List<int> asetinfo, out SetItemEffect effectinfo, EquipItemTable equipItemTable)
	{
		asetinfo = null;
		effectinfo = null;
		table.Find(itemid, ref asetinfo, ref effectinfo, equipItemTable);
	}

	public static void FindList(this SetItemTable table, int itemid, out List<int> asetinfo, out List<SetItemEffect> effectinfoList, EquipItemTable equipItemTable)
	{
		asetinfo = null;
		effectinfoList = null;
		table.FindList(itemid, ref asetinfo, ref effectinfoList, equipItemTable);
	}

	public static bool GetNeedExp(this HeroTable table, int hidx, int curlv, out int needexp)
	{
		needexp = 0;
		return table.GetNeedExp(hidx, curlv, ref needexp);
	}
}
