/*
 * Gives one friend a key; the result returns the friend id and the remaining timer.
 */
namespace ServerCommon
{
	public class GivePlayingKeyToFriendRequestParameter : ClientProtocolGenenal
	{
		public long who_idx;
		public FriendCategory category;
	}

	public class GivePlayingKeyToFriendResultParameter
	{
		public long friend_accidx;
		public int remainTime;
	}
}
