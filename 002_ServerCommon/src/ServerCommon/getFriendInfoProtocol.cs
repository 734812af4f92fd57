/*
 * Fetches one friend's overview by who_idx and category.
 */
namespace ServerCommon
{
	public class GetFriendInfoRequestParameter : ClientProtocolGenenal
	{
		public long who_idx;
		public int category;
	}

	public class GetFriendInfoResultParameter
	{
		public FriendOverviewInfo basicinfo = new FriendOverviewInfo();
	}
}
