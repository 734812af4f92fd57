/*
 * Plain string pairs: SecurityNode holds a key and an IV, and FileEncryptNode holds two check
 * strings.
 */
namespace ServerCommon.Encryption
{
	public class SecurityNode
	{
		public string key;
		public string iv;
	}
	
	public class FileEncryptNode
	{
		public string checkL;
		
		public string checkD;
	}
}
