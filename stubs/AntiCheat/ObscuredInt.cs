// Stand-in for CodeStage Anti-Cheat Toolkit's ObscuredInt: an int kept XORed with the key current when it was set.
namespace CodeStage.AntiCheat.ObscuredTypes
{
    public struct ObscuredInt
    {
        private static int cryptoKey = new System.Random().Next();

        private int currentCryptoKey;
        private int hiddenValue;

        private ObscuredInt(int value)
        {
            currentCryptoKey = cryptoKey;
            hiddenValue = value ^ currentCryptoKey;
        }

        /// <summary>Values set from now on are kept under this key; values already set keep theirs.</summary>
        public static void SetNewCryptoKey(int newKey)
        {
            cryptoKey = newKey;
        }

        private int GetDecrypted()
        {
            return hiddenValue ^ currentCryptoKey;
        }

        public static implicit operator ObscuredInt(int value) { return new ObscuredInt(value); }
        public static implicit operator int(ObscuredInt value) { return value.GetDecrypted(); }

        public override string ToString() { return GetDecrypted().ToString(); }
    }
}
