/*
 * Row types for the mileage shop: mileage tiers, products bought with mileage, and drop rows that
 * share a dropidx with products. Properties turn stored columns into enums.
 */
using System;
using System.Collections.Generic;

namespace ServerCommon.DataTables
{
	public class ShopExMileageTable
	{
        public enum ProductGrade
        {
            S, A, B
        }

        public class MileageInfo
        {
            public int uidx;
            public string rewardType;
            public int accpoint;
            public RewardType RewardType
            {
                // Enum.Parse matches the stored text against RewardType names, or a numeric
                // string, case-sensitively. It throws when nothing matches, and the text is parsed
                // again on every read.
                get { return (RewardType)Enum.Parse(typeof(RewardType), this.rewardType); }
            }
        }

        public class ProductInfo
        {
            public int boxidx;
            public int orderid;
            public int spend_mileage;
            public int dropidx;
            public string grade;
            public string iconName;

            public ProductGrade Grade
            {
                // grade must be "S", "A" or "B", or Enum.Parse throws.
                get { return (ProductGrade)Enum.Parse(typeof(ProductGrade), this.grade); }
            }
        }

        public class DropListInfo
        {
            public int dropidx;
            public int orderid;
            public int hit_rarity;
            public int rewardtype;
            public int v1;
            public int v2;
            public int v3;

            public RewardType RewardType
            {
                // Casts the stored number without checking it, so a number with no RewardType
                // member still yields a value and does not raise an error.
                get { return (RewardType)this.rewardtype; }
            }
        }

        public List<MileageInfo> mileageinfo = new List<MileageInfo>();        
        public List<ProductInfo> products = new List<ProductInfo>();
        public List<DropListInfo> droplist = new List<DropListInfo>();
	}
}
