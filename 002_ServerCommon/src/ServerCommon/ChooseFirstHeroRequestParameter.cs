/*
 * Request to choose the first hero, with token, version, chosen index and a session key that
 * starts empty.
 */
namespace ServerCommon
{
    public class ChooseFirstHeroRequestParameter
    {
        public string ctoken;
        public string version;
        public string sessionKey = string.Empty;
        public int chooseidx;
    }
}
