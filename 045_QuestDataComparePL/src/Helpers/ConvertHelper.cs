using System;
using System.Text;
using System.Collections.Specialized;
using System.IO;

namespace Quest.DataCompare.PL.Helpers
{
    public abstract class ConvertHelper
    {
        protected ConvertHelper()
        {
        }
        static ConvertHelper()
        {
            
        }

        private const string HEX_PREFIX = "0x";
        private static string[] s_hexChars;
        /// <summary>
        /// Lookup table of 256 uppercase two-character hex strings, built on first access. For
        /// example, 10 maps to "0A" and 255 maps to "FF".
        /// </summary>
        public static string[] HexChars
        {
            get
            {
                if (s_hexChars == null)
                {
                    s_hexChars = new String[256];
                    for (int i = 0; i < 256; i++)
                    {
                        s_hexChars[i] = i.ToString("X2");
                    }
                }
                return s_hexChars;
            }
        }

        /// <summary>
        /// Converts Decimal to array of bytes
        /// </summary>
        /// <param name="src">Source Decimal</param>
        /// <returns>Array of Bytes</returns>
        public static byte[] DecimalToByteArray(decimal src)
        {
            // BinaryWriter writes a decimal as 16 bytes, so the result is always 16 bytes long.
            using (MemoryStream stream = new MemoryStream())
            {
                using (BinaryWriter writer = new BinaryWriter(stream))
                {
                    writer.Write(src);
                    return stream.ToArray();
                }
            }
        }

        #region BytesToHexString overloads
        /// <summary>
        /// Converts array of bytes to hexadecimal string.
        /// </summary>
        /// <param name="bytes">Byte array</param>
        /// <param name="useHexPrefix">Flag, use hex prefix or not</param>
        /// <returns>Ready string</returns>
        public static string BytesToHexString(byte[] bytes, bool useHexPrefix)
        {
            return BytesToHexString(bytes, useHexPrefix, 0, bytes.Length);
        }

        /// <summary>
        /// Converts array of bytes to hexadecimal string.
        /// </summary>
        /// <param name="bytes">Byte array</param>
        /// <param name="useHexPrefix">Flag, use hex prefix or not</param>
        /// <param name="startIndex">Begin index</param>
        /// <param name="length">Length</param>
        /// <returns>Ready string</returns>
        public static string BytesToHexString(byte[] bytes, bool useHexPrefix, int startIndex, int length)
        {
            // Out-of-range arguments are clamped instead of rejected. For example, with 4 bytes,
            // start 1 and length 10, the length becomes 3. A null array throws on bytes.Length.
            if (startIndex < 0)
            {
                startIndex = 0;
            }
            if (length > bytes.Length - startIndex)
            {
                length = bytes.Length - startIndex;
            }
            // The capacity is exact: 3 bytes with the prefix need 2*3+2 = 8 characters.
            int iCapacity = 2 * length;
            if (useHexPrefix)
            {
                iCapacity += HEX_PREFIX.Length;
            }
            StringBuilder sb = new StringBuilder(iCapacity);
            ConvertHelper.BytesToHexString(bytes, useHexPrefix, startIndex, length, sb);
            return sb.ToString();
        }

        /// <summary>
        /// Converts array of bytes to hexadecimal string.
        /// </summary>
        /// <param name="bytes">Byte array</param>
        /// <param name="useHexPrefix">Flag, use hex prefix or not</param>
        /// <param name="sb">StringBuilder for appending</param>
        public static void BytesToHexString(byte[] bytes, bool useHexPrefix, StringBuilder sb)
        {
            BytesToHexString(bytes, useHexPrefix, 0, bytes.Length, sb);
        }

        /// <summary>
        /// Converts array of bytes to hexadecimal string.
        /// </summary>
        /// <param name="bytes">Byte array</param>
        /// <param name="useHexPrefix">Flag, use hex prefix or not</param>
        /// <param name="startIndex">Begin index</param>
        /// <param name="length">Length</param>
        /// <param name="sb">StringBuilder for appending</param>
        public static void BytesToHexString(byte[] bytes, bool useHexPrefix, int startIndex, int length, StringBuilder sb)
        {
            if (startIndex < 0)
            {
                startIndex = 0;
            }
            if (length > bytes.Length - startIndex)
            {
                length = bytes.Length - startIndex;
            }
            if (useHexPrefix)
            {
                sb.Append(ConvertHelper.HEX_PREFIX);
            }
            // If length is 0 or negative, the loop does not run, and only the prefix (if any) is
            // appended.
            int to = startIndex + length - 1;
            for (int i = startIndex; i <= to; i++)
            {
                sb.Append(ConvertHelper.HexChars[(int)bytes[i]]);
            }
        }
        #endregion BytesToHexString overloads

