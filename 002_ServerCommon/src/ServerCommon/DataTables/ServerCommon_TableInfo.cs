////////////////////////////////////////////////////////////////////////////////////////////////////
// file:    LocalCommon4\ServerCommon_TableInfo.cs
// summary: Implements the server common table information class

using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace ServerCommon.DataTables
{
	/// <summary>
	/// 다이렉트 구매 테이블
	/// </summary>
	public class DirectBuyTable
	{
		/// <summary>
		/// 버프키 정보
		/// </summary>
		public List<BuyKeyInfo> buykey = new List<BuyKeyInfo>();

		/// <summary>
		/// 버프키 정보
		/// </summary>
		public class BuyKeyInfo
		{
			public int initcnt;
			public int spenddia;
			public int keys;
			public int salepercent;
			public string explains;
			public int defalutdia;
		}

		/// <summary>
		/// 소탕권 정보
		/// </summary>
		public List<BuySweepTicketInfo> buysweepticket = new List<BuySweepTicketInfo>();

		/// <summary>
		/// 소탕권 정보
		/// </summary>
		public class BuySweepTicketInfo
		{
			public int initcnt;
			public int spenddia;
			public int sweepticket;
			public int salepercent;
			public string explains;
			public int defalutdia;
		}

		/// <summary>
		/// 무기 외 아이템 구매 리스트
		/// </summary>
		public List<BuyItemList> anyitem = new List<BuyItemList>();

		/// <summary>
		/// 아이템 구매 리스트
		/// </summary>
		public class BuyItemList
		{
			public int group;
			public string rewardtype;
			public int itemidx;
			public string explains;
		}

		/// <summary>
		/// 구매 아이템 정보
		/// </summary>
		public List<BuyItemInfoDesc> anyitem_sub = new List<BuyItemInfoDesc>();

		/// <summary>
		/// 구매 아이템 정보
		/// </summary>
		public class BuyItemInfoDesc
		{
			public int group;
			public int initcnt;
			public int spenddia;
			public int GetCount;
			public int salepercent;
			public string explains;
			public int defalutdia;
		}

		/// <summary>
		/// 보스전 입장권
		/// </summary>
		public class BuyBossRaidTicketDesc
		{
			public int initcnt;
			public int spendtype;
			public int spend_v1;
			public int spend_v2;
			public int bossraidticket;
			public int salepercent;
			public int defalut_v1;

			public RewardType SpendType
			{
				get
				{
					try
					{
						return (RewardType)spendtype;
					}
					catch
					{
						Debug.LogError("[Error] DirectBuyTable BuyBossRaidTicketDesc spendtype : None");
						return RewardType.None;
					}
				}
			}
		}

		/// <summary>
		/// 보스전 입장권
		/// </summary>
		public List<BuyBossRaidTicketDesc> buybossraidticket = new List<BuyBossRaidTicketDesc>();
	}
}

namespace ServerCommon.DataTables
{
	/// <summary>
	/// Dungeon sweep table
	/// </summary>
	public class DungeonSweepTable
	{
		/// <summary>
		/// The bases
		/// </summary>
		public List<BaseInfo> bases = new List<BaseInfo>();

		/// <summary>
		/// Information about the base
		/// </summary>
		public class BaseInfo
		{
			#region Client column
			public int uidx;
			public int ulexp;
			public int gold;
			public int rewardgroup;

			#region Name
			public string nameKR;
			public string nameUS;
			public string nameJP;
			public string nameCN;
			public string nameTW;
			public string nameDE;
			public string nameFR;
			public string nameRU;
			public string nameES;
			public string namePT;
			public string nameID;
			public string nameVN;
			public string nameIR;
			public string nameMY;
			
			/// <summary>
			/// Unknown country codes fall back to US. A null entry for the chosen country is
			/// returned as null, with no fallback to US.
			/// </summary>
			public string name
			{
				get
				{
					switch (ServerCommonProperties.country)
					{
						case "KR": return nameKR;
						case "US": return nameUS;
						case "JP": return nameJP;
						case "CN": return nameCN;
						case "TW": return nameTW;
						case "DE": return nameDE;
						case "FR": return nameFR;
						case "RU": return nameRU;
						case "ES": return nameES;
						case "PT": return namePT;
						case "ID": return nameID;
						case "VN": return nameVN;
						case "IR": return nameIR;
						case "MY": return nameMY;
						default: return nameUS;
					}
				}
			}
			#endregion

