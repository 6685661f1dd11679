/*
 * Encrypts a string with DES and returns Base64 text, and reverses that; the ASCII bytes of the
 * key string serve as both key and IV. Plain text is handled as UTF-16, so both methods must be
 * given the same key to round-trip.
 */
using System;
using System.Text;
using System.IO;
using System.Security.Cryptography;

namespace Quest.Compare.General.Sys
{
	public class CryptoHelper
	{		
		public static string EncryptData(string strKey, string strData)
		{
			string strRetVal;
			DESCryptoServiceProvider des = new DESCryptoServiceProvider();

			//
			//Put the input string into the byte array
			//

			byte[] inputByteArray;
			byte[] keyByteArray;
			byte[] outputByteArray;
			System.IO.MemoryStream ms;
			CryptoStream cs;

			keyByteArray = System.Text.Encoding.ASCII.GetBytes(strKey);
			// DES takes an 8-byte key and IV, so a key string of any other ASCII length makes
			// these setters throw.
			des.Key = keyByteArray;
			des.IV = keyByteArray;

			//
			//Create the encryptor
			//
			ICryptoTransform desencrypt = des.CreateEncryptor();

			ms = new MemoryStream();
			cs = new CryptoStream(ms, desencrypt, CryptoStreamMode.Write);

			inputByteArray = System.Text.Encoding.Unicode.GetBytes(strData);
			try
			{
				cs.Write(inputByteArray, 0, inputByteArray.Length);
			}
			catch (Exception ex)
			{
                // Rethrown as a plain Exception carrying only the message, so the original
                // exception type and stack trace are lost.
                throw new Exception(ex.Message);
			}

			// Writes the padded final block; only after this does the memory stream hold the
			// complete ciphertext.
			cs.FlushFinalBlock();

			if (ms.Length == 0)
			{
				strRetVal = "";
			}
			else
			{
				outputByteArray = ms.ToArray();
				//
				//Convert into the Base64 string.
				//
				strRetVal = System.Convert.ToBase64String(outputByteArray, 0, outputByteArray.Length);
			}

			try
			{
				// Closing the CryptoStream also closes the MemoryStream, which is why the output
				// is read before this.
				cs.Close();
			}
			catch (Exception ex)
			{                
                throw new Exception(ex.Message);
			}

			return strRetVal;
		}


		public static string DecryptData(string strKey, string strData)
		{
			string result;
			DESCryptoServiceProvider des = new DESCryptoServiceProvider();

			byte[] inputByteArray;
			byte[] keyByteArray;
			System.IO.MemoryStream ms;
			CryptoStream cs;

			keyByteArray = System.Text.Encoding.ASCII.GetBytes(strKey);
			des.Key = keyByteArray;
			des.IV = keyByteArray;

			//
			//Create the decryptor
			//
			ICryptoTransform desdecrypt = des.CreateDecryptor();

			ms = new MemoryStream();
			cs = new CryptoStream(ms, desdecrypt, CryptoStreamMode.Write);

			//
			//Process the input
			//
			char[] charInputByteArray;
			charInputByteArray = strData.ToCharArray();
			// Throws FormatException if strData is not valid Base64.
			inputByteArray = System.Convert.FromBase64CharArray(charInputByteArray, 0, charInputByteArray.Length);
			try
			{
				cs.Write(inputByteArray, 0, inputByteArray.Length);
			}
			catch (Exception ex)
			{
                throw new Exception(ex.Message);
			}

			// A wrong key or damaged input can surface here as a CryptographicException, which is
			// not wrapped.
			cs.FlushFinalBlock();

			UnicodeEncoding u = new UnicodeEncoding();

			result = u.GetString(ms.ToArray());

			try
			{
				cs.Close();
			}
			catch (Exception ex)
			{
                throw new Exception(ex.Message);
			}

			return result;
		}
	}
}