        /// <summary>
        /// Converts byte value to binary string.
        /// </summary>
        /// <param name="value">Byte value</param>
        /// <returns>Binary string</returns>
        public static string ByteToBinString(byte value)
        {
            // Bits are written most significant first, so 5 becomes "00000101".
            char[] ch = new char[8];
            int pwr = 1;
            for (int i = ch.Length - 1; i >= 0; i--)
            {
                ch[i] = ((value & pwr) == 0) ? '0' : '1';
                pwr <<= 1;
            }
            return new String(ch);
        }
        /// <summary>
        /// Converts 32 bit integer number to array of bytes
        /// </summary>
        /// <param name="nVal">Integer number for converting</param>
        /// <param name="abyte">Array of bytes</param>
        /// <param name="nPos">Position</param>
        public static void Int32ToByteArray(int nVal, ref byte[] abyte, int nPos)
        {
            // Writes the value big-endian, starting at nPos. With an Int32Size of 4, 0x01020304
            // becomes 01 02 03 04. The caller must leave Int32Size bytes of room after nPos.
            for (int i = 0; i < Settings.Int32Size; ++i)
                abyte[nPos + i] = (byte)(nVal << (i * 8) >> ((Settings.Int32Size - 1) * 8));
        }

        /// <summary>
        /// Conversion from BYTE array to integer number
        /// </summary>
        /// <param name="abyte">array of bytes for conversion</param>
        /// <param name="nPos">position</param>
        /// <returns>Integer number</returns>
        public static int ByteArrayToInt32(ref byte[] abyte, int nPos)
        {
            int n = 0;

            // Inverse of Int32ToByteArray: the byte at nPos becomes the highest-order byte.
            for (int i = Settings.Int32Size - 1; i >= 0; --i)
                n |= abyte[nPos + Settings.Int32Size - i - 1] << (i * 8);
            return n;
        }

        /// <summary>
        /// Creates a <see cref="String"/> that contains concatenated strings from the specified 
        /// <see cref="StringCollection"/> using linebreak as a string delimeter.
        /// </summary>
        /// <param name="strings">A <see cref="StringCollection"/> that contains the strings 
        /// to concatenate.</param>
        /// <returns>String that contains concatenated strings from the specified <see cref="StringCollection"/>.</returns>
        public static string StringCollectionToString(StringCollection strings)
        {
            string result = string.Empty;

            foreach (string s in strings)
            {
                // No newline is added while the result is still empty, so leading empty strings
                // leave no blank lines.
                if (result != string.Empty)
                {
                    result += Environment.NewLine;
                }

                result += s;
            }
            return result;
        }

        /// <summary>
        /// Creates a <see cref="String"/> that contains concatenated strings from the specified 
        /// <see cref="String"/> array using linebreak as a string delimeter.
        /// </summary>
        /// <param name="strings">A <see cref="String"/> array that contains the 
        /// elements to concatenate.</param>
        /// <returns>String that contains concatenated strings from the specified <see cref="String"/> array.</returns>
        public static string StringArrayToString(string[] strings)
        {
            string result = string.Empty;

            foreach (string s in strings)
            {
                // As in StringCollectionToString, leading empty strings add no separator.
                if (result != string.Empty)
                {
                    result += Environment.NewLine;
                }

                result += s;
            }

            return result;
        }

        public static string ByteArrayToString(byte[] data)
        {
            string sResult = ConvertHelper.BytesToHexString(data, true);

            // An empty array gives "0x0" rather than a bare "0x".
            if (sResult.Length == 0)
            {
                sResult = "0x0";
            }

            return sResult;
        }

        public static string ByteArrayToStringBlob(byte[] data)
        {
            string sResult = ConvertHelper.BytesToHexString(data, false);

            // An empty array gives "0" rather than an empty string.
            if (sResult.Length == 0)
            {
                sResult = "0";
            }

            return sResult;
        }
    }
}
