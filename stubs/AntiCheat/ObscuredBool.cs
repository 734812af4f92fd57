// Stand-in for CodeStage Anti-Cheat Toolkit's ObscuredBool: a bool kept as a number XORed with the key current when it was set.
namespace CodeStage.AntiCheat.ObscuredTypes
{
    public struct ObscuredBool
    {
        private static byte cryptoKey = (byte)new System.Random().Next(256);

        private byte currentCryptoKey;
        private int hiddenValue;

        private ObscuredBool(bool value)
        {
            currentCryptoKey = cryptoKey;
            hiddenValue = (value ? 1 : 0) ^ currentCryptoKey;
        }

        /// <summary>Values set from now on are kept under this key; values already set keep theirs.</summary>
        public static void SetNewCryptoKey(byte newKey)
        {
            cryptoKey = newKey;
        }

        private bool GetDecrypted()
        {
            return (hiddenValue ^ currentCryptoKey) != 0;
        }

        public static implicit operator ObscuredBool(bool value) { return new ObscuredBool(value); }
        public static implicit operator bool(ObscuredBool value) { return value.GetDecrypted(); }

        public override string ToString() { return GetDecrypted().ToString(); }
    }
}
