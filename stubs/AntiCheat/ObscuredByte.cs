// Stand-in for CodeStage Anti-Cheat Toolkit's ObscuredByte: a byte kept XORed with the key current when it was set.
namespace CodeStage.AntiCheat.ObscuredTypes
{
    public struct ObscuredByte
    {
        private static byte cryptoKey = (byte)new System.Random().Next(256);

        private byte currentCryptoKey;
        private byte hiddenValue;

        private ObscuredByte(byte value)
        {
            currentCryptoKey = cryptoKey;
            hiddenValue = (byte)(value ^ currentCryptoKey);
        }

        /// <summary>Values set from now on are kept under this key; values already set keep theirs.</summary>
        public static void SetNewCryptoKey(byte newKey)
        {
            cryptoKey = newKey;
        }

        private byte GetDecrypted()
        {
            return (byte)(hiddenValue ^ currentCryptoKey);
        }

        public static implicit operator ObscuredByte(byte value) { return new ObscuredByte(value); }
        public static implicit operator byte(ObscuredByte value) { return value.GetDecrypted(); }

        public override string ToString() { return GetDecrypted().ToString(); }
    }
}
