/*
 * Request for the first hero list, with a client token and a version.
 */
namespace ServerCommon
{
    public class GetFirstHeroListRequestParameter
    {
        public string ctoken;
        public string version;
    }
}
