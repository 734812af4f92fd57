/*
 * Takes one piece by index and returns the updated piece list, with finances in fi.
 */
using System.Collections.Generic;

namespace ServerCommon.PieceExchange
{
	public class PieceExchange_TakeRequestParameter : ClientProtocolGenenal
	{
		public int pieceidx;
	}

	public class PieceExchange_TakeResultParameter
	{
		public List<ItemArticle> piecelist = new List<ItemArticle>();
		public FinanceParameter fi = new FinanceParameter();
	}
}
