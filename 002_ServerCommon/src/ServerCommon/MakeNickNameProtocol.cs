/*
 * Nickname request with only the shared client fields, answered by a single string.
 */
namespace ServerCommon
{
	public class MakeNickNameRequestParameter : ClientProtocolGenenal
	{

	}

	public class MakeNickNameResultParameter
	{
		public string nickname;
	}
}