			#region Explain
			public string explainKR;
			public string explainUS;
			public string explainJP;
			public string explainCN;
			public string explainTW;
			public string explainDE;
			public string explainFR;
			public string explainRU;
			public string explainES;
			public string explainPT;
			public string explainID;
			public string explainVN;
			public string explainIR;
			public string explainMY;
			
			/// <summary>
			/// Same country switch as name: unknown codes give the US text, and an empty column
			/// gives null.
			/// </summary>
			public string explain
			{
				get
				{
					switch (ServerCommonProperties.country)
					{
						case "KR": return explainKR;
						case "US": return explainUS;
						case "JP": return explainJP;
						case "CN": return explainCN;
						case "TW": return explainTW;
						case "DE": return explainDE;
						case "FR": return explainFR;
						case "RU": return explainRU;
						case "ES": return explainES;
						case "PT": return explainPT;
						case "ID": return explainID;
						case "VN": return explainVN;
						case "IR": return explainIR;
						case "MY": return explainMY;
						default: return explainUS;
					}
				}
			}
			#endregion
			#endregion

			#region Server column
			public int needTicket;
			#endregion

			#region Table information column
			public int difficult;
			#endregion
		}

		/// <summary>
		/// The initial information
		/// </summary>
		public List<InitialSweepInfo> initialsweep = new List<InitialSweepInfo>();

		/// <summary>
		/// Information about the initial
		/// </summary>
		public class InitialSweepInfo
		{
			public int initstep;
			public int spenddia;
		}

		/// <summary>
		/// 던전 소탕 필요 소탕권 수
		/// </summary>
		/// <param name="uidx">던전 인덱스</param>
		/// <returns>소탕권 수량</returns>
		public int GetNeedTicket(int uidx)
		{
			return bases.Find(row => row.uidx == uidx).needTicket;
		}
	}

	/// <summary>
	/// 장비제작 기본 정보
	/// </summary>
	public class EquipCraftingPlanBasicDesc
	{
		public int planNo;
		public int needGold;
		public Rarity rarity;
		public int equipgroup;
		public string iconname;
		public int treeGroupNo;
		public int nextplanNo;
		public int plantype;
	}

	/// <summary>
	/// 장비제작 제작필요자원 정보
	/// </summary>
	public class EquipCraftingPlanMaterialDesc
	{
		public int planNo;
		public ItemCategos category;
		public int itemIdx;
		public int itemCnt;
	}

	/// <summary>
	/// 장비 제작 제작자원 정보
	/// </summary>
	public class PlanSheet
	{
		public int idx;
		#region Name
		public string namesKR;
		public string namesUS;
		public string namesJP;
		public string namesCN;
		public string namesTW;
		public string namesDE;
		public string namesFR;
		public string namesRU;
		public string namesES;
		public string namesPT;
		public string namesID;
		public string namesVN;
		public string namesIR;
		public string namesMY;
		
		/// <summary>
		/// Unknown country codes fall back to the US column. A missing entry for a known country
		/// returns null rather than the US text.
		/// </summary>
		public string names
		{
			get
			{
				switch (ServerCommonProperties.country)
				{
					case "KR": return namesKR;
					case "US": return namesUS;
					case "JP": return namesJP;
					case "CN": return namesCN;
					case "TW": return namesTW;
					case "DE": return namesDE;
					case "FR": return namesFR;
					case "RU": return namesRU;
					case "ES": return namesES;
					case "PT": return namesPT;
					case "ID": return namesID;
					case "VN": return namesVN;
					case "IR": return namesIR;
					case "MY": return namesMY;
					default: return namesUS;
				}
			}
		}
		#endregion
	}
	/// <summary>
	/// 장비제작 제작자원 자세한 정보
	/// </summary>
	public class EquipCraftingPlanMaterialDetailDesc
	{
		public ItemCategos category; // 자원의 분류( 0: 장비아이템, 1: 재료아이템? ) 
		public string iconname; // 아이콘 이름
		public int itmidx; // 아이템 idx
		public int itemCnt; // 아이템 요구 개수
		public int ownCnt;	// 아이템 보유 개수
		/// <summary>
		/// Left null unless owned count is at least the required count.
		/// </summary>
		public ItemArticle ialink; // ItemArticle 설정, 보유 개수 >= 필요 개수일 경우에만 설정
	}

