namespace ServerCommon.DataTables
{
	public class RoleTypeBuffInfo : TeamBuffInfo
	{
		public HeroCombatRoleType roletype;
		public int needGrade;
		public int rolecnt;

		// TeamBuffTable reads the role type under this name.
		public HeroCombatRoleType RoleType { get { return roletype; } }
	}
}
