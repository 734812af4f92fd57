// Stand-in for CodeStage Anti-Cheat Toolkit's ObscuredString: a string's characters kept XORed with the key current when it was set.
namespace CodeStage.AntiCheat.ObscuredTypes
{
    public sealed class ObscuredString
    {
        private static string cryptoKey = new System.Random().Next().ToString();

        private readonly string currentCryptoKey;
        private readonly char[] hiddenValue;

        private ObscuredString(string value)
        {
            currentCryptoKey = cryptoKey;
            hiddenValue = Xor(value.ToCharArray(), currentCryptoKey);
        }

        /// <summary>Values set from now on are kept under this key; values already set keep theirs.</summary>
        public static void SetNewCryptoKey(string newKey)
        {
            cryptoKey = newKey;
        }

        private static char[] Xor(char[] chars, string key)
        {
            char[] result = new char[chars.Length];
            for (int i = 0; i < chars.Length; i++)
                result[i] = key.Length == 0 ? chars[i] : (char)(chars[i] ^ key[i % key.Length]);
            return result;
        }

        private string GetDecrypted()
        {
            return new string(Xor(hiddenValue, currentCryptoKey));
        }

        public static implicit operator ObscuredString(string value) { return value == null ? null : new ObscuredString(value); }
        public static implicit operator string(ObscuredString value) { return value == null ? null : value.GetDecrypted(); }

        public override string ToString() { return GetDecrypted(); }
    }
}
