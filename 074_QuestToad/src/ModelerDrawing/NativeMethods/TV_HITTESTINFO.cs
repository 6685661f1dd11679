using System;
using System.Runtime.InteropServices;

namespace Quest.Toad.ModelerDrawing.NativeMethods
{
	/// <summary>
	/// Field order and sizes must match the native hit-test structure because it is marshalled
	/// sequentially.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, CharSet=CharSet.Auto)]
	public class TV_HITTESTINFO
	{
		/// <summary>
		/// Coordinates of the mouse, relative to the upper-left corner of the tree-view control's client area.
		/// </summary>
		public int pt_x;
		/// <summary>
		/// Coordinates of the mouse, relative to the upper-left corner of the tree-view control's client area.
		/// </summary>
		public int pt_y;
		/// <summary>
		/// Bit flags that describe the subject of a hit test.
		/// </summary>
		public int flags;
		/// <summary>
		/// Handle to the item that occupies the specified point, or item owning the flagged test area.
		/// </summary>
		public IntPtr hItem;
		/// <summary>
		/// Constructor
		/// </summary>
		public TV_HITTESTINFO ()
		{
			// Starts with no item handle until a hit test fills it in.
			hItem = IntPtr.Zero;
		}
	}
}
