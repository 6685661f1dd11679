/*
 * Sends one mail message through the Simple MAPI functions of MAPI32.DLL. The usual order is
 * Logon, then SetSender, AddRecip and Attach, then Send, which builds the message and shows the
 * client's send dialog, then Reset and Logoff. The instance keeps the session handle, the window
 * and the collected sender, recipients and attachments between these calls. Every native call goes
 * through Check, which stores the result code for ErrorValue and Error and turns a missing DLL or
 * entry point into MAPI_E_FAILURE.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Microsoft.Win32;

namespace Quest.Toad.EMail
{
	/// <summary>
	/// Sends mail through the system's Simple MAPI client (MAPI32.DLL): log on, collect the
	/// sender, recipients and attachments, send (the client shows its dialog), reset, log off.
	/// </summary>
	public class Mapi
	{
		/// <summary>
		/// Result codes from the MAPI calls. Error formats a code outside these four names as its
		/// number.
		/// </summary>
		public enum ReturnValue
		{
			SUCCESS_SUCCESS = 0,
			MAPI_USER_ABORT = 1,
			MAPI_E_FAILURE = 2,
			MAPI_E_LOGIN_FAILURE = 3
		}

		private const int MAPI_LOGON_UI = 0x1;
		private const int MAPI_DIALOG = 0x8;
		private const int MAPI_ORIG = 0;
		private const int MAPI_TO = 1;

		/// <summary>
		/// These classes mirror the Simple MAPI structures field by field, in order, with ANSI
		/// strings, so the marshaller can copy them into native memory.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
		private class MapiMessage
		{
			public int reserved;
			public string subject;
			public string noteText;
			public string messageType;
			public string dateReceived;
			public string conversationID;
			public int flags;
			public IntPtr originator;
			public int recipCount;
			public IntPtr recips;
			public int fileCount;
			public IntPtr files;
		}

		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
		private class MapiRecipDesc
		{
			public int reserved;
			public int recipClass;
			public string name;
			public string address;
			public int eIDSize;
			public IntPtr entryID;
		}

		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
		private class MapiFileDesc
		{
			public int reserved;
			public int flags;
			/// <summary>
			/// In Simple MAPI, a position of -1 means the attachment is not placed at a point in
			/// the note text.
			/// </summary>
			public int position = -1;
			public string path;
			public string name;
			public IntPtr type;
		}

		[DllImport("MAPI32.DLL", CharSet = CharSet.Ansi)]
		private static extern int MAPILogon(IntPtr hwnd, string profileName, string password, int flags, int reserved, ref IntPtr session);

		[DllImport("MAPI32.DLL")]
		private static extern int MAPILogoff(IntPtr session, IntPtr hwnd, int flags, int reserved);

		[DllImport("MAPI32.DLL", CharSet = CharSet.Ansi)]
		private static extern int MAPISendMail(IntPtr session, IntPtr hwnd, MapiMessage message, int flags, int reserved);

		private IntPtr session = IntPtr.Zero;
		private IntPtr window = IntPtr.Zero;
		private MapiRecipDesc sender;
		private readonly List<MapiRecipDesc> recipients = new List<MapiRecipDesc>();
		private readonly List<string> attachments = new List<string>();
		private int lastError;

		/// <summary>True when a Simple MAPI client is registered.</summary>
		public static bool IsMapiInstalled()
		{
			try
			{
				// Any error while reading the registry, such as missing access, counts as not
				// installed. Only the string value "1" counts as installed.
				using (RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows Messaging Subsystem"))
				{
					return key != null && "1".Equals(key.GetValue("MAPI"));
				}
			}
			catch (Exception)
			{
				return false;
			}
		}

		public ReturnValue ErrorValue
		{
			get { return (ReturnValue)lastError; }
		}

		public string Error
		{
			get { return ((ReturnValue)lastError).ToString(); }
		}

		public bool Logon(IntPtr hwnd)
		{
			// The window is kept so that Send and Logoff can pass the same parent to the client.
			window = hwnd;
			// MAPI_LOGON_UI lets the client ask the user for a profile or credentials. On success
			// the handle is written into session.
			return Check(() => MAPILogon(hwnd, null, null, MAPI_LOGON_UI, 0, ref session));
		}

		public void Logoff()
		{
			// Logging off only with an open session. Clearing the handle afterwards makes a second
			// call do nothing.
			if (session != IntPtr.Zero)
			{
				Check(() => MAPILogoff(session, window, 0, 0));
				session = IntPtr.Zero;
			}
		}

		public void SetSender(string name, string address)
		{
			sender = new MapiRecipDesc();
			sender.recipClass = MAPI_ORIG;
			sender.name = name;
			sender.address = address;
		}

		public void AddRecip(string name, string address, bool cc)
		{
			MapiRecipDesc recip = new MapiRecipDesc();
			// MAPI_TO + 1 is 2, the Simple MAPI class for a copy recipient.
			recip.recipClass = cc ? MAPI_TO + 1 : MAPI_TO;
			recip.name = name;
			recip.address = address;
			recipients.Add(recip);
		}

		public void Attach(string path)
		{
			attachments.Add(path);
		}

		public void Reset()
		{
			sender = null;
			recipients.Clear();
			attachments.Clear();
		}

		/// <summary>Sends the message through the client's dialog; false on error or cancel (see ErrorValue).</summary>
		public bool Send(string subject, string text)
		{
			MapiMessage message = new MapiMessage();
			message.subject = subject;
			message.noteText = text;
			// Every native block allocated while the message is built is recorded here, so the
			// finally block frees all of them even if marshalling fails partway through.
			List<IntPtr> blocks = new List<IntPtr>();
			try
			{
				message.originator = sender != null ? Marshal(sender, blocks) : IntPtr.Zero;
				message.recipCount = recipients.Count;
				message.recips = MarshalArray(recipients, blocks);
				List<MapiFileDesc> files = new List<MapiFileDesc>();
				foreach (string path in attachments)
				{
					MapiFileDesc file = new MapiFileDesc();
					file.path = path;
					file.name = System.IO.Path.GetFileName(path);
					files.Add(file);
				}
				message.fileCount = files.Count;
				message.files = MarshalArray(files, blocks);
				// The message is sent while the blocks it points to are still allocated.
				// MAPI_DIALOG makes the client show its send dialog, and cancelling there makes
				// this return false with MAPI_USER_ABORT.
				return Check(() => MAPISendMail(session, window, message, MAPI_DIALOG, 0));
			}
			finally
			{
				foreach (IntPtr block in blocks)
				{
					System.Runtime.InteropServices.Marshal.FreeHGlobal(block);
				}
			}
		}

		private static IntPtr Marshal(object value, List<IntPtr> blocks)
		{
			// Copies one structure into a new native block sized by Marshal.SizeOf and registers
			// that block for freeing.
			IntPtr block = System.Runtime.InteropServices.Marshal.AllocHGlobal(System.Runtime.InteropServices.Marshal.SizeOf(value));
			System.Runtime.InteropServices.Marshal.StructureToPtr(value, block, false);
			blocks.Add(block);
			return block;
		}

		private static IntPtr MarshalArray<T>(List<T> values, List<IntPtr> blocks)
		{
			// An empty list gives a null pointer, which goes with a count of zero in the message.
			if (values.Count == 0)
			{
				return IntPtr.Zero;
			}
			int size = System.Runtime.InteropServices.Marshal.SizeOf(typeof(T));
			// Lays the items out as one contiguous native array. With three items of size s, the
			// block is 3s bytes and the second item starts at block + s.
			IntPtr block = System.Runtime.InteropServices.Marshal.AllocHGlobal(size * values.Count);
			blocks.Add(block);
			for (int i = 0; i < values.Count; i++)
			{
				System.Runtime.InteropServices.Marshal.StructureToPtr(values[i], new IntPtr(block.ToInt64() + i * size), false);
			}
			return block;
		}

		/// <summary>Runs a MAPI call; a missing client counts as a failure.</summary>
		private bool Check(Func<int> call)
		{
			try
			{
				// Storing the code even on success means ErrorValue always describes the latest
				// call.
				lastError = call();
			}
			catch (DllNotFoundException)
			{
				lastError = (int)ReturnValue.MAPI_E_FAILURE;
			}
			catch (EntryPointNotFoundException)
			{
				lastError = (int)ReturnValue.MAPI_E_FAILURE;
			}
			return lastError == (int)ReturnValue.SUCCESS_SUCCESS;
		}
	}
}
