/*
 * Converts bytes to hex or binary text, packs Int32 values into byte arrays most significant byte
 * first and reads them back, and joins strings with newlines. Hex output uses a shared table of
 * two-character uppercase figures, built on first use, and an optional static prefix that every
 * caller shares.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using System.Collections;
using System.Collections.Specialized;
using Quest.Compare.General.SysInterfaces;

namespace Quest.Compare.General.Sys
{
	public abstract class ConvertHelper
	{
        private static string           m_sHexCharPrefix         = "0x";
        /// <summary>
        /// Keyed by boxed int 0 to 255, not by byte, so every lookup must pass an int.
        /// </summary>
        private static Hashtable        m_htHexFigureChars       = null;

		#region Hex-char convert staff
		
		public static Hashtable HexFigureChars
		{
			get 
			{
				if(m_htHexFigureChars == null)
				{
					//Create hash table with hex chars
					m_htHexFigureChars = new Hashtable();
					for(int i=byte.MaxValue, j=0; j<=i; ++j)
					{
						m_htHexFigureChars.Add(j, j.ToString("X2"));
					}
				}

				return m_htHexFigureChars;
			}
		}
		#endregion
		
		#region Byte converting
		
		public static string BytesToHexString(byte[] abyte, bool bUseHexPrefix)
		{
			return BytesToHexString(abyte, bUseHexPrefix, 0, abyte.Length-1);
		}

		public static string BytesToHexString(byte[] abyte, bool bUseHexPrefix, int nBeginIndex, int nEndIndex)
		{
			if(nBeginIndex < 0)
			{
				nBeginIndex = 0;
			}

			if(nEndIndex > abyte.Length-1)
			{
				nEndIndex = abyte.Length-1;
			}

			// Each byte gives two hex chars; e.g. two bytes with the prefix need 2*1*2+2 = 6
			// chars, as in 0x0AFF.
			int nCapacity = 2*Marshal.SizeOf(typeof(byte))*(nEndIndex - nBeginIndex + 1); 
			if(bUseHexPrefix)
			{
				nCapacity += ConvertHelper.HexCharPrefix.Length;
			}

			StringBuilder sbBytesAsStr = new StringBuilder(nCapacity);
			Hashtable htHexFigureChars = ConvertHelper.HexFigureChars;

			//If user use hex prefix we should add it before first hex-char of bytes string
			if(bUseHexPrefix)
			{
				sbBytesAsStr.Append(ConvertHelper.HexCharPrefix);
			}

			for(int i=nBeginIndex; i<=nEndIndex; ++i)
			{
				// The int cast matters: Hashtable compares keys with Equals and a boxed byte never
				// equals a boxed int, so the lookup would give null and nothing would be appended.
				sbBytesAsStr.Append(htHexFigureChars[(int)abyte[i]]);
			}

			return sbBytesAsStr.ToString();
		}

		public static string ByteToBinString(byte value)
		{
			char[] abit = new char[8];

			int nMedMask = 0x01;
			for (int i = abit.Length - 1; i >= 0; i--)
			{
				// The mask climbs from the low bit while the index falls, so the high bit lands
				// first; 5 gives 00000101.
				abit[i] = ((value & nMedMask) == 0x00) ? '0' : '1';
				nMedMask <<= 1;
			}

			return new string(abit);
		}
		#endregion

		#region Int32 converting

		public static void Int32ToByteArray(int nVal, ref byte[] abyte, int nPos)
		{
			for(int i=0; i<TypeHelper.TypeSizeof.Int32Size; ++i)
			{
				// Shifting left by i*8 and then right by (Int32Size-1)*8 isolates one byte,
				// highest first; with a size of 4, 0x01020304 is written as 01 02 03 04. The cast
				// drops any sign-extended bits.
				abyte[nPos + i] = (byte)((nVal << (i*8)) >> ((TypeHelper.TypeSizeof.Int32Size-1)*8));
			}
		}

		public static int ByteArrayToInt32(ref byte[] abyte, int nPos)
		{
			int nResultInt32 = 0;
			for(int i=TypeHelper.TypeSizeof.Int32Size-1; i >= 0; --i)
			{
				// Inverse of Int32ToByteArray: the byte at nPos goes to the highest position.
				nResultInt32 |= (abyte[nPos+TypeHelper.TypeSizeof.Int32Size-i-1] << (i*8));
			}

			return nResultInt32;
		}
		#endregion
		#region String converting

		public static string StringCollectionToString(StringCollection strings)
		{
			string result = string.Empty;
			foreach (string str in strings)
			{
				// A separator is added only once result is non-empty, so leading empty strings add
				// no line breaks; {"", "a"} gives "a".
				if (result != string.Empty)
				{
					result += System.Environment.NewLine;
				}
				result += str;
			}
			return result;
		}


		public static string StringArrayToString(string[] strings)
		{
			string result = string.Empty;
			foreach (string str in strings)
			{
                if (result != string.Empty)
                {
                    result += System.Environment.NewLine;
                }
                result += str;
			}
			return result;
		}

		#endregion

		#region Properties

		public static string HexCharPrefix
		{
			get 
			{
				return m_sHexCharPrefix;
			}
			set 
			{
				m_sHexCharPrefix = value;
			}
		}

		#endregion
	}
}
