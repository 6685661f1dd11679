/*
 * Declares static P/Invoke bindings to license functions exported by a native library, each bound
 * by an explicit entry point name. Three managed wrappers prepare buffers or check arguments
 * before calling the private imports. The class keeps no state, so its calls carry no required
 * order. Most functions report through a LicenceReturnCode, which LicenseTranslateCode can turn
 * into a license_code_info_t.
 */
using System;
using System.Text;

using Quest.Compare.General.Sys;
using System.Runtime.InteropServices;

namespace Quest.Compare.General.Sys.LicenseCheck
{
	public class CPAWrapper
	{
		/// <summary>
		/// Fixed names of the environment variables for the key and the customer, exposed as
		/// read-only properties.
		/// </summary>
		public static string LICENSE_ENV_KEY
		{
			get { return "QUEST_LICENSE_KEY"; }
		}

		public static string LICENSE_ENV_CUSTOMER
		{
			get { return "QUEST_LICENSE_CUSTOMER"; }
		}

		public const int LICENSE_FROM_ENV = 0;

		/// <summary>
		/// Private import reached only through LicenseGetMachInfo, which checks the array length
		/// first.
		/// </summary>
		[DllImport("Quest.Compare.Common.dll", EntryPoint = "O0OOO00O0O000OO0lIlIIlllIlIIIIl")]
		private static extern LicenceReturnCode m_LicenseGetMachInfo(license_machine_info_element_t[] elements);
		
		/// <summary>
		/// Takes the encrypted key and an id and hands back an int through Value, alongside the
		/// return code.
		/// </summary>
		[DllImport("Quest.Compare.Common.dll", EntryPoint = "O000O00000OO000OIIlIllIIlllllIl")]
		public static extern LicenceReturnCode GetOption(string encrypted_key, int id, out int Value);

		/// <summary>
		/// GetFirst and GetNext share one signature; each hands back an id, a value and a position
		/// through out parameters.
		/// </summary>
		[DllImport("Quest.Compare.Common.dll", EntryPoint = "OO0OOOOO000O0000IIIIlIIIlIIIIlI")]
		public static extern LicenceReturnCode GetFirst(string encrypted_key, int id, out int got_id, out int Value, out int pos);
		
		[DllImport("Quest.Compare.Common.dll", EntryPoint = "OOOO00OOO0000OOOllllllllIlIlIlI")]
		public static extern LicenceReturnCode GetNext(string encrypted_key, int id, out int got_id, out int Value, out int pos);
		
		/// <summary>
		/// LicenseCheck0 to LicenseCheck4 share the same signature and differ only in entry point.
		/// Key and customer name are marshalled as ANSI null-terminated strings, product_version
		/// comes back as an out value, and d is passed by reference so the native side can read and
		/// change it.
		/// </summary>
		[DllImport("Quest.Compare.Common.dll", EntryPoint = "O0OOOOO00O000OO0lIIIIllllllIIIl")]
		public static extern LicenceReturnCode LicenseCheck0([MarshalAs(UnmanagedType.LPStr)] string encrypted_key,
												 [MarshalAs(UnmanagedType.LPStr)] string customer_name,
												 uint product_number, out uint product_version, ref int d);

		[DllImport("Quest.Compare.Common.dll", EntryPoint = "O0OOOOO000000OO0lIIIIlllIlIIIIl")]
		public static extern LicenceReturnCode LicenseCheck1([MarshalAs(UnmanagedType.LPStr)] string encrypted_key,
												 [MarshalAs(UnmanagedType.LPStr)] string customer_name,
												 uint product_number, out uint product_version, ref int d);
		
		[DllImport("Quest.Compare.Common.dll", EntryPoint = "O0OOO0O00O0000O0lIIIIllIlIllIIl")]
		public static extern LicenceReturnCode LicenseCheck2([MarshalAs(UnmanagedType.LPStr)] string encrypted_key,
												 [MarshalAs(UnmanagedType.LPStr)] string customer_name,
												 uint product_number, out uint product_version, ref int d);

		[DllImport("Quest.Compare.Common.dll", EntryPoint = "O0OOO0O00O0O0O00lIIlIllIlllIIIl")]
		public static extern LicenceReturnCode LicenseCheck3([MarshalAs(UnmanagedType.LPStr)] string encrypted_key,
												 [MarshalAs(UnmanagedType.LPStr)] string customer_name,
												 uint product_number, out uint product_version, ref int d);

		[DllImport("Quest.Compare.Common.dll", EntryPoint = "O0OO0OO0OO000OO0lIIIIlllllIIIIl")]
		public static extern LicenceReturnCode LicenseCheck4([MarshalAs(UnmanagedType.LPStr)] string encrypted_key,
												 [MarshalAs(UnmanagedType.LPStr)] string customer_name,
												 uint product_number, out uint product_version, ref int d);

		/// <summary>
		/// These take the same inputs as the LicenseCheck variants plus a StringBuilder the native
		/// side writes a message into. msg_len should not exceed the builder's capacity.
		/// </summary>
		[DllImport("Quest.Compare.Common.dll", EntryPoint = "OOO0O0O00OOO00O0IlllIIlllIIlIll")]
		public static extern LicenceReturnCode LicenseCheckAndErrorMsg0([MarshalAs(UnmanagedType.LPStr)] string encrypted_key,
													   [MarshalAs(UnmanagedType.LPStr)] string customer_name,
													   uint product_number, out uint product_version, StringBuilder msg, int msg_len, ref int d);

