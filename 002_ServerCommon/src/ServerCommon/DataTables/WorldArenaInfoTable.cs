/*
 * Holds world arena table rows: combo-count buffs with attack, defence and HP rates, and shop
 * products whose rewardtype number is read as RewardType.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ServerCommon.DataTables
{
	public class WorldArenaInfoTable
	{
		public class BuffInfo
		{
			public int buffidx;
			public int combocnt;
			public int atkRate;
			public int defRate;
			public int hpRate;
		}

		public class ShopProductInfo
		{
			public int idx;
			public int cost;
			public int rewardtype;
			public int v1;
			public int v2;
			public int v3;

			public RewardType Rewardtype
			{
				get
				{
					try
					{
						// Casts the stored integer directly to RewardType.
						return (RewardType)rewardtype;
					}
					catch
					{
						Debug.LogError("[Error] WorldArenaInfoTable ShopProductInfo rewardtype : None");
						return RewardType.None;
					}
				}
			}
		}

		public List<BuffInfo> arenabufflist = new List<BuffInfo>();
		public List<ShopProductInfo> shopproducts = new List<ShopProductInfo>(); 
	}
}
