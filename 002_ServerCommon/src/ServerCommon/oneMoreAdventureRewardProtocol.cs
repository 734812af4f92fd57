/*
 * Extra reward roll after an adventure clear: the request sends dticket and clrcode, and the
 * result returns the rolled list, selindex, the chosen reward and any hero or item granted.
 */
using System.Collections.Generic;

namespace ServerCommon
{
	public class OneMoreAdventureRewardRequestParameter : ClientProtocolGenenal
	{
		public long dticket;
		public string clrcode;
	}

	public class OneMoreAdventureRewardResultParameter
	{
		public List<RewardValueDesc> rolllist = new List<RewardValueDesc>();
		public int selindex;
		public RewardValueDesc selreward = new RewardValueDesc();

		//MID:10067 ==> 지급성공박스 송출로 대체
		public bool bSentMessageBox;
		//지급정보
		public HeroCompanion addhero;
		/// <summary>
		/// Null unless assigned, as is addhero; the other fields start initialized.
		/// </summary>
		public ItemArticle additem;
		//추가지원
		public FinanceParameter finance = new FinanceParameter();
	}
}
