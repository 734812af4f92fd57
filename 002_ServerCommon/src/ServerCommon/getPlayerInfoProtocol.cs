using System;

namespace ServerCommon
{
	/// <summary>
	/// Active buff and seconds left before it ends.
	/// </summary>
	public class PlayerBuffDesc
	{
		public int no;
		public int remainsecs;
		/// <summary>The older name of no.</summary>
		[Newtonsoft.Json.JsonIgnore]
		public int idx { get { return no; } set { no = value; } }
	}


	// 캐릭터선택 화면등에서 노출할 플레이어정보
	public class PlayerPrimeDesc
	{
		public long accidx;
		public string nickname;
		public DateTime recentdate;

		// + 최고레벨 영웅정보 이미지를 위함... 
		// 첨부리스트 불러오기, 코스튬인덱스로 닉넥 로드
		public int maxSlotOfHeroes;
		public int maxSlotOfItems;
	}

	/// <summary>
	/// Whether a server subsystem is open to the client.
	/// </summary>
	public class ProtocolSubSystemControlDesc
	{
		public ProtocolSubSystemID id;
		public bool bOpen;
	}

	/// <summary>
	/// Daily use counter for one packet type: cur uses so far out of max.
	/// </summary>
	public class ProtocolDailyActiveLimitContext
	{
		//ProtocolDailyActiveLimitType
		public int packettype;
		public int cur;
		public int max;

		/// <summary>
		/// Kept empty so the deserializer can build the object; cur and max start at 0.
		/// </summary>
		public ProtocolDailyActiveLimitContext()
		{}

		/// <summary>
		/// Sets the limit for one packet type; cur starts at 0.
		/// </summary>
		public ProtocolDailyActiveLimitContext(int packettype, int max)
		{
			this.packettype = packettype;
			this.max = max;
		}
	}
}
