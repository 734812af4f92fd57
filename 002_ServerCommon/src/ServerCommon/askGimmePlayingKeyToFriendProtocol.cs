/*
 * Asks one friend for a playing key; the result returns the friend id and the remaining ask timer.
 */
namespace ServerCommon
{
	public class AskGimmePlayingKeyToFriendRequestParameter : ClientProtocolGenenal
	{
		public long who_idx;
		public FriendCategory category;
	}

	public class AskGimmePlayingKeyToFriendResultParameter
	{
		public long friend_accidx;
		public int remainAskKeyTime;
	}
}
