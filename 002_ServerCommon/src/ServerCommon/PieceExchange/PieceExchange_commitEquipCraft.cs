/*
 * Equipment crafting from pieces: the request names the item to use, and the result returns
 * finances, the synced piece list and the equipment made.
 */
using System.Collections.Generic;

namespace ServerCommon.PieceExchange
{
	public class PieceExchange_CommitEquipCraftRequestParameter : ClientProtocolGenenal
	{
		public ItemArticle useItem = new ItemArticle();
	}

	public class PieceExchange_CommitEquipCraftResultParameter
	{
		public FinanceParameter finance = new FinanceParameter();
		public List<ItemArticle> sync_piecelist = new List<ItemArticle>();
		public List<EquipItemContext> add_equips = new List<EquipItemContext>();
	}
}
