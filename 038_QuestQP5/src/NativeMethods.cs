using System.Runtime.InteropServices;
using System.Security;

internal class NativeMethods
{
	/// <summary>
	/// Every native operation goes through this one entry point; the first argument picks the
	/// operation and the second is the object handle it acts on.
	/// </summary>
	[DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe int QP5Proc16(int p0, void* p1, int p2, int p3);
}
