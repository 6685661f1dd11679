using System;
using System.IO;
using System.Text;

namespace Quest.Toad.Util
{
	/// <summary>
	/// One task of the Windows task scheduler, read from its .job file: after the fixed-length
	/// part (68 bytes) come the running instance count (2 bytes) and the application name
	/// (a 2-byte character count, then UTF-16 characters ending with a null).
	/// </summary>
	internal sealed class Task
	{
		private const int FixedLength = 0x44;
		private readonly string name;
		private readonly string applicationName;

		public Task(string name, string jobFile)
		{
			this.name = name;
			using (BinaryReader reader = new BinaryReader(File.OpenRead(jobFile), Encoding.Unicode))
			{
				reader.BaseStream.Seek(FixedLength + 2, SeekOrigin.Begin);
				int length = reader.ReadUInt16();
				applicationName = new string(reader.ReadChars(length)).TrimEnd('\0');
			}
		}

		public string Name
		{
			get { return name; }
		}

		public string ApplicationName
		{
			get { return applicationName; }
		}

		/// <summary>
		/// The job file is read at once and not kept open: nothing is left to release.
		/// </summary>
		public void Close()
		{
		}
	}
}
