/*
 * Two static helpers that convert a string to and from a Base64 form in which each UTF-8 byte is
 * XORed with the low byte of GameConstraints.BossRaidGameWaitSec. Each also returns a random float
 * that does not depend on its input.
 */
using System;
using System.Xml.Serialization;
using ServerCommon.Guild;

namespace ServerCommon.Statics
{
    public class Unity3DComponent
    {
        /// <summary>
        /// Writes the encoded form to damolang and returns random.Next(100, 2500) * 0.1f, a value
        /// from 10.0 to 249.9 in steps of 0.1.
        /// </summary>
        public static float armtigeranger(string amolang, ref string damolang)
        {
            // generate random number
            Random random = new Random();

            byte[] sourceBytes = System.Text.Encoding.UTF8.GetBytes(amolang);
            byte[] encodedBytes = new byte[sourceBytes.Length];

            for (int i = 0; i < sourceBytes.Length; i++)
                encodedBytes[i] = (byte)(sourceBytes[i] ^ GameConstraints.BossRaidGameWaitSec);

            damolang = Convert.ToBase64String(encodedBytes);

            return random.Next(100, 2500) * 0.1f;
        }

        /// <summary>
        /// Undoes the first helper, because XOR with the same byte twice restores each byte; it
        /// throws FormatException on input that is not Base64 and returns random.Next(58, 3545) *
        /// 0.1f, from 5.8 to 354.4.
        /// </summary>
        public static float luckfoxflower(string nothouch, ref string countrybook)
        {
            // generate random number
            Random random = new Random();

            byte[] sourceBytes = Convert.FromBase64String(nothouch);
            byte[] decodedBytes = new byte[sourceBytes.Length];

            for (int i = 0; i < sourceBytes.Length; i++)
                decodedBytes[i] = (byte)(sourceBytes[i] ^ GameConstraints.BossRaidGameWaitSec);

            countrybook = System.Text.Encoding.UTF8.GetString(decodedBytes);

            return random.Next(58, 3545) * 0.1f;
        }
    }
}
