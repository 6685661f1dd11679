/// <summary>
/// The native entry point in the form the Chunk, Piece, Formatter and XPath wrappers call it:
/// handles, text pointers and numbers all pass and return through one pointer-sized value.
/// </summary>
internal class Module1
{
	public static unsafe QP5Value QP5Proc16(int p0, QP5Value p1, QP5Value p2, QP5Value p3)
	{
		return NativeMethods.QP5Proc16(p0, p1, p2, p3);
	}
}
