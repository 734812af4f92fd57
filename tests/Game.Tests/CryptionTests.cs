/*
 * Checks that Cryption's text sealing reverses: a receiver rebuilt from the sender's Base64 key
 * and IV decrypts the sender's output. It also checks that the hex form converts both ways.
 */
using MyServerLibCP4;
using Xunit;

namespace Game.Tests
{
    public class CryptionTests
    {
        [Fact]
        public void TextEncryptedWithOneKeyDecryptsWithTheSameKeyAndIV()
        {
            Cryption sender = new Cryption();
            string body = "{\"UserIdx\":42,\"Name\":\"테스트\"}";
            string sealedBody = sender.Encrypt(body);

            Assert.NotEqual(body, sealedBody);
            // The receiver shares only the two Base64 strings with the sender, so these alone must
            // carry the whole key and IV.
            Cryption receiver = new Cryption(sender.KeyBase64String, sender.IVBase64String);
            Assert.Equal(body, receiver.Decrypt(sealedBody));
        }

        [Fact]
        public void HexFormRoundTripsUnicodeText()
        {
            string hex = Cryption.ConvertStringToHex("A가");
            // Each character becomes its two UTF-16 little-endian bytes: A (U+0041) gives 41 00,
            // and 가 (U+AC00) gives 00 ac.
            Assert.Equal("410000ac", hex);
            Assert.Equal("A가", Cryption.ConvertHexToString(hex));
        }
    }
}
