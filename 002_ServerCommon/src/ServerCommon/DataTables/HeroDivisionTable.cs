/*
 * Hero division rule rows, each holding grade, downgrade, quantities and needGold, collected in
 * rulelist.
 */
using System;
using System.Collections.Generic;

namespace ServerCommon.DataTables
{
	[Serializable]
	public class HeroDivisionRuleInfo
	{
		public int grade = 0;
		public int downgrade = 0;
		public int quantities = 0;
		public int needGold = 0;
	}

	public class HeroDivisionTable 
	{
		public List<HeroDivisionRuleInfo> rulelist = new List<HeroDivisionRuleInfo>(); 

	}


}
