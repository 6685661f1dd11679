using System.Collections.Generic;
using System.Windows.Forms;

namespace Quest.Toad.ClipboardRing
{
	/// <summary>
	/// The texts copied or cut in the editors, newest first (at most MaxCount); cycling walks
	/// through them, older or newer, and gives the text to paste.
	/// </summary>
	public static class ClipboardRing
	{
		public const int MaxCount = 25;

		private static readonly List<string> texts = new List<string>();
		private static int position = -1;

		public static int Count
		{
			get { return texts.Count; }
		}

		/// <summary>Adds the text now on the clipboard (again at the front if it was there).</summary>
		public static void AddClipboardText()
		{
			string text = Clipboard.ContainsText() ? Clipboard.GetText() : null;
			if (string.IsNullOrEmpty(text))
			{
				return;
			}
			texts.Remove(text);
			texts.Insert(0, text);
			if (texts.Count > MaxCount)
			{
				texts.RemoveAt(texts.Count - 1);
			}
			position = -1;
		}

		/// <summary>The next older text (after the oldest, the newest again).</summary>
		public static string CycleClipboardRing()
		{
			if (texts.Count == 0)
			{
				return null;
			}
			position = (position + 1) % texts.Count;
			return texts[position];
		}

		/// <summary>The next newer text (before the newest, the oldest).</summary>
		public static string CycleClipboardRingReverse()
		{
			if (texts.Count == 0)
			{
				return null;
			}
			position = position <= 0 ? texts.Count - 1 : position - 1;
			return texts[position];
		}
	}
}
