/*
 * Request and reply for a defense shop purchase: the client sends productno, and the reply echoes
 * it along with the season state, points spent, new balances and the reward granted.
 */
using ServerCommon;

namespace ServerCommon.DefenseWorld
{
	/////////////// Start REQ & ACK /////////////////
	public class BuyDefenseShopProductRequestParameter : ClientProtocolGenenal
	{
		public int productno;
	}

	public class BuyDefenseShopProductResultParameter
	{
		public DefenseWorldState seasonstate;
		public int seasonstateRemaintime;
		public int spendPoint;
		public PlayerDefenseFinance defenseFinance = new PlayerDefenseFinance();
		public int productno;
		public RewardValueDesc buywhat = new RewardValueDesc();
	}

}
