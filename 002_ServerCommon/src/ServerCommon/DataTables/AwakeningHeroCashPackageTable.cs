using System.Collections.Generic;

namespace ServerCommon.DataTables {
	/// <summary>
	/// Packages link to a reward group by reward_groupid, and that group lists target heroes and
	/// extra rewards.
	/// </summary>
	public class AwakeningHeroCashPackageTable {
		public List<ProductInfo> product = new List<ProductInfo>();		//각성계약서 패키지 상품 구분
		public List<HeroListInfo> herolist = new List<HeroListInfo>();	//지급대상 우선 그룹
		public List<BonusInfo> bonus = new List<BonusInfo>();			//지급 추가 보상

		public class ProductInfo {
			public int pIdx;						//상품 index
			public int reward_groupid;			//보상 그룹 ID
		}

		public class HeroListInfo {
			public int reward_groupid;			//보상 그룹 ID
			public int heroidx;					//대상영웅ID
		}

		public class BonusInfo {
			public int reward_groupid;			//보상 그룹 ID
			public int rewardtype;				//대체지급 컨텐츠
			public int v1;						//값1
			public int v2;						//값2
			public int v3;						//값3

			/// <summary>
			/// Casts the raw integer with no range check, so unknown numbers produce unnamed
			/// RewardType values.
			/// </summary>
			public RewardType RewardType {
				get {
					return (RewardType)rewardtype;
				}
			}
		}

		/// <summary>
		/// Returns every hero row in the group in table order, or an empty list.
		/// </summary>
		public List<HeroListInfo> GetHeroList(int _reward_groupid) {
			List<HeroListInfo> heroList = this.herolist.FindAll(row => row.reward_groupid == _reward_groupid);
			return heroList;
		}

		/// <summary>
		/// Returns every bonus row in the group, or an empty list.
		/// </summary>
		public List<BonusInfo> GetBonusList(int _reward_groupid) {
			List<BonusInfo> bonusList = this.bonus.FindAll(row => row.reward_groupid == _reward_groupid);
			return bonusList;
		}
	}
}
