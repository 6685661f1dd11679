/*
 * Turns strings into uppercase hexadecimal DES ciphertext and back, and is used for passwords
 * stored in the configuration file. The one-argument overloads build an 8-character key from the
 * application's product name, so values decrypt only under the same product name. The two-argument
 * overloads take the key directly and use it as both the DES key and the IV.
 */
using System;
using System.Text;
using System.Security.Cryptography;
using System.IO;

namespace Quest.JobManagement.ScheduledTasks.PL.Utils
{
	public class Encryption
	{
        public const string PublicKey = "<DSAKeyValue><P>/r6FTnGTbt8liKrdzNgDIV5amIBFEM8Yq41CXlMvz27A9sNmSgdn1k5gDe5z6CUM/ocaZs/B4a8DV11oYftV4lkxbDvpwYlMj0DeBPryN/smSJ+7Buh52+0/d5N3+0qQWETH2bI0XYRj9IkuED8SQULtTTTSr5HKkMWCxTWFVEU=</P><Q>4dEA1suHW0hXSiGCvFlFqQdypYs=</Q><G>Slymw0z7AwmJpE1Uxqtuaf1ZZruOV9o+BjIuDzrip87t4tI+zeUn+v4Up8AmmbZkKkVJlhyXrq0hpGc2FHZxxTmNQNt04/CL7mPprz/z5Gjeb6CVruPy+bBicwRFvQ7Edf6e+BnzqJ9CH+9+HK16ngOkNKZm6sE9gR4PcNL7v30=</G><Y>UuvzAnXGxzPSLznBRB/oEf6yjP2Pw2gUI5JOc820Fr7CxsvEDXrup9FXHKFScgaOQpSsRE6BjJal4s8NFUbXjFW9X96Dsc/MagveKo9Fhk41U7diP9FEzuiW05hhQ75Sm4RHsZE+ciS5Dun59/2WlLDavGxTCdPeL6j9v7TnOIg=</Y><J>AAAAASDLXs7FBPitl1go7CA6vfjfxT15613mH0lvN1swPpWA9jxDdiPoVFlk+T4q3x4dae4MC3NtMUE2aw0wX3oPYHKZcTARMo4ttQP/3KEw0f7pESJviXBCpL8HTSqumutjPac/BszG+ietbQBtTA==</J><Seed>BD8sHzlUhqmuexIa3MW3UXXb/VQ=</Seed><PgenCounter>ASo=</PgenCounter></DSAKeyValue>"; 
        public const string CompanyName = "LorleFen";

        /// <summary>
        /// Repeats the product name until it has at least 8 characters, takes the first 8 and
        /// reverses them. For "Abc" this goes "AbcAbcAbc", then "AbcAbcAb", then "bAcbAcbA". Eight
        /// ASCII characters give the 8 bytes a DES key needs.
        /// </summary>
        private static string GetProductKey()
        {
            string productName = System.Windows.Forms.Application.ProductName;
            System.Text.StringBuilder combined = new System.Text.StringBuilder(productName);
            while (combined.Length < 8)
            {
                combined.Append(productName);
            }
            char[] base8 = combined.ToString(0, 8).ToCharArray();
            Array.Reverse(base8);

            return new string(base8);
        }

        public static string Encrypt(string valueToEncrypt)
        {
            return Encrypt(valueToEncrypt, GetProductKey());
        }

		/// <summary>
		/// A null input gives null. The key string must encode to exactly 8 ASCII bytes, or
		/// assigning Key or IV throws. Padding always adds bytes up to the next multiple of 8: a
		/// 5-byte password gives 8 bytes (16 hex characters), and an 8-byte one gives 16 bytes (32
		/// characters).
		/// </summary>
		public static string Encrypt(string valueToEncrypt, string sKey)
		{
			if (valueToEncrypt == null)
				return null;

			DESCryptoServiceProvider key = new DESCryptoServiceProvider();
			byte[] data = System.Text.UTF8Encoding.UTF8.GetBytes(valueToEncrypt);
			key.Key = System.Text.Encoding.ASCII.GetBytes(sKey);
			key.IV = System.Text.Encoding.ASCII.GetBytes(sKey);
			MemoryStream ms = new MemoryStream();
			CryptoStream encStream = new CryptoStream(ms, key.CreateEncryptor(), CryptoStreamMode.Write);
			encStream.Write(data, 0, data.Length);
			encStream.FlushFinalBlock();

			StringBuilder sb = new StringBuilder();
			byte[] resultArray = ms.ToArray();
			foreach (byte t in resultArray)
			{
				// Writes two uppercase hex digits per byte, so 0x0A becomes "0A" and Decrypt can
				// split the text into fixed pairs.
				sb.AppendFormat("{0:X2}", t);
			}

			return sb.ToString();
		}

		public static string Decrypt(string valueToDecrypt)
		{
            return Decrypt(valueToDecrypt, GetProductKey()) ;			
		}

        /// <summary>
        /// Reverses Encrypt under the same key rules; a null input gives null.
        /// </summary>
        public static string Decrypt(string valueToDecrypt, string key)
        {

            if (valueToDecrypt == null)
                return null;

            DESCryptoServiceProvider csp = new DESCryptoServiceProvider();
            // Reads the text two characters at a time, so "0AFF" gives the bytes 0x0A and 0xFF. A
            // trailing odd character is ignored, and a pair that is not hex makes Convert.ToInt32
            // throw.
            byte[] valueToUncrypt = new byte[valueToDecrypt.Length / 2];
            int i;
            for (i = 0; i < valueToDecrypt.Length / 2; i++)
            {
                int intValueToDecrypt = Convert.ToInt32(valueToDecrypt.Substring(i * 2, 2), 16);
                valueToUncrypt[i] = (byte)intValueToDecrypt;
            }

            csp.Key = System.Text.Encoding.ASCII.GetBytes(key);
            csp.IV = System.Text.Encoding.ASCII.GetBytes(key);
            MemoryStream ms = new MemoryStream();
            CryptoStream encStream = new CryptoStream(ms, csp.CreateDecryptor(), CryptoStreamMode.Write);
            encStream.Write(valueToUncrypt, 0, valueToUncrypt.Length);
            // With a wrong key or altered text, removing the padding here can throw a
            // CryptographicException, which STServerCol.Load catches for each server.
            encStream.FlushFinalBlock();


            Byte[] resultArray = ms.ToArray();
            return System.Text.Encoding.UTF8.GetString(resultArray);
		}
	}
}
