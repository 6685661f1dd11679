using System;
using System.Runtime.InteropServices;

namespace Quest.JobManagement.UI.Console
{
	/// <summary>
	/// Window messages the calendar sends to itself to page its rows.
	/// </summary>
	public class UnManagedMethods
	{
		public const uint WM_KEYDOWN = 0x0100;

		public enum VirtualKeys : uint
		{
			Prior = 0x21,
			Next = 0x22
		}

		[DllImport("user32.dll")]
		public static extern IntPtr SendMessage(IntPtr hWnd, uint msg, uint wParam, uint lParam);
	}
}
