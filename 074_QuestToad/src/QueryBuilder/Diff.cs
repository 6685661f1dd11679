using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Quest.Toad.QueryBuilder
{
	/// <summary>
	/// Compares two texts by lines (or two lines by characters) with the O(ND) difference
	/// algorithm (E. W. Myers, "An O(ND) Difference Algorithm and Its Variations", 1986): the
	/// longest common subsequence is found by recursive middle snakes, and the rest is given as
	/// items, each a place where deletedA lines of A from StartA became insertedB lines of B from
	/// StartB.
	/// </summary>
	public class Diff
	{
		public struct Item
		{
			public int StartA;
			public int StartB;
			public int deletedA;
			public int insertedB;
		}

		private sealed class Data
		{
			public readonly int Length;
			public readonly int[] Codes;
			public readonly bool[] Modified;

			public Data(int[] codes)
			{
				Codes = codes;
				Length = codes.Length;
				Modified = new bool[Length + 2];
			}
		}

		/// <summary>
		/// The differences of two texts by lines; lines may be compared without leading and trailing
		/// white space, with runs of white space as one space, and without case.
		/// </summary>
		public static Item[] DiffText(string textA, string textB, bool trimSpace, bool ignoreSpace, bool ignoreCase)
		{
			Dictionary<string, int> codes = new Dictionary<string, int>();
			Data a = new Data(LineCodes(textA, codes, trimSpace, ignoreSpace, ignoreCase));
			Data b = new Data(LineCodes(textB, codes, trimSpace, ignoreSpace, ignoreCase));
			return Compare(a, b);
		}

		/// <summary>The differences of two texts by characters.</summary>
		public static Item[] DiffChars(string textA, string textB, bool ignoreCase)
		{
			return Compare(new Data(CharCodes(textA, ignoreCase)), new Data(CharCodes(textB, ignoreCase)));
		}

		private static Item[] Compare(Data a, Data b)
		{
			int max = a.Length + b.Length + 1;
			int[] down = new int[2 * max + 2];
			int[] up = new int[2 * max + 2];
			LongestCommonSubsequence(a, 0, a.Length, b, 0, b.Length, down, up);
			return CreateDiffs(a, b);
		}

		private static int[] LineCodes(string text, Dictionary<string, int> codes, bool trimSpace, bool ignoreSpace, bool ignoreCase)
		{
			string[] lines = (text ?? string.Empty).Replace("\r", string.Empty).Split('\n');
			int[] result = new int[lines.Length];
			for (int i = 0; i < lines.Length; i++)
			{
				string line = lines[i];
				if (trimSpace)
				{
					line = line.Trim();
				}
				if (ignoreSpace)
				{
					line = Regex.Replace(line, "\\s+", " ");
				}
				if (ignoreCase)
				{
					line = line.ToLowerInvariant();
				}
				int code;
				if (!codes.TryGetValue(line, out code))
				{
					code = codes.Count;
					codes.Add(line, code);
				}
				result[i] = code;
			}
			return result;
		}

		private static int[] CharCodes(string text, bool ignoreCase)
		{
			text = text ?? string.Empty;
			if (ignoreCase)
			{
				text = text.ToLowerInvariant();
			}
			int[] result = new int[text.Length];
			for (int i = 0; i < text.Length; i++)
			{
				result[i] = text[i];
			}
			return result;
		}

		/// <summary>
		/// Marks as modified what is not in the longest common subsequence of A[lowA, upA) and
		/// B[lowB, upB): equal ends are skipped, an empty side makes the other all modified, else
		/// the middle snake splits the problem in two.
		/// </summary>
		private static void LongestCommonSubsequence(Data a, int lowA, int upA, Data b, int lowB, int upB, int[] down, int[] up)
		{
			while (lowA < upA && lowB < upB && a.Codes[lowA] == b.Codes[lowB])
			{
				lowA++;
				lowB++;
			}
			while (lowA < upA && lowB < upB && a.Codes[upA - 1] == b.Codes[upB - 1])
			{
				upA--;
				upB--;
			}
			if (lowA == upA)
			{
				while (lowB < upB)
				{
					b.Modified[lowB++] = true;
				}
			}
			else if (lowB == upB)
			{
				while (lowA < upA)
				{
					a.Modified[lowA++] = true;
				}
			}
			else
			{
				int x, y;
				MiddleSnake(a, lowA, upA, b, lowB, upB, down, up, out x, out y);
				LongestCommonSubsequence(a, lowA, x, b, lowB, y, down, up);
				LongestCommonSubsequence(a, x, upA, b, y, upB, down, up);
			}
		}

		/// <summary>
		/// Runs the forward and the reverse search on diagonals k = x - y until they overlap; the
		/// point where they meet splits the shortest edit script in two halves.
		/// </summary>
		private static void MiddleSnake(Data a, int lowA, int upA, Data b, int lowB, int upB, int[] down, int[] up, out int x, out int y)
		{
			int max = a.Length + b.Length + 1;
			int downK = lowA - lowB;
			int upK = upA - upB;
			int delta = (upA - lowA) - (upB - lowB);
			bool oddDelta = (delta & 1) != 0;
			int downOffset = max - downK;
			int upOffset = max - upK;
			int maxD = ((upA - lowA + upB - lowB) / 2) + 1;

			down[downOffset + downK + 1] = lowA;
			up[upOffset + upK - 1] = upA;

			for (int d = 0; d <= maxD; d++)
			{
				for (int k = downK - d; k <= downK + d; k += 2)
				{
					int xx;
					if (k == downK - d)
					{
						xx = down[downOffset + k + 1];
					}
					else
					{
						xx = down[downOffset + k - 1] + 1;
						if (k < downK + d && down[downOffset + k + 1] >= xx)
						{
							xx = down[downOffset + k + 1];
						}
					}
					int yy = xx - k;
					while (xx < upA && yy < upB && a.Codes[xx] == b.Codes[yy])
					{
						xx++;
						yy++;
					}
					down[downOffset + k] = xx;
					if (oddDelta && upK - d < k && k < upK + d && up[upOffset + k] <= down[downOffset + k])
					{
						x = down[downOffset + k];
						y = x - k;
						return;
					}
				}
				for (int k = upK - d; k <= upK + d; k += 2)
				{
					int xx;
					if (k == upK + d)
					{
						xx = up[upOffset + k - 1];
					}
					else
					{
						xx = up[upOffset + k + 1] - 1;
						if (k > upK - d && up[upOffset + k - 1] < xx)
						{
							xx = up[upOffset + k - 1];
						}
					}
					int yy = xx - k;
					while (xx > lowA && yy > lowB && a.Codes[xx - 1] == b.Codes[yy - 1])
					{
						xx--;
						yy--;
					}
					up[upOffset + k] = xx;
					if (!oddDelta && downK - d <= k && k <= downK + d && up[upOffset + k] <= down[downOffset + k])
					{
						x = down[downOffset + k];
						y = x - k;
						return;
					}
				}
			}
			throw new InvalidOperationException("No middle snake found.");
		}

		/// <summary>Turns the runs of modified lines of A and B into items.</summary>
		private static Item[] CreateDiffs(Data a, Data b)
		{
			List<Item> items = new List<Item>();
			int lineA = 0;
			int lineB = 0;
			while (lineA < a.Length || lineB < b.Length)
			{
				if (lineA < a.Length && !a.Modified[lineA] && lineB < b.Length && !b.Modified[lineB])
				{
					lineA++;
					lineB++;
					continue;
				}
				int startA = lineA;
				int startB = lineB;
				while (lineA < a.Length && (lineB >= b.Length || a.Modified[lineA]))
				{
					lineA++;
				}
				while (lineB < b.Length && (lineA >= a.Length || b.Modified[lineB]))
				{
					lineB++;
				}
				if (startA < lineA || startB < lineB)
				{
					Item item = new Item();
					item.StartA = startA;
					item.StartB = startB;
					item.deletedA = lineA - startA;
					item.insertedB = lineB - startB;
					items.Add(item);
				}
			}
			return items.ToArray();
		}
	}
}
