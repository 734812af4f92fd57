/*
 * Holds two row lists: per-base-level rows with a reward type, two values and an upmaxlv, and
 * grade-plus-hero-index rows. Both lists start empty, and the class defines no lookups.
 */
using UnityEngine;
using System.Collections.Generic;

namespace	ServerCommon{
namespace	DataTables{
	
	//////////////////////////////////////////////////////////////////////////
	//
	// LimiteBreakHeroTable
	//
	//////////////////////////////////////////////////////////////////////////
	public class LimiteBreakHeroTable
	{
		public List<lvinfo>			Lvinfo = new List<lvinfo>();
		public List<allraw>			Allraw = new List<allraw>();

		public class lvinfo
		{
			public	int	baselv;
			public	int	rewardtype;
			public	int v1;
			public	int v2;
			public	int upmaxlv;
		}

		public class allraw
		{
			public int grade;
			public int heroidx;
		}
	}

}
}
