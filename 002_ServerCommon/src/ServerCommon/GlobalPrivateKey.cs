/*
 * Holds a static key string and IV string that are shared and writable process-wide.
 */
namespace ServerCommon
{
    public class GlobalPrivateKey
    {
        public static string key = @"YOUR_BASE64_KEY";
        public static string iv = @"YOUR_BASE64_IV";
    }
}
