/*
 * Reports whether nLength bytes starting at nX in the first array equal those starting at nY in
 * the second, stopping at the first mismatch; a zero length always matches.
 */
namespace Quest.Compare.General.Sys
{
	public class CompareHelper
	{
		public static bool CompareByteArrays(ref byte[] abyteFirst, ref byte[] abyteSecond, int nLength, int nX, int nY)
		{
			int cMatched = 0;
			while(cMatched < nLength && abyteFirst[nX+cMatched] == abyteSecond[nY+cMatched]) ++cMatched;

			return cMatched == nLength;
		}

		public static bool CompareByteArrays(byte[] abyteFirst, byte[] abyteSecond, int nLength, int nX, int nY)
		{
			return CompareByteArrays(ref abyteFirst, ref abyteSecond, nLength, nX, nY);
		}
	}
}
