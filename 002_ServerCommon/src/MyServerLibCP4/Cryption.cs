using System;
using System.Text;
using System.Security.Cryptography;
using System.IO;

namespace MyServerLibCP4
{
	/// <summary>
	/// Rijndael 암호화 알고리즘 암호화 클래스
	/// </summary> 
	public sealed class Cryption
	{
		private byte[] key;		//암호화 키
		private byte[] iv;		//초기화 벡터

		/// <summary>
		/// 생성자: 암호화 클래스를 초기화 합니다.
		/// </summary>
		public Cryption()
		{
			// Each instance gets a fresh random key and IV, so text it encrypts can only be
			// decrypted by a Cryption built from its KeyBase64String and IVBase64String.
			RijndaelManaged rm = new RijndaelManaged();

			rm.GenerateIV();
			rm.GenerateKey();

			string k = Convert.ToBase64String(rm.Key);	//암호화 키를 Base64String으로 변환
			string i = Convert.ToBase64String(rm.IV);	//초기화 벡터를 Base64String으로 변환

			// The Base64 round trip returns the same bytes that were generated.
			key = Convert.FromBase64String(k);	//변환된 암호화 키를 byte 배열로 변환
			iv = Convert.FromBase64String(i);	//변환된 초기화 벡터를 byte 배열로 변환
		}

		/// <summary>
		/// 생성자: 암호화 클래스를 초기화 합니다.
		/// </summary>
		public Cryption(string key_val, string iv_val)
		{
			// Both arguments must be valid Base64, or FormatException is thrown.
			key = Convert.FromBase64String(key_val);	//변환된 암호화 키를 byte 배열로 변환
			iv = Convert.FromBase64String(iv_val);		//변환된 초기화 벡터를 byte 배열로 변환
		}

		public string KeyBase64String
		{
			get
			{
				return Convert.ToBase64String(key);
			}
		}

		public string IVBase64String
		{
			get
			{
				return Convert.ToBase64String(iv);
			}
		}

		/// <summary>
		/// 평문을 암호화 시킵니다.
		/// </summary>
		/// <param name="s">평문(오리지날 데이터)</param>
		/// <returns>암호문</returns>
		public string Encrypt(string s)
		{
			string rt;	//반환값
			MemoryStream ms = null;
			CryptoStream cs = null;
			StreamWriter sr = null;
			RijndaelManaged rm = null;

			//Rijndael 연산에 필요한 데이터 초기화
			rm = new RijndaelManaged();
			rm.Key = key;
			rm.IV = iv;
			
			//암호화	
			ICryptoTransform ct = rm.CreateEncryptor(rm.Key, rm.IV);
			ms = new MemoryStream();
			cs = new CryptoStream(ms, ct, CryptoStreamMode.Write);
			sr = new StreamWriter(cs);
			// The writer must be closed before reading the result, because closing flushes it and
			// writes the final padded block.
			sr.Write(s);

			//자원 해제
			if(null != sr)
				sr.Close();
			if(null != cs)
				cs.Close();
			if(null != ms)
				ms.Close();
			if(null != rm)
				rm.Clear();

			// MemoryStream.ToArray still works after Close, so reading here is valid.
			rt = Convert.ToBase64String(ms.ToArray());

			return rt;
		}

		/// <summary>
		/// 암호문을 해독합니다.
		/// </summary>
		/// <param name="s">암호문</param>
		/// <returns>평문(오리지날 데이터)</returns>
		public string Decrypt(string s)
		{
			MemoryStream ms = null;
			CryptoStream cs = null;
			StreamReader sr = null;
			RijndaelManaged rm = null;
			string rt = null;

			//Rijndael 연산에 필요한 데이터 초기화
			rm = new RijndaelManaged();
			rm.Key = key;
			rm.IV = iv;
			
			//암호 해독
			ICryptoTransform ct = rm.CreateDecryptor(rm.Key, rm.IV);
			// s must be Base64 output of Encrypt made with the same key and IV.
			byte[] encrypted = Convert.FromBase64String(s);
			ms = new MemoryStream(encrypted);
			cs = new CryptoStream(ms, ct, CryptoStreamMode.Read);
			sr = new StreamReader(cs);
			rt = sr.ReadToEnd();

			//자원 해제
			if(null != sr)
				sr.Close();
			if(null != cs)
				cs.Close();
			if(null != ms)
				ms.Close();
			if(null != rm)
				rm.Clear();

			return rt;
		}

		/// <summary>
		/// 유니코드 문자열을 16진수 문자열로 반환합니다.
		/// </summary>
		/// <param name="unicodeString">유니코드 문자열</param>
		/// <returns>16진수 문자열</returns>
		public static string ConvertStringToHex(string unicodeString)
		{
			string sHexString = string.Empty;
			// Encoding.Unicode is UTF-16 little-endian, so each char becomes four hex digits, e.g.
			// "A" gives "4100".
			byte[] bytBin = System.Text.Encoding.Unicode.GetBytes(unicodeString);
			foreach (byte b in bytBin)
			{
				sHexString += string.Format("{0:x2}", b);
			}

			return sHexString;
		}

		/// <summary>
		/// 16진수 문자열을 유니코드 문자열로 반환합니다.
		/// </summary>
		/// <param name="hexString">16진수 문자열</param>
		/// <returns>유니코드 문자열</returns>
		public static string ConvertHexToString(string hexString)
		{
			// Every byte needs exactly two hex digits, so odd lengths are rejected.
			if (hexString.Length % 2 != 0)
				throw new System.ArgumentException(string.Format("The binary key cannot have an odd number of digits: {0}", hexString));

			byte[] HexAsBytes = new byte[hexString.Length / 2];
			for (int index = 0; index < HexAsBytes.Length; index++)
			{
				string byteValue = hexString.Substring(index * 2, 2);
				HexAsBytes[index] = byte.Parse(byteValue, System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture);
			}

			string unicodeString = System.Text.Encoding.Unicode.GetString(HexAsBytes,0,HexAsBytes.Length);

			return unicodeString;
		}
	}
}
