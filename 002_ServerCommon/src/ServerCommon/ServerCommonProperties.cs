namespace ServerCommon
{
    public class ServerCommonProperties
    {
        /// <summary>
        /// Static and mutable, so every user in the process sees one shared value.
        /// </summary>
        public static string country = "US";//서버 설치 국가코드
    }
}