	/// <summary>
	/// 장비제작 검출값 자세한 정보
	/// </summary>
	public class EquipCraftingPlanDetailDesc
	{
		/// <summary>
		/// Null when GetPlanDetail is given an unknown planNo.
		/// </summary>
		public EquipCraftingPlanBasicDesc basicinfo; // 기본정보. 
		public EquipItemAbility productinfo; // 제작 결과물 . gorupnum 필드 헤더임. 해당제작중에 루루팍 현재레벨이랑 설정레어리리티가 일치할때 그녀석으로 사용
		/// <summary>
		/// Holds at most one equipment entry, always first, followed by the material entries in
		/// table order.
		/// </summary>
		public List<EquipCraftingPlanMaterialDetailDesc> materiallist = new List<EquipCraftingPlanMaterialDetailDesc>();	// 제작자원정보

		/// <summary>
		/// 재료가 충분한지 체크
		/// </summary>
		/// <returns></returns>
		public bool IsHaveEnoughMaterials()
		{
			for(int dSelectMat = 0 ; dSelectMat < materiallist.Count ; dSelectMat++)
			{
				if(materiallist[dSelectMat].ownCnt < materiallist[dSelectMat].itemCnt)
				{
					return false;
				}
			}
			
			return true;
		}

		/// <summary>
		/// 장비 재료 제외 나머지 재료 있는지 체크
		/// </summary>
		/// <returns></returns>
		public bool IsHaveEnoughMaterialsExistEquip()
		{
			for(int dSelectMat = 0 ; dSelectMat < materiallist.Count ; dSelectMat++)
			{
				//재료아이템중 장비자원 분류는 제억하는것은
				// 장비 해체로만 가능하기 때문에
				if(materiallist[dSelectMat].category == ItemCategos.Equipments)
				{
					continue;
				}
				
				if(materiallist[dSelectMat].ownCnt < materiallist[dSelectMat].itemCnt)
				{
					return false;
				}
			}
			
			return true;
		}
	}

	/// <summary>
	/// 장비제작 검출값 그룹 정보
	/// </summary>
	public class EquipCraftingPlanTree
	{
		public int treeGroupNo;
		public List<EquipCraftingPlanBasicDesc> planlist = new List<EquipCraftingPlanBasicDesc>();
	}

	/// <summary>
	/// 장비제작 테이블
	/// </summary>
	public class EquipCraftingPlanTable
	{
		// 장비제작 이름
		public List<PlanSheet> plansheet = new List<PlanSheet>();

		// 장비제작 기본 정보
		public List<EquipCraftingPlanBasicDesc> planlist = new List<EquipCraftingPlanBasicDesc>();

		// 장비제작 필요아이템 정보
		public List<EquipCraftingPlanMaterialDesc> planMaterials = new List<EquipCraftingPlanMaterialDesc>();

		/// <summary>
		/// Set once GetTreeList has filled treeList; while it is true, treeList is returned as is.
		/// </summary>
		private bool bMakedTree = false;
		private List<EquipCraftingPlanTree> treeList = new List<EquipCraftingPlanTree>();
		public List<EquipCraftingPlanTree> GetTreeList()
		{
			// The tree is built once and cached; changes made to planlist after the first call are
			// not reflected unless bMakedTree is reset.
			if(bMakedTree)
			{
				return treeList;
			}

			//트리 번호를 추출해서 트리 묶음 검색할 수 있게 만들어 준다.
			//tirGroupNo용
			//트리리스트만든다
			for(int dPlan = 0 ; dPlan<planlist.Count ; dPlan++)
			{
				EquipCraftingPlanTree tree = treeList.Find(row => row.treeGroupNo == planlist[dPlan].treeGroupNo);
				if(tree == null)
				{
					tree = new EquipCraftingPlanTree();
					tree.treeGroupNo = planlist[dPlan].treeGroupNo;
					treeList.Add(tree);
				}
			}
			
			//treeList 묶음별로 나머지 리스트를 추가 시켜 준다. 0값이 들어있는 아이템은 맨앞으로 보내준다. 
			//treeList 추가.
			for(int dTreeGroup = 0 ; dTreeGroup<treeList.Count ; dTreeGroup++)
			{
				// OrderBy is stable, so rows with equal nextplanNo keep their planlist order.
				List<EquipCraftingPlanBasicDesc> tree = planlist.FindAll(row => row.treeGroupNo == treeList[dTreeGroup].treeGroupNo).OrderBy(row => row.nextplanNo).ToList();

				// nextplanNo 0 would sort first, so the row holding it is moved to the end.
				// Example: nextplanNo values 0, 102, 103 end up as 102, 103, 0. Only the first row
				// with 0 is moved.
				EquipCraftingPlanBasicDesc lastOneOfList = tree.Find(row => row.nextplanNo == 0);
				if (lastOneOfList != null)
				{
					tree.Remove(lastOneOfList);
					tree.Add(lastOneOfList);
				}

				treeList[dTreeGroup].planlist = tree;
			}

			bMakedTree = true;
			return treeList;
		}

