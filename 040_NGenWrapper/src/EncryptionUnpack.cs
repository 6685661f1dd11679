using System;
using System.IO;

namespace NGenWrapper
{
	/// <summary>
	/// Reads a packaged plugin description file: an Int32 signature length, the signature, then the
	/// content. Only the assembly names are read from it, so the signature is skipped, not checked.
	/// </summary>
	class EncryptionUnpack
	{
		public static byte[] UnpackageFile(string filename)
		{
			byte[] package = File.ReadAllBytes(filename);
			int start = 4 + BitConverter.ToInt32(package, 0);
			byte[] contents = new byte[package.Length - start];
			Array.Copy(package, start, contents, 0, contents.Length);
			return contents;
		}
	}
}
