/*
 * Purchase of one vendor slot: the request echoes the chosen PersonalVendorProduct, and the result
 * returns the updated slot list, the reward bought, and a separate list for each kind of holding
 * that was granted or changed.
 */
using System.Collections.Generic;

using ServerCommon.Runes;

namespace ServerCommon.PersonalVendor
{
	public class PersonalVendor_BuyProductRequestParameter : ClientProtocolGenenal
	{
		public PersonalVendorProduct buyproduct = new PersonalVendorProduct();
	}

	public class PersonalVendor_BuyProductResultParameter
	{
		/// <summary>
		/// Sent with the same refresh cooldown and refreshDia fields that the list and refresh
		/// results carry.
		/// </summary>
		public bool bRefresh;
		public int remainRefreshCoolTimesecs;
		public int refreshDia;
		public List<PersonalVendorProduct> products = new List<PersonalVendorProduct>();
		public RewardValueDesc boughtProduct = new RewardValueDesc();

		public List<Numeric32> successMissionList = new List<Numeric32>();
		
		public List<HeroCompanion> addheroes = new List<HeroCompanion>();
		public List<EquipItemContext> addEquips = new List<EquipItemContext>();
		/// <summary>
		/// A single rune object rather than a list, created empty like the other fields.
		/// </summary>
		public RuneArticle addrune = new RuneArticle();

		/// <summary>
		/// The sync lists are kept apart by holding type; every field in this result starts
		/// initialized, so none is null by default.
		/// </summary>
		public List<ItemArticle> sync_Materials = new List<ItemArticle>();
		public FinanceParameter finance = new FinanceParameter();

		public List<ItemArticle> sync_Consums = new List<ItemArticle>();
		public List<ItemArticle> sync_HeroMaterials = new List<ItemArticle>();
		public List<ItemArticle> sync_TowerPiece = new List<ItemArticle>();
	}
}
