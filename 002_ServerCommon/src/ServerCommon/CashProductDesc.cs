using UnityEngine;

namespace ServerCommon
{
	/// <summary>
	/// Store product entry shared by client and server. managedidx is the server-side key, while
	/// productid is the store-side key.
	/// </summary>
	public class CashProductDesc
	{
		/// <summary>
		/// Defaults to zero until the server fills it.
		/// </summary>
		public int no = 0;
		/// <summary>
		/// <see cref="ServerCommon.EFINANCE_MARKET_TYPE"/>
		/// </summary>
		public int markettype = 0;
		/// <summary>
		/// UnityEngine.Purchasing 에서 쓰는 이름 (예: 인앱만 해당하고 애드 팜은 해당 사항 없는 값). 애드 팜 유저가 무료로 받는 제품의 경우
		/// 빈 문자열.
		/// </summary>
		public string marketname;
		/// <summary>
		/// Sent as given. No default, so it may be null.
		/// </summary>
		public string appid;
		/// <summary>
		/// 제품 식별 ID.
		/// </summary>
		public string productid;
		/// <summary>
		/// 가격 (예: $4.99). 클라이언트가 결제 창을 띄운 시점에는 클라이언트가 아는 값, 서버가 PSEQ 만들 때 보낸 값, 애드 팜의 결제 내역을 검증할 때 애드 팜
		/// 서버에서 보내온 값, 세 개의 값이 모두 일치하는지 확인한다고 한다.
		/// </summary>
		public string price;
		/// <summary>
		/// 제품 이름 (데이터 시트의 이름과 같은 값).
		/// </summary>
		public string title;
		/// <summary>
		/// 강화석 수. 클라이언트는 보상 팝업을 띄우기 위해 사용하고, 서버는 치트 등을 막기 위해 사용한다고 한다.
		/// </summary>
		public int gem = 0;
		/// <summary>
		/// 서버에서 사용하는 제품 ID.
		/// </summary>
		public int managedidx = 0;

		/// <summary>
		/// Display string for the client. It is not initialized and may be null.
		/// </summary>
		public string productstringforclient;
	}
}
