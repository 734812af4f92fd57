/*
 * Gives daily keys to a list of friend ids; the result has no fields.
 */
using System.Collections.Generic;

namespace ServerCommon
{
	public class GiveDailyPlayingKeyToFriendRequestParameter : ClientProtocolGenenal
	{
		public List<long> list = new List<long>();
	}

	public class GiveDailyPlayingKeyToFriendResultParameter
	{
	}
}
