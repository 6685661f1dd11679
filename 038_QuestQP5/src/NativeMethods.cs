/*
 * Declares the single cdecl entry point into qp5.dll; callers choose the operation with the
 * integer first argument.
 */
using System.Runtime.InteropServices;
using System.Security;

internal class NativeMethods
{
	[DllImport("qp5.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe QP5Value QP5Proc16(int p0, QP5Value p1, QP5Value p2, QP5Value p3);
}
