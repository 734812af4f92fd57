/*
 * Cabinet expansion: an empty request, answered by the new capacity and finances.
 */
using ServerCommon;

namespace ServerCommon.Pets
{
	public class Pet_ExpandCabinet_Request : ClientProtocolGenenal
	{

	}

	public class Pet_ExpandCabinet_Result
	{
		public int curMaxCapacity;
		public FinanceParameter finance = new FinanceParameter();
	}
}
