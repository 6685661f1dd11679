/*
 * Static conversions between numbers, bytes and text: bit strings, big-endian byte packing of
 * Int32 values, and line-joined string lists.
 */
using System;
using System.Collections.Specialized;

namespace Quest.DBAdmin.Common.Sys
{
	public abstract class ConvertHelper
	{
  /// <summary>
  /// Converts 'System.Byte' value into string of binary digits
  /// </summary>
  /// <returns>String of binary digits</returns>
  public static string ByteToBinString(Byte value)
  {
    char[]  binDigitCollection = new char[8];

    // j walks the masks 1, 2, 4 ... while i fills from the right, so the most significant bit
    // comes first: 5 becomes 00000101.
    for (int i = binDigitCollection.Length - 1, j = 1; i >= 0; i--, j <<= 1)
      binDigitCollection[i] = (value & j) == 0 ? '0' : '1';
    
    return new string(binDigitCollection);
  } // method ByteToBinString

    /// <summary>
    /// Converts integer number to 'System.Byte' array
    /// </summary>
    public static void Int32ToByteArray(int nVal, ref Byte[] abyte, int nPos)
    {
      for (int	i = 0;	i < TypeHelper.TypeSizeof.Int32Size; i++)
	  {
        // Shifting left by i bytes and then right by Int32Size - 1 bytes isolates the i-th byte
        // counted from the high end, so with an Int32Size of 4, 0x01020304 is stored as 01 02 03
        // 04 starting at nPos.
        abyte[nPos +  i] =
          (byte)((nVal << (i * 8)) >> ((TypeHelper.TypeSizeof.Int32Size - 1) * 8));
	  }
    }

    /// <summary>
    /// Converts 'System.Byte' into integer number
    /// </summary>
    public static Int32 ByteArrayToInt32(ref Byte[] abyte, int nPos)
    {
      Int32	nInteger = 0;
      for (int	i = TypeHelper.TypeSizeof.Int32Size - 1;	i >= 0; i--)
      {
        // Reverses Int32ToByteArray: the byte at nPos is shifted into the highest position and the
        // last byte into the lowest.
        nInteger |= 
          abyte[nPos + (TypeHelper.TypeSizeof.Int32Size - i - 1)] << i * 8;
      }
      return	nInteger;
    }

		/// <summary>
		/// Converts 'System.Collections.Specialized.StringCollection' into string with separators
		/// </summary>
		public static string StringCollectionToString(StringCollection strings)
		{
			string	sStrings = string.Empty;

			foreach (string key in strings)
			{
				// The separator depends on whether the result is still empty, so leading empty
				// strings add no line break; a null collection throws.
				if (sStrings != string.Empty)
					sStrings += Environment.NewLine;
				sStrings += key;
			}

			return	sStrings;
		}

		/// <summary>
		/// Converts array of strings into string with separators
		/// </summary>
		public static string StringArrayToString(string[] strings)
		{
			string	sStrings = string.Empty;

			foreach (string str in strings)
			{
				if (sStrings != string.Empty)
					sStrings += Environment.NewLine;
				sStrings += str;
			}

			return	sStrings;
		}
	} // class ConvertHelper
} // namespace
