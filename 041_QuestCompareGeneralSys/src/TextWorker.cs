using System;

namespace Quest.Compare.General.Sys
{
	/// <summary>
	/// Text helpers of the compare views.
	/// </summary>
	public class TextWorker
	{
		/// <summary>
		/// The number as text of at least nDigits digits, so that such texts sort as the numbers do.
		/// </summary>
		public static string IntToEnum(int n, int nDigits)
		{
			return n.ToString().PadLeft(nDigits, '0');
		}

		/// <summary>
		/// Pads the shorter of two texts with line breaks, so both blocks take the same number of
		/// lines side by side.
		/// </summary>
		public static void LevelBlocks(ref string sFirst, ref string sSecond)
		{
			int nFirst = CountLines(sFirst);
			int nSecond = CountLines(sSecond);
			for(; nFirst < nSecond; nFirst++) sFirst += "\r\n";
			for(; nSecond < nFirst; nSecond++) sSecond += "\r\n";
		}

		private static int CountLines(string sText)
		{
			return sText == null ? 0 : sText.Split('\n').Length - 1;
		}
	}
}
