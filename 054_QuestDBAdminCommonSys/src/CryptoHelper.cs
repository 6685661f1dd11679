/*
 * Encrypts a string with DES and returns Base64 text, and decrypts such text back to a string.
 * Both directions derive the key and the IV from the same ASCII bytes of strKey, so the same key
 * string must be used for both. Text is handled as UTF-16 bytes before encryption and after
 * decryption.
 */
using System;
using System.IO;
using System.Text;
using System.Security.Cryptography;

namespace Quest.DBAdmin.Common.Sys
{
	/// <summary>
	/// Encrypts and Decript password.
	/// </summary>
	public class CryptoHelper
	{
		#region Encrypts a string 
		/// <summary>
		/// Encrypts a string according the key 
		/// </summary> 
		/// <param name="strKey">Encrypt key</param> 
		/// <param name="strData">string to encrypt</param> 
		public static string EncryptData(string strKey, string strData) 
		{ 
			string strResult; 
			DESCryptoServiceProvider objDESCrypto = 
				new DESCryptoServiceProvider(); 
			// DES takes exactly 8 bytes for both Key and IV, so strKey must be 8 ASCII characters
			// or these setters throw.
			objDESCrypto.Key = System.Text.Encoding.ASCII.GetBytes(strKey); 
			objDESCrypto.IV = System.Text.Encoding.ASCII.GetBytes(strKey); 
			ICryptoTransform objTransform = objDESCrypto.CreateEncryptor(); 
			MemoryStream objMemStrm = new MemoryStream(); 
			CryptoStream objCryptStrm = 
				new CryptoStream(objMemStrm, objTransform, CryptoStreamMode.Write); 
			byte[] bytIn = System.Text.Encoding.Unicode.GetBytes(strData); 

			try 
			{ 
				objCryptStrm.Write(bytIn, 0, bytIn.Length); 
			} 
			catch(Exception ex) 
			{ 
				// Rethrowing as a plain Exception keeps only the message; the original exception
				// type and stack trace are lost.
				throw new Exception( ex.Message ); 
			} 
			objCryptStrm.FlushFinalBlock(); 
			if(objMemStrm.Length == 0L) 
			{ 
				strResult = ""; 
			} 
			else 
			{ 
				byte[] bytOut = objMemStrm.ToArray(); 
				// The provider's default padding makes the ciphertext a multiple of 8 bytes, which
				// Base64 then encodes as text.
				strResult = Convert.ToBase64String (bytOut, 0, bytOut.Length ); 
			} 
			try 
			{ 
				objCryptStrm.Close(); 
			} 
			catch(Exception ex) 
			{ 
				throw new Exception( ex.Message ); 
			} 
			return strResult; 
		} 

		#endregion 
		#region Decrypts a string 

		/// <summary> 
		/// Decrypts a string according to a key 
		/// </summary> 
		/// <param name="strKey">Decrypt key</param> 
		/// <param name="strData">String to decrypt</param> 
		public static string DecryptData(string strKey, string strData) 
		{ 
			string strResult; 
			DESCryptoServiceProvider objDESCrypto = 
				new DESCryptoServiceProvider(); 
			objDESCrypto.Key = System.Text.Encoding.ASCII.GetBytes(strKey); 
			objDESCrypto.IV = System.Text.Encoding.ASCII.GetBytes(strKey); 
			ICryptoTransform objTransform = objDESCrypto.CreateDecryptor(); 
			MemoryStream objMemStrm = new MemoryStream(); 
			CryptoStream objCryptStrm = 
				new CryptoStream(objMemStrm, objTransform, CryptoStreamMode.Write); 
			char[] chrIn = strData.ToCharArray(); 
			// Input that is not valid Base64 throws FormatException here, outside the try blocks.
			byte[] bytIn = Convert.FromBase64CharArray(chrIn, 0, chrIn.Length); 
			try 
			{ 
				objCryptStrm.Write(bytIn, 0, bytIn.Length); 
			} 
			catch(Exception ex) 
			{ 
				throw new Exception( ex.Message ); 
			} 

			// Padding is checked and removed at this call, so a wrong key or damaged input
			// typically fails here.
			objCryptStrm.FlushFinalBlock(); 
			UnicodeEncoding objEncoding = new UnicodeEncoding(); 
			strResult = objEncoding.GetString(objMemStrm.ToArray()); 
			try 
			{ 
				objCryptStrm.Close(); 
			} 
			catch(Exception ex) 
			{ 
				throw new Exception( ex.Message ); 
			} 
			return strResult; 
		} 
		#endregion 


	} // class CryptoHelper



}
