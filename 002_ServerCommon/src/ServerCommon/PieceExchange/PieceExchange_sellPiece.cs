/*
 * Sells cnt pieces of one pieceidx and returns the gold added, finances and the updated piece
 * list.
 */
using System.Collections.Generic;

namespace ServerCommon.PieceExchange
{
	public class PieceExchange_SellPieceRequestParameter : ClientProtocolGenenal
	{
		public int pieceidx;
		public int cnt;
	}

	public class PieceExchange_SellPieceResultParameter
	{
		public int addGold;
		public FinanceParameter finance = new FinanceParameter();
		public List<ItemArticle> piecelist = new List<ItemArticle>();
	}
}