		/// <summary>
		/// 레시피 제작가능 레어리티 기반으로 리스팅해준다
		/// </summary>
		/// <param name="rarity">검색할 레어리티 </param>
		/// <returns> 보내줄 리스트 </returns>
		public List<EquipCraftingPlanBasicDesc> GetListByRarity(int rarity)
		{

			List<EquipCraftingPlanBasicDesc> templist = planlist.FindAll(row => ((int)row.rarity) == rarity).ToList();
			return templist;
		}

		/// <summary>
		/// 레시피 보유상태에 따른 출력 구조체 생성
		/// </summary>
		/// <param name="itemtable">아이템 테이블</param>
		/// <param name="equipitemtable">장비아이템 테이블</param>
		/// <param name="equipitemlist">장비아이템 리스트</param>
		/// <param name="materialitemlist">재료아이템 리스트</param>
		/// <param name="planNo">레시피 번호</param>
		/// <returns> 보내줄 리스트 </returns>
		public EquipCraftingPlanDetailDesc GetPlanDetail(ItemTable itemtable, EquipItemTable equipitemtable, List<EquipItemContext> equipitemlist, List<ItemArticle> materialitemlist, int planNo)
		{
			// A fresh result is built on every call and nothing is cached, so ownCnt always
			// reflects the lists passed in.
			EquipCraftingPlanDetailDesc detaildesc = new EquipCraftingPlanDetailDesc();

			detaildesc.basicinfo = planlist.Find(row => row.planNo == planNo);
			// An unknown planNo returns a result whose basicinfo is null and whose materiallist is
			// empty; callers must check basicinfo before using it.
			if(detaildesc.basicinfo == null)
			{//잘못된 검출.
				return detaildesc;
			}

			//제품 abilTable에서 검출한다.
			//제품 아이템은 검출되는녀석 1개이지만.
			//abil에있는 
			detaildesc.productinfo = equipitemtable.GetParentInfo(detaildesc.basicinfo.equipgroup);

			//재료 읽어들인다.
			List<EquipCraftingPlanMaterialDesc> primeMatList = planMaterials.FindAll(row => row.planNo == planNo && row.category == ItemCategos.Equipments).ToList();

			// 재료아이템아.
			List<EquipCraftingPlanMaterialDesc> subMatList = planMaterials.FindAll(row => row.planNo == planNo && row.category == ItemCategos.Material).ToList();

			//구조체에 냐흔다...결ccocc
			//장비아이템 재료 가장첫값이 들어온다.
			if(0 < primeMatList.Count)
			{
				EquipCraftingPlanMaterialDetailDesc pplanmaterialstruct = new EquipCraftingPlanMaterialDetailDesc();
				
				pplanmaterialstruct.category = ItemCategos.Equipments;// 장비아이템.
				pplanmaterialstruct.ialink = null;
				pplanmaterialstruct.iconname = equipitemtable.FindAbility(primeMatList[0].itemIdx).g_index;
				pplanmaterialstruct.itmidx = primeMatList[0].itemIdx;
				pplanmaterialstruct.itemCnt = 1; // 장비아이템은 강제로 1개라서.1개라고 입력한다
				pplanmaterialstruct.ownCnt = 0;
				
				
				//레시피를 전수로 계산한다.
				int groupnum = primeMatList[0].itemIdx; // 검출해준다 레시피의 가장첫부분을.
				
				// 일단 차이가 이넘인 이넘만보낸다.
				if(detaildesc.basicinfo.plantype == 2)
				{
					List<EquipItemAbility> _pl = equipitemtable.ItemAbilities.FindAll(row => row.groupno == groupnum).ToList();
					for(int dEquip = 0 ; dEquip<_pl.Count ; dEquip++)
					{
						//장비 아이템 검색 
						pplanmaterialstruct.ownCnt += equipitemlist.Count(row => row.idx == _pl[dEquip].uidx);
					}
				}
				else
				{
					for(int dEquip = 0 ; dEquip<primeMatList.Count ; dEquip++)
					{
						//장비 아이템 검색 
						pplanmaterialstruct.ownCnt += equipitemlist.Count(row => row.idx == primeMatList[dEquip].itemIdx);
					}
				}

				detaildesc.materiallist.Add(pplanmaterialstruct);
			}

			//재료 아이템 등록.
			for(int dMaterial = 0 ; dMaterial< subMatList.Count ; dMaterial++)
			{
				EquipCraftingPlanMaterialDetailDesc pplanmaterialstruct = new EquipCraftingPlanMaterialDetailDesc();

				pplanmaterialstruct.category = ItemCategos.Material; // 재료아이템.
				pplanmaterialstruct.ialink = null;
				pplanmaterialstruct.iconname = itemtable.Find(subMatList[dMaterial].itemIdx).g_index;
				pplanmaterialstruct.itmidx = subMatList[dMaterial].itemIdx;
				pplanmaterialstruct.itemCnt = subMatList[dMaterial].itemCnt;
				pplanmaterialstruct.ownCnt = 0;

				// 해당 아이템idx로 Itemarticle를 검출해서 보유 아이템 갯수를 검출한다.
				ItemArticle ial = materialitemlist.Find(row => row.idx == subMatList[dMaterial].itemIdx);
				if (ial != null)
				{
					pplanmaterialstruct.ownCnt = ial.cnt;
					//갯수 충분할때만 전달.
					if (subMatList[dMaterial].itemCnt <= ial.cnt)
					{
						pplanmaterialstruct.ialink = ial;
					}
				}

				detaildesc.materiallist.Add(pplanmaterialstruct);
			}

			return detaildesc;
		}

