/*
 * Returns the player's piece list for a request holding only the shared client fields.
 */
using System.Collections.Generic;

namespace ServerCommon.PieceExchange
{
	public class PieceExchange_GetRequestParameter : ClientProtocolGenenal
	{
	}

	public class PieceExchange_GetResultParameter
	{
		public List<ItemArticle> piecelist = new List<ItemArticle>();
	}
}
