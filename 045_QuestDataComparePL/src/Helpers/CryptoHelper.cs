/*
 * Encrypts and decrypts strings with DES, using the ASCII bytes of one key string as both key and
 * IV. Text goes in as UTF-16 bytes, passes through a CryptoStream into a memory buffer and comes
 * out as Base64. DecryptData reverses EncryptData only when it is given the same key.
 */
using System;
using System.Text;
using System.Security.Cryptography;
using System.IO;

namespace Quest.DataCompare.PL.Helpers
{
    public class CryptoHelper
    {
        public static string EncryptData(string strKey, string strData)
        {
            string base64 = null;

            DESCryptoServiceProvider des = new DESCryptoServiceProvider();
            // The key string must encode to exactly 8 ASCII bytes, the DES key and block size; any
            // other length makes these assignments throw.
            des.Key = System.Text.Encoding.ASCII.GetBytes(strKey);
            des.IV = System.Text.Encoding.ASCII.GetBytes(strKey);

            ICryptoTransform encryptor = des.CreateEncryptor();
            System.IO.MemoryStream memoryStream = new System.IO.MemoryStream();
            CryptoStream cryptoStream = new CryptoStream(memoryStream, encryptor, CryptoStreamMode.Write);

            // Encoding.Unicode gives two bytes per character, so "abcd" becomes 8 bytes, one DES
            // block before padding.
            byte[] buffer = System.Text.Encoding.Unicode.GetBytes(strData);
            try
            {
                cryptoStream.Write(buffer, 0, buffer.Length);
            }
            catch (System.Exception e)
            {
                // Rewrapping keeps only the message, so callers see a plain Exception rather than
                // the original exception type or stack.
                throw new System.Exception(e.Message);
            }

            // Writes the final padded block; without it the last partial block would never reach
            // memoryStream.
            cryptoStream.FlushFinalBlock();

            if (memoryStream.Length == 0)
            {
                base64 = "";
            }
            else
            {
                byte[] baOutput = memoryStream.ToArray();
                base64 = System.Convert.ToBase64String(baOutput, 0, baOutput.Length);
            }

            try
            {
                cryptoStream.Close();
            }
            catch (System.Exception e)
            {
                throw new System.Exception(e.Message);
            }

            return base64;
        }

        public static string DecryptData(string strKey, string strData)
        {
            string result = null;

            DESCryptoServiceProvider des = new DESCryptoServiceProvider();
            des.Key = System.Text.Encoding.ASCII.GetBytes(strKey);
            des.IV = System.Text.Encoding.ASCII.GetBytes(strKey);

            ICryptoTransform decryptor = des.CreateDecryptor();
            System.IO.MemoryStream memoryStream = new System.IO.MemoryStream();
            CryptoStream cryptoStream = new CryptoStream(memoryStream, decryptor, CryptoStreamMode.Write);

            char[] charArray = strData.ToCharArray();
            // The input must be valid Base64, otherwise FromBase64CharArray throws a
            // FormatException before any decryption.
            byte[] buffer = System.Convert.FromBase64CharArray(charArray, 0, charArray.Length);
            try
            {
                cryptoStream.Write(buffer, 0, buffer.Length);
            }
            catch (System.Exception e)
            {
                throw new System.Exception(e.Message);
            }

            cryptoStream.FlushFinalBlock();

            System.Text.UnicodeEncoding UnicodeEncoder = new System.Text.UnicodeEncoding();
            // Decodes as UTF-16 to match the encoding used in EncryptData.
            result = UnicodeEncoder.GetString(memoryStream.ToArray());

            try
            {
                cryptoStream.Close();
            }
            catch (System.Exception e)
            {
                throw new System.Exception(e.Message);
            }

            return result;
        }
    }
}