		[DllImport("Quest.Compare.Common.dll", EntryPoint = "OOO0O0O00O0O00O0IlllIIlIlIIlIll")]
		public static extern LicenceReturnCode LicenseCheckAndErrorMsg1([MarshalAs(UnmanagedType.LPStr)] string encrypted_key,
													   [MarshalAs(UnmanagedType.LPStr)] string customer_name,
													   uint product_number, out uint product_version, StringBuilder msg, int msg_len, ref int d);

		[DllImport("Quest.Compare.Common.dll", EntryPoint = "OOO0O0OO0O0O00O0IlllIIllIIllIll")]
		public static extern LicenceReturnCode LicenseCheckAndErrorMsg2([MarshalAs(UnmanagedType.LPStr)] string encrypted_key,
													   [MarshalAs(UnmanagedType.LPStr)] string customer_name,
													   uint product_number, out uint product_version, StringBuilder msg, int msg_len, ref int d);

		[DllImport("Quest.Compare.Common.dll", EntryPoint = "OOO000O00OO000O0IllIlIlIlIlIIll")]
		public static extern LicenceReturnCode LicenseCheckAndErrorMsg3([MarshalAs(UnmanagedType.LPStr)] string encrypted_key,
													   [MarshalAs(UnmanagedType.LPStr)] string customer_name,
													   uint product_number, out uint product_version, StringBuilder msg, int msg_len, ref int d);

		[DllImport("Quest.Compare.Common.dll", EntryPoint = "OOOOO0OO0OOOO0O0IlIlIIlIlIllIll")]
		public static extern LicenceReturnCode LicenseCheckAndErrorMsg4([MarshalAs(UnmanagedType.LPStr)] string encrypted_key,
													   [MarshalAs(UnmanagedType.LPStr)] string customer_name,
													   uint product_number, out uint product_version, StringBuilder msg, int msg_len, ref int d);
	
		/// <summary>
		/// Returns a LicenseTranslateResult and fills a license_code_info_t for the given return
		/// code.
		/// </summary>
		[DllImport("Quest.Compare.Common.dll", EntryPoint = "OO0OOO0OOO00OOOOllIlllIlIlIIllI")]
		public static extern LicenseTranslateResult LicenseTranslateCode(LicenceReturnCode code, out license_code_info_t ci);

		[DllImport("Quest.Compare.Common.dll", EntryPoint = "OO0OOO0OOO000OO0llIIIIIlIlIIlII")]
		public static extern LicenceReturnCode LicenseInfo(  string encrypted_key, out uint product_number, out uint product_version, out uint period);

		/// <summary>
		/// Private import used by LicenseGetEnv, which supplies both buffers and their sizes.
		/// </summary>
		[DllImport("Quest.Compare.Common.dll", EntryPoint = "O0O0O000O0O0OO0OIlllIIlIIlIlIll")]
		private static extern LicenceReturnCode m_LicenseGetEnv(StringBuilder key_buf,			int buf_sz,
												StringBuilder cust_buf,				int cust_buf_sz,
												uint product_number);
	
		[DllImport("Quest.Compare.Common.dll", EntryPoint = "OO0OOOOO0O000OO0llIIllIIIlIllII")]
		public static extern uint LicenseCurrentDay();

		/// <summary>
		/// Private import used by HashBuffer, which passes the string length and an output builder.
		/// </summary>
		[DllImport("Quest.Compare.Common.dll", EntryPoint = "O0O0000OO0O00O0OIllllIlIIlIlIIl")]
		private static extern int m_HashBuffer(string str, int len, StringBuilder outstr);
		
		/// <summary>
		/// The string is marshalled as ANSI and the checksum returned as an unsigned int.
		/// </summary>
		[DllImport("Quest.Compare.Common.dll", EntryPoint = "O0OOO00O0OO0O0O0lIlIIllIlIIIIIl")]
		public static extern uint LicenseGetChecksum([MarshalAs(UnmanagedType.LPStr)] string String);



		/// <summary>
		/// Exactly seven elements are required; any other length throws before the native call,
		/// which receives the array without a length argument.
		/// </summary>
		public static LicenceReturnCode LicenseGetMachInfo(license_machine_info_element_t[] elements)
		{
			if (elements.Length != 7)
				throw new Exception("Count of array should be 7");
			else
				return m_LicenseGetMachInfo(elements);
		}

		/// <summary>
		/// Both buffers have capacity 256 and that size is passed to the native side. Whatever it
		/// wrote is returned as strings even when the return code reports failure.
		/// </summary>
		public static LicenceReturnCode LicenseGetEnv(out string Key, out string Customer, uint ProductNumber)
		{
			StringBuilder sbKey = new StringBuilder(256);
			StringBuilder sbCust = new StringBuilder(256);

			LicenceReturnCode retval = m_LicenseGetEnv(sbKey, 256, sbCust, 256, ProductNumber);

			Key = sbKey.ToString();
			Customer = sbCust.ToString();

			return retval;
		}

		/// <summary>
		/// The output builder has capacity 16 and m_HashBuffer's int result is discarded, so the
		/// caller gets only the text placed in the builder. A null Buffer throws at Buffer.Length.
		/// </summary>
		public static string HashBuffer(string Buffer)
		{
			StringBuilder sb = new StringBuilder(16);

			m_HashBuffer(Buffer, Buffer.Length, sb);

			return sb.ToString();
		}

	}
}
