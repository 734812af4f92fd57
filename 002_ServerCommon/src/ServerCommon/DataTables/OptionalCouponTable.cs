/*
 * Resolves a coupon to its reward group in two steps. A scan of couponList by uidx finds the
 * coupon. A scan of couponGroupList by that coupon's gidx then finds the group, whose name comes
 * in the country's language.
 */
using System.Collections.Generic;

namespace ServerCommon.DataTables
{
    /// <summary>
    /// Optional coupons (the player picks one reward from a group): coupons by uidx, each naming
    /// its group, and the groups by gidx.
    /// </summary>
    public class OptionalCouponTable
    {
        public List<CouponDesc> couponList = new List<CouponDesc>();
        /// <summary>
        /// Several coupons may point to the same gidx. Each lookup returns the first group with
        /// that gidx.
        /// </summary>
        public List<CouponGroupDesc> couponGroupList = new List<CouponGroupDesc>();

        /// <summary>
        /// The group of coupon uidx; null when the coupon or its group is missing.
        /// </summary>
        public CouponGroupDesc FindCouponGroupDescUseUidx(int uidx)
        {
            // If a uidx repeats, the first coupon with it wins.
            CouponDesc coupon = couponList.Find(row => row.uidx == uidx);
            if (coupon == null)
            {
                // An unknown uidx stops here, before the group list is searched.
                return null;
            }
            // Example: uidx 12 whose coupon has gidx 4 returns the first group with gidx 4, or
            // null when no such group exists.
            return couponGroupList.Find(row => row.gidx == coupon.gidx);
        }

        public class CouponDesc
        {
            public int uidx;
            public int gidx;
            public OptionalCouponType type;
        }

        public class CouponGroupDesc
        {
            public int gidx;
            public string g_index;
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
            /// An unlisted or null country code falls to nameUS. A listed code returns its own
            /// column, even when that column is null.
            /// </summary>
            public string name
            {
                get
                {
                    switch (ServerCommonProperties.country)
                    {
                        case "KR": return nameKR;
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
        }
    }
}
