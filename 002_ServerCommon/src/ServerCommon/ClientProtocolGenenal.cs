/*
 * Fields shared by the request classes that derive from this one; each new instance copies
 * SeqNumber.n into sq and then increments it, with country and language defaulting to KR and kor.
 */
namespace ServerCommon
{
	public class ClientProtocolGenenal
	{
		public int sq = SeqNumber.n++;
		public string countryCode = "KR";
		public string langCode = "kor";
		public string sessionKey = string.Empty;
		public string ctoken;
		public string version;
	}
}