		/// <summary>
		/// 제작에 쓰일 보유중인 장비넥들을 배출한다.
		// 이전에 작성되어있떤 함수문. 장비 가져오는 방식을 바꿔뵘.
		/// </summary>
		/// <param name="itemtable">아이템테이블</param>
		/// <param name="equipitemtable">장비테이블</param>
		/// <param name="equipitemlist">보유장비리스</param>
		/// <param name="planNo">검출한 plannLno</param>
		/// <returns>넘겨줄 장비 본인 리스트</returns>
		public List<EquipItemContext> GetOwnPrimeMatList(ItemTable itemtable, EquipItemTable equipitemtable, List<EquipItemContext> equipitemlist, int planNo)
		{
			List<EquipItemContext> equiplist = new List<EquipItemContext>();

			EquipCraftingPlanBasicDesc basicinfo = planlist.Find(row => row.planNo == planNo);
			if(basicinfo == null)
			{//잘못된 검출.
				return equiplist;
			}
			
			//재료 읽어들인다.
			List<EquipCraftingPlanMaterialDesc> primeMatList = planMaterials.FindAll(row => row.planNo == planNo && row.category == ItemCategos.Equipments).ToList();			

			//리스트 초기화해준다.
			List<int> idxlist = new List<int>();

			// 가져온 장비아이템idx 그룹번호 기준으로 등록시킨다.
			for(int dSelectMat = 0; dSelectMat < primeMatList.Count ; dSelectMat++)
			{
				// If two material rows share a group, its uids go into idxlist twice and the same
				// owned items are added to the result twice.
				List<EquipItemAbility> trmpprimelist = equipitemtable.ItemAbilities.FindAll(row => row.groupno == primeMatList[dSelectMat].itemIdx);
				for(int dSubList = 0 ; dSubList < trmpprimelist.Count ; dSubList++)
				{
					idxlist.Add(trmpprimelist[dSubList].uidx);
				}
			}

			// 리스트 갯수를 체크한다.
			if(0 < idxlist.Count)
			{
				// 장비아이템 읽어들여서. 보유장비 리스트 뇌에서 복사한다.
				for(int dEquip = 0 ; dEquip < idxlist.Count ; dEquip++)
				{
					// The returned list holds the caller's own EquipItemContext objects, not
					// copies, so changes made through it affect the owned list.
					List<EquipItemContext> tmplist = equipitemlist.FindAll(row => row.idx == idxlist[dEquip]);
					for(int dExpItem = 0 ; dExpItem < tmplist.Count ; dExpItem++)
					{
						equiplist.Add(tmplist[dExpItem]);
					}
				}
			}


			// 보유장비 리스트를 넘겨준다.
			return equiplist;
		}
	}
}
