/*
 * Compares equal-length slices of two byte arrays.
 */
namespace Quest.DBAdmin.Common.Sys
{
	public class CompareHelper
	{
		/// <summary>
		/// Represents whether the compared parts of two byte arrays are equal.
		/// </summary>
		public static bool CompareByteArrays(ref byte[] abyteFirst, ref byte[] abyteSecond,
			int nLength, int nX, int nY)
		{
			int i = 0;
			// Stops at the first differing byte; an nLength of 0 gives true, and offsets past
			// either array throw.
			for (; i < nLength && abyteFirst[nX + i] == abyteSecond[nY + i]; i++);
			return (i == nLength);
		}
	} // class CompareHelper
} // namespace Quest.DBAdmin.Common.Sys
