/*
 * Reaches the HTML Help viewer's HtmlHelpW entry point through three P/Invoke overloads. They
 * differ only in how the last argument is passed: as a string, as a number, or by reference to an
 * HH_AKLINK structure. Each public helper picks a command constant and the matching overload, then
 * returns the viewer's integer result.
 */
using System;
using System.Runtime.InteropServices;

namespace Quest.Toad.Help
{
	/// <summary>
	/// Calls into the HTML Help viewer (hhctrl.ocx): table of contents, index, keyword lookup,
	/// topic by path and by context id.
	/// </summary>
	internal static class HH1Interop
	{
		private const int HH_DISPLAY_TOPIC = 0x0000;
		private const int HH_DISPLAY_TOC = 0x0001;
		private const int HH_DISPLAY_INDEX = 0x0002;
		private const int HH_KEYWORD_LOOKUP = 0x000D;
		private const int HH_HELP_CONTEXT = 0x000F;

		/// <summary>
		/// Sequential Unicode layout, so the string fields are marshalled as wide-character
		/// pointers in declaration order. cbStruct must hold the structure's size.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
		public struct HH_AKLINK
		{
			public int cbStruct;
			public bool fReserved;
			public string pszKeywords;
			public string pszUrl;
			public string pszMsgText;
			public string pszMsgTitle;
			public string pszWindow;
			public bool fIndexOnFail;
		}

		[DllImport("hhctrl.ocx", CharSet = CharSet.Unicode, EntryPoint = "HtmlHelpW")]
		private static extern int HtmlHelp(int hwndCaller, string file, int command, string data);

		[DllImport("hhctrl.ocx", CharSet = CharSet.Unicode, EntryPoint = "HtmlHelpW")]
		private static extern int HtmlHelp(int hwndCaller, string file, int command, uint data);

		[DllImport("hhctrl.ocx", CharSet = CharSet.Unicode, EntryPoint = "HtmlHelpW")]
		private static extern int HtmlHelp(int hwndCaller, string file, int command, ref HH_AKLINK data);

		public static int HtmlHelp_DisplayTOC(int hwnd, string file)
		{
			// The table-of-contents command needs no data, so a null string is passed.
			return HtmlHelp(hwnd, file, HH_DISPLAY_TOC, null);
		}

		public static int HtmlHelp_DisplayIndex(int hwnd, string file, string keyword)
		{
			return HtmlHelp(hwnd, file, HH_DISPLAY_INDEX, keyword);
		}

		public static int HtmlHelp_DisplayTopic(int hwnd, string topicPath)
		{
			// The path is passed as the file argument with no data, so it can address a topic
			// directly.
			return HtmlHelp(hwnd, topicPath, HH_DISPLAY_TOPIC, null);
		}

		public static int HtmlHelp_HelpContext(int hwnd, string file, uint context)
		{
			return HtmlHelp(hwnd, file, HH_HELP_CONTEXT, context);
		}

		public static int HtmlHelp_KeywordLookup(int hwnd, string file, ref HH_AKLINK link)
		{
			// cbStruct is always filled in here rather than taken from the caller. fIndexOnFail is
			// forced off, so a keyword that is not found does not fall back to the index.
			link.cbStruct = Marshal.SizeOf(typeof(HH_AKLINK));
			link.fIndexOnFail = false;
			return HtmlHelp(hwnd, file, HH_KEYWORD_LOOKUP, ref link);
		}
	}
}
