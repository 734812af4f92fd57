// Stand-in for CodeStage Anti-Cheat Toolkit's ObscuredLong: a long kept XORed with the key current when it was set.
namespace CodeStage.AntiCheat.ObscuredTypes
{
    public struct ObscuredLong
    {
        private static long cryptoKey = new System.Random().Next();

        private long currentCryptoKey;
        private long hiddenValue;

        private ObscuredLong(long value)
        {
            currentCryptoKey = cryptoKey;
            hiddenValue = value ^ currentCryptoKey;
        }

        /// <summary>Values set from now on are kept under this key; values already set keep theirs.</summary>
        public static void SetNewCryptoKey(long newKey)
        {
            cryptoKey = newKey;
        }

        private long GetDecrypted()
        {
            return hiddenValue ^ currentCryptoKey;
        }

        public static implicit operator ObscuredLong(long value) { return new ObscuredLong(value); }
        public static implicit operator long(ObscuredLong value) { return value.GetDecrypted(); }

        public override string ToString() { return GetDecrypted().ToString(); }
    }
}
