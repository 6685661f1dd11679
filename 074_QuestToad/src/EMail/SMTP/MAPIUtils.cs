/*
 * Looks up mail details for the local user: whether MAPI is registered, and the SMTP address of
 * the current Outlook user. GetCurrentUserSMTPAddress drives Outlook through late-bound COM calls.
 * For an Exchange ("EX") entry it passes the address to GetSMTPAddress. That method opens the MAPI
 * address book through GetAddrBook and resolves the name in unmanaged ADRLIST and SPropValue
 * blocks it builds by hand. It then opens the resolved entry and scans its proxy addresses for one
 * that starts with "SMTP:". The MAPI class and the IAddrBook and IMAPISession interfaces declare
 * the native functions and COM method tables these steps call.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Microsoft.Win32;

namespace Quest.Toad.EMail.SMTP
{
  public sealed class MapiUtils
  {
    /// <summary>
    ///  Does this PC have MAPI installed?
    /// </summary> 
    public static bool IsMapiInstalled()
    {
      // Needs a version above 3.51: for example, 4.0 passes, while 3.51 itself fails because its
      // minor number is not above 51.
      Version ver = Environment.OSVersion.Version;
      if ((ver.Major > 3) || (ver.Major == 3 && ver.Minor > 51))
      {
        RegistryKey hKLM = Registry.LocalMachine;

        // Only a string value of exactly "1" counts. A missing key, a missing value or a value
        // that is not a string all return false.
        hKLM = hKLM.OpenSubKey("SOFTWARE\\Microsoft\\Windows Messaging Subsystem");
        if (hKLM != null)
        {
          string sMAPI = hKLM.GetValue("MAPI") as string;
          if (sMAPI != null)
          {
            if (sMAPI == "1")
            {
              return true;
            }
          }
        }
      }
      return false;
    }

    /// <summary>
    /// Gets the SMTP address of the current Outlook user.
    /// </summary>
    public static string GetCurrentUserSMTPAddress()
    {
      Type officeType;
      string result = string.Empty;

      try
      {
        // Reflection is used to avoid add-in elements and setup projects.
        officeType = Type.GetTypeFromProgID("Outlook.Application");
        object outlookApp = officeType != null ? Activator.CreateInstance(officeType) : null;
        object[] oparg = new Object[1];
        oparg[0] = "MAPI";
        if (outlookApp != null)
        {
          try
          {
            // Calls GetNameSpace through a GetProperty binding, with the single argument "MAPI".
            object nameSpace = outlookApp.GetType().InvokeMember("GetNameSpace", System.Reflection.BindingFlags.GetProperty, null, outlookApp, oparg);
            object bReturn = nameSpace.GetType().InvokeMember("Offline", System.Reflection.BindingFlags.GetProperty, null, nameSpace, null);
            object user = null;
            object accountType = null;
            object exchAccount = null;

            if (nameSpace != null)
            {
              object accounts = nameSpace.GetType().InvokeMember("CurrentUser", System.Reflection.BindingFlags.GetProperty, null, nameSpace, null);
              if (accounts != null)
              {
                user = accounts.GetType().InvokeMember("AddressEntry", System.Reflection.BindingFlags.GetProperty, null, accounts, null);
              }
              if (user != null)
              {
                accountType = user.GetType().InvokeMember("Type", System.Reflection.BindingFlags.GetProperty, null, user, null);
                exchAccount = user.GetType().InvokeMember("Address", System.Reflection.BindingFlags.GetProperty, null, user, null);
              }
            }

            // An "EX" entry type holds an Exchange address that must be resolved through the
            // address book. The Address of any other type is returned as it is. Any exception in
            // this block is swallowed, leaving whatever result was set.
            if (accountType.ToString() == "EX")
            {
              result = GetSMTPAddress(exchAccount.ToString());
            }
            else
            {
              result = exchAccount.ToString();
            }
          }
          catch
          {
          }
        }
      }
      catch (System.Runtime.InteropServices.COMException)
      {
      }
      return result;
    }

    /// <summary>
    /// Resolves an Exchange address to its SMTP address.
    /// </summary>
    private static string GetSMTPAddress(string exchangeAddress)
    {
      // Each proxy address read overwrites this value. The method returns the first proxy that
      // starts with "SMTP:", with the prefix cut off, or else the last proxy read, or empty when
      // nothing is resolved.
      string strSMTPAddress = string.Empty;

      IAddrBook addrBook = GetAddrBook();

      if (addrBook != null)
      {
        try
        {
          IntPtr ptrSPropDisplayName = IntPtr.Zero;
          // Two 16-byte unmanaged blocks: an SPropValue (4-byte tag, 4-byte pad, 8-byte value) and
          // an ADRLIST holding one ADRENTRY. All three allocations are freed in the finally below.
          IntPtr ptrSPropValue = Marshal.AllocHGlobal(16);
          IntPtr ptrAdrList = Marshal.AllocHGlobal(16);

          // Create a memory resident SPropValue structure to search by PR_DISPLAY_NAME.
          Marshal.WriteInt32(ptrSPropValue, (int)MAPI.PR_DISPLAY_NAME);				// ulPropTag
          Marshal.WriteInt32(new IntPtr(ptrSPropValue.ToInt32() + 4), 0);     // dwAlignPad
          // An ANSI copy of the name, matching the PT_STRING8 type inside PR_DISPLAY_NAME.
          ptrSPropDisplayName = Marshal.StringToHGlobalAnsi(exchangeAddress);
          Marshal.WriteInt64(new IntPtr(ptrSPropValue.ToInt32() + 8), ptrSPropDisplayName.ToInt32());	// Value (pointer)

          // Create a memory resident ADRLIST structure with room for one entry.
          Marshal.WriteInt32(ptrAdrList, 1);																	// cEntries
          Marshal.WriteInt32(new IntPtr(ptrAdrList.ToInt32() + 4), 0);						// pad
          Marshal.WriteInt32(new IntPtr(ptrAdrList.ToInt32() + 8), 1);						// rgEntries.cValues
          Marshal.WriteInt32(new IntPtr(ptrAdrList.ToInt32() + 12), ptrSPropValue.ToInt32());			// rgEntries.rgPropVals (pointer)

          try
          {
            // MAPI_DIALOG lets ResolveName prompt the user when the name is ambiguous. On S_OK the
            // entry's value count and property-array pointer are read back from offsets 8 and 12,
            // because ResolveName fills in the entry.
            if (addrBook.ResolveName(0, MAPI.MAPI_DIALOG, null, ptrAdrList) == MAPI.S_OK)
            {
              SPropValue sPropValue = new SPropValue();
              int rgEntriesCount = Marshal.ReadInt32(new IntPtr(ptrAdrList.ToInt32() + 8));
              IntPtr rgEntriesPtr = new IntPtr(Marshal.ReadInt32(new IntPtr(ptrAdrList.ToInt32() + 12)));
              if (rgEntriesPtr != ptrSPropValue)
                ptrSPropValue = IntPtr.Zero;

              for (int i = 0; i < rgEntriesCount; i++)
              {
                // Each SPropValue is 16 bytes, so entry i starts at rgEntriesPtr + 16 * i.
                sPropValue = (SPropValue)Marshal.PtrToStructure(new IntPtr(rgEntriesPtr.ToInt32() + (16 * i)), typeof(SPropValue));

                // Given the address entry, find the SMTP address in the associated objects.
                if (sPropValue.ulPropTag == MAPI.PR_ENTRYID)
                {
                  IntPtr ptrABEntry = IntPtr.Zero;
                  IntPtr ptrPropArray = IntPtr.Zero;
                  uint ulObjType = 0;
                  // A binary value keeps its byte count in the low 32 bits and a pointer to the
                  // bytes in the high 32 bits. For example, Value 0x0012345600000040 gives cb 0x40
                  // and pointer 0x00123456.
                  uint cbEntryID = (uint)(sPropValue.Value & 0xffffffffL);
                  IntPtr lpEntryID = new IntPtr((int)(sPropValue.Value >> 32));

                  // IntPtr.Zero asks for the entry's default interface. The opened entry and the
                  // property buffer from HrGetOneProp are both released in the finally.
                  if (addrBook.OpenEntry(cbEntryID, lpEntryID, IntPtr.Zero, 0, out ulObjType, out ptrABEntry) == MAPI.S_OK)
                  {
                    try
                    {
                      // The tag is multi-valued ANSI strings: (0x800F << 16) + (0x1000 | 30) =
                      // 0x800F101E.
                      if (MAPI.HrGetOneProp(ptrABEntry, (uint)MAPI.PR_EMS_AB_PROXY_ADDRESSES, out ptrPropArray) == MAPI.S_OK)
                      {
                        IntPtr lpszSMTP = IntPtr.Zero;
                        SPropValue sPropValSMTP = (SPropValue)Marshal.PtrToStructure(ptrPropArray, typeof(SPropValue));
                        // A multi-valued value splits the same way: the low 32 bits are the count,
                        // and the high 32 bits point to an array of 4-byte string pointers, read
                        // one by one below.
                        int cValuesSMTP = (int)(sPropValSMTP.Value & 0xffffffffL);
                        IntPtr rgPropVals = new IntPtr((int)(sPropValSMTP.Value >> 32));

                        for (int j = 0; j < cValuesSMTP; j++)
                        {
                          lpszSMTP = new IntPtr(Marshal.ReadInt32(new IntPtr(rgPropVals.ToInt32() + (4 * j))));
                          strSMTPAddress = Marshal.PtrToStringAnsi(lpszSMTP);

                          // Matches "SMTP:" only at the start and only in upper case, so entries
                          // that begin "smtp:" are passed over. For example, "SMTP:x" yields "x".
                          if (strSMTPAddress.IndexOf("SMTP:") == 0)
                          {
                            strSMTPAddress = strSMTPAddress.Substring(5, strSMTPAddress.Length - 5);
                            break;
                          }
                        }
                      }
                    }
                    finally
                    {
                      // The buffer is freed with MAPIFreeBuffer because MAPI allocated it; the
                      // entry is a raw COM pointer and is released directly.
                      if (ptrPropArray != IntPtr.Zero)
                        MAPI.MAPIFreeBuffer(ptrPropArray);
                      if (ptrABEntry != IntPtr.Zero)
                        Marshal.Release(ptrABEntry);
                    }
                  }
                }
              }
            }
          }
          finally
          {
            // Runs whether ResolveName succeeded, failed or threw, so the name copy and both
            // blocks are returned to the heap.
            Marshal.FreeHGlobal(ptrSPropDisplayName);
            Marshal.FreeHGlobal(ptrSPropValue);
            Marshal.FreeHGlobal(ptrAdrList);
          }
        }
        finally
        {
          // Releases the wrapper that GetAddrBook returned; the caller owns it once it has been
          // handed back.
          Marshal.ReleaseComObject(addrBook);
        }
      }

      return strSMTPAddress;
    }



    /// <summary>
    /// MAPI constants and native functions.
    /// </summary> 
    internal class MAPI
    {
      // MAPI return status constants
      //
      public const int S_OK = 0x00000000;

      //
      // MAPI PROP_TAG(type, id) macro.
      //
      public const uint MV_FLAG = 0x1000;
      /// <summary>
      /// These property types are combined with a property id as (id &lt;&lt; 16) + type to form
      /// the PR_ tags below.
      /// </summary>
      public const uint PT_UNSPECIFIED = (0);
      public const uint PT_NULL = (1);
      public const uint PT_I2 = (2);
      public const uint PT_LONG = (3);
      public const uint PT_R4 = (4);
      public const uint PT_DOUBLE = (5);
      public const uint PT_CURRENCY = (6);
      public const uint PT_APPTIME = (7);
      public const uint PT_ERROR = (10);
      public const uint PT_BOOLEAN = (11);
      public const uint PT_OBJECT = (13);
      public const uint PT_I8 = (20);
      public const uint PT_STRING8 = (30);
      public const uint PT_UNICODE = (31);
      public const uint PT_SYSTIME = (64);
      public const uint PT_CLSID = (72);
      public const uint PT_BINARY = (258);
      /// <summary>
      /// 0x1000 | 30 = 0x101E, the multi-valued form of the ANSI string type.
      /// </summary>
      public const uint PT_MV_TSTRING = (MV_FLAG | PT_STRING8);

      //
      // MAPI additional property tags
      //
      public const uint PR_SENDER_ADDRTYPE = ((0x0C1Eu << 16) + PT_STRING8);
      public const uint PR_SENDER_EMAIL_ADDRESS = ((0x0C1Fu << 16) + PT_STRING8);
      public const uint PR_SENDER_NAME = ((0x0C1Au << 16) + PT_STRING8);

      public const uint PR_ADDRTYPE = ((0x3002u << 16) + PT_STRING8);
      public const uint PR_ADDRTYPE_W = ((0x3002u << 16) + PT_UNICODE);
      public const uint PR_EMAIL_ADDRESS = ((0x3003u << 16) + PT_STRING8);
      public const uint PR_EMAIL_ADDRESS_W = ((0x3003u << 16) + PT_UNICODE);
      /// <summary>
      /// For example, (0x3001 &lt;&lt; 16) + 30 = 0x3001001E.
      /// </summary>
      public const uint PR_DISPLAY_NAME = ((0x3001u << 16) + PT_STRING8);
      public const uint PR_DISPLAY_NAME_W = ((0x3001u << 16) + PT_UNICODE);
      /// <summary>
      /// (0x0FFF &lt;&lt; 16) + 258 = 0x0FFF0102, a binary property.
      /// </summary>
      public const uint PR_ENTRYID = ((0x0FFFu << 16) + PT_BINARY);
      public const uint PR_EMS_AB_PROXY_ADDRESSES = ((0x800Fu << 16) + PT_MV_TSTRING);
      public const uint PR_SMTP_ADDRESS = ((0x39FEu << 16) + PT_STRING8);
      public const uint PR_SMTP_ADDRESS_W = ((0x39FEu << 16) + PT_UNICODE);

      // MAPILogonEx flags
      public const uint MAPI_NEW_SESSION = 0x00000002;
      public const uint MAPI_FORCE_DOWNLOAD = 0x00001000;
      public const uint MAPI_LOGON_UI = 0x00000001;
      public const uint MAPI_ALLOW_OTHERS = 0x00000008;
      public const uint MAPI_EXPLICIT_PROFILE = 0x00000010;
      public const uint MAPI_EXTENDED = 0x00000020;
      public const uint MAPI_SERVICE_UI_ALWAYS = 0x00002000;
      public const uint MAPI_NO_MAIL = 0x00008000;
      public const uint MAPI_USE_DEFAULT = 0x00000040;

      public const uint AB_NO_DIALOG = 0x00000001;

      public const uint MAPI_DIALOG = 0x00000008;

      public const string IID_IMAPIProp = "00020303-0000-0000-C000-000000000046";

      [DllImport("MAPI32.DLL", EntryPoint = "HrGetOneProp@12", CharSet = CharSet.Ansi)]
      public static extern int HrGetOneProp(IntPtr pmp, uint ulPropTag, out IntPtr ppProp);

      [DllImport("MAPI32.DLL", EntryPoint = "MAPIFreeBuffer@4", CharSet = CharSet.Ansi)]
      public static extern void MAPIFreeBuffer(IntPtr lpBuffer);

      [DllImport("MAPI32.DLL", EntryPoint = "MAPIInitialize@4", CharSet = CharSet.Ansi)]
      public static extern int MAPIInitialize(IntPtr lpMapiInit);

      /// <summary>
      /// The profile and password are marshalled as wide strings; GetAddrBook passes null for both.
      /// </summary>
      [DllImport("MAPI32.DLL", EntryPoint = "MAPILogonEx@20", CharSet = CharSet.Ansi)]
      public static extern int MAPILogonEx(uint ulUIParam, [MarshalAs(UnmanagedType.LPWStr)]  string lpszProfileName, [MarshalAs(UnmanagedType.LPWStr)] string lpszPassword, uint flFlags, out IntPtr lppSession);
    }

    //
    // Relevant data structures.
    //
    // Only the necessary fields are implemented
    [ComVisible(false)]
    [Guid("00020309-0000-0000-C000-000000000046")]
    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    interface IAddrBook
    {
      //
      // IMAPIProp
      //
      int GetLastError(int hResult,
        uint ulFlags,
        out IntPtr lppMAPIError);

      /// <summary>
      /// COM calls through an IUnknown-based interface are dispatched by slot position. The members
      /// follow the IMAPIProp then IAddrBook method order and must not be reordered or removed,
      /// even those that are never called.
      /// </summary>
      int SaveChanges(uint ulFlags);

      int GetProps(IntPtr lpPropTagArray,
        uint ulFlags,
        out uint lpcValues,
        out IntPtr lppPropArray);

      int GetPropList(uint ulFlags,
        out IntPtr lppPropTagArray);

      int OpenProperty(uint ulPropTag,
        ref Guid lpiid,
        uint ulInterfaceOptions,
        uint ulFlags,
        out IntPtr lppUnk);

      int SetProps(uint cValues,
        IntPtr lpPropArray,
        out IntPtr lppProblems);

      int DeleteProps(IntPtr lpPropTagArray,
        out IntPtr lppProblems);

      int CopyTo(uint ciidExclude,
        ref Guid rgiidExclude,
        IntPtr lpExcludeProps,
        uint ulUIParam,
        IntPtr lpProgress,
        ref Guid lpInterface,
        IntPtr lpDestObj,
        uint ulFlags,
        out IntPtr lppProblems);

      int CopyProps(IntPtr lpIncludeProps,
        uint ulUIParam,
        IntPtr lpProgress,
        ref Guid lpInterface,
        IntPtr lpDestObj,
        uint ulFlags,
        out IntPtr lppProblems);

      int GetNamesFromIDs(out IntPtr lppPropTags,
        ref Guid lpPropSetGuid,
        uint ulFlags,
        out uint lpcPropNames,
        out IntPtr lpppPropNames);

      int GetIDsFromNames(uint cPropNames,
        ref IntPtr lppPropNames,
        uint ulFlags,
        out IntPtr lppPropTags);

      /// <summary>
      /// GetSMTPAddress passes IntPtr.Zero as the interface to get the default one.
      /// </summary>
      int OpenEntry(uint cbEntryID,
        IntPtr lpEntryID,
        IntPtr lpInterface,
        uint ulFlags,
        out uint lpulObjType,
        out IntPtr lppUnk);

      int CompareEntryIDs(uint cbEntryID1,
        IntPtr lpEntryID1,
        uint cbEntryID2,
        IntPtr lpEntryID2,
        uint ulFlags,
        out uint lpulResult);

      int Advise(uint cbEntryID,
        IntPtr lpEntryID,
        uint ulEventMask,
        IntPtr lpAdviseSink,
        out uint lpulConnection);

      int Unadvise(uint ulConnection);

      int CreateOneOff([MarshalAs(UnmanagedType.LPWStr)] string lpszName,
        [MarshalAs(UnmanagedType.LPWStr)] string lpszAdrType,
        [MarshalAs(UnmanagedType.LPWStr)] string lpszAddress,
        uint ulFlags,
        out uint lpcbEntryID,
        out IntPtr lppEntryID);

      int NewEntry(uint ulUIParam,
        uint ulFlags,
        uint cbEIDContainer,
        IntPtr lpEIDContainer,
        uint cbEIDNewEntryTpl,
        IntPtr lpEIDNewEntryTpl,
        out uint lpcbEIDNewEntry,
        out IntPtr lppEIDNewEntry);

      /// <summary>
      /// lpAdrList is a raw pointer to an ADRLIST built by the caller, which the call fills in.
      /// GetSMTPAddress passes a null title.
      /// </summary>
      int ResolveName(uint ulUIParam,
        uint ulFlags,
        [MarshalAs(UnmanagedType.LPWStr)] string lpszNewEntryTitle,
        IntPtr lpAdrList);

      int Address(out uint lpulUIParam,
        IntPtr lpAdrParms,
        out IntPtr lppAdrList);

      int Details(out uint lpulUIParam,
        IntPtr lpfnDismiss,
        IntPtr lpvDismissContext,
        uint cbEntryID,
        IntPtr lpEntryID,
        IntPtr lpfButtonCallback,
        IntPtr lpvButtonContext,
        [MarshalAs(UnmanagedType.LPWStr)] string lpszButtonText,
        uint ulFlags);

      int RecipOptions(uint ulUIParam,
        uint ulFlags,
        IntPtr lpRecip);

      int QueryDefaultRecipOpt([MarshalAs(UnmanagedType.LPWStr)] string lpszAdrType,
        uint ulFlags,
        out uint lpcValues,
        out IntPtr lppOptions);

      int GetPAB(out uint lpcbEntryID,
        out IntPtr lppEntryID);

      int SetPAB(uint cbEntryID,
        IntPtr lpEntryID);

      int GetDefaultDir(out uint lpcbEntryID,
        out IntPtr lppEntryID);

      int SetDefaultDir(uint cbEntryID,
        IntPtr lpEntryID);

      int GetSearchPath(uint ulFlags,
        out IntPtr lppSearchPath);

      int SetSearchPath(uint ulFlags,
        IntPtr lpSearchPath);

      int PrepareRecips(uint ulFlags,
        IntPtr lpSPropTagArray,
        IntPtr lpRecipList);
    }

    [ComVisible(false)]
    [Guid("00020300-0000-0000-C000-000000000046")]
    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    interface IMAPISession
    {
      /// <summary>
      /// Slot order matters here as well: the members must keep the IMAPISession method order.
      /// </summary>
      int GetLastError(int hResult,
        uint ulFlags,
        out IntPtr lppMAPIError);

      int GetMsgStoresTable(uint ulFlags,
        out IntPtr lppTable);

      int OpenMsgStore(uint ulUIParam,
        uint cbEntryID,
        IntPtr lpEntryID,
        ref Guid lpInterface,
        uint ulFlags,
        out IntPtr lppMDB);

      /// <summary>
      /// GetAddrBook calls this with AB_NO_DIALOG and reads the raw address-book pointer from
      /// lppAdrBook.
      /// </summary>
      int OpenAddressBook(uint ulUIParam,
        IntPtr lpInterface,
        uint ulFlags,
        out IntPtr lppAdrBook);

      int OpenProfileSection(ref Guid lpUID,
        ref Guid lpInterface,
        uint ulFlags,
        out IntPtr lppProfSect);

      int GetStatusTable(uint ulFlags,
        out IntPtr lppTable);

      int OpenEntry(uint cbEntryID,
        IntPtr lpEntryID,
        ref Guid lpInterface,
        uint ulFlags,
        out uint lpulObjType,
        out IntPtr lppUnk);

      int CompareEntryIDs(uint cbEntryID1,
        IntPtr lpEntryID1,
        uint cbEntryID2,
        IntPtr lpEntryID2,
        uint ulFlags,
        out uint lpulResult);

      int Advise(uint cbEntryID,
        IntPtr lpEntryID,
        uint ulEventMask,
        IntPtr lpAdviseSink,
        out uint lpulConnection);

      int Unadvise(uint ulConnection);

      int MessageOptions(uint ulUIParam,
        uint ulFlags,
        [MarshalAs(UnmanagedType.LPWStr)] string lpszAdrType,
        IntPtr lpMessage);

      int QueryDefaultMessageOpt([MarshalAs(UnmanagedType.LPWStr)] string lpszAdrType,
        uint ulFlags,
        out uint lpcValues,
        out IntPtr lppOptions);

      int EnumAdrTypes(uint ulFlags,
        out uint lpcAdrTypes,
        out IntPtr lpppszAdrTypes);

      int QueryIdentity(out uint lpcbEntryID,
        out IntPtr lppEntryID);

      int Logoff(uint ulUIParam,
        uint ulFlags,
        uint ulReserved);

      int SetDefaultStore(uint ulFlags,
        uint cbEntryID,
        IntPtr lpEntryID);

      int AdminServices(uint ulFlags,
        out IntPtr lppServiceAdmin);

      int ShowForm(uint ulUIParam,
        IntPtr lpMsgStore,
        IntPtr lpParentFolder,
        ref Guid lpInterface,
        uint ulMessageToken,
        IntPtr lpMessageSent,
        uint ulFlags,
        uint ulMessageStatus,
        uint ulMessageFlags,
        uint ulAccess,
        [MarshalAs(UnmanagedType.LPWStr)] string lpszMessageClass);

      int PrepareForm(ref Guid lpInterface,
        IntPtr lpMessage,
        out uint lpulMessageToken);
    }

    // Property value structure
    //
    public struct SPropValue
    {
      /// <summary>
      /// Matches the 16-byte native layout that the offset arithmetic above assumes. The 8-byte
      /// value union is read as a raw Int64 and split by hand.
      /// </summary>
      public uint ulPropTag;
      public uint dwAlignPad;
      public Int64 Value;
    }

    /// <summary>
    /// Throws ApplicationException when MAPIInitialize fails. Returns null when neither logon
    /// yields a session or no address book is opened, and otherwise returns an address-book wrapper
    /// that the caller must release.
    /// </summary>
    private static IAddrBook GetAddrBook()
    {
      if (MAPI.MAPIInitialize(IntPtr.Zero) == 0)
      {
        IntPtr lpMAPISession = IntPtr.Zero;

        // First tries to share an existing session. Only if that leaves no session does it start a
        // new one on the default profile.
        MAPI.MAPILogonEx(0, null, null, MAPI.MAPI_ALLOW_OTHERS | MAPI.MAPI_EXTENDED, out lpMAPISession);

        if (lpMAPISession == IntPtr.Zero)
          MAPI.MAPILogonEx(0, null, null, MAPI.MAPI_NEW_SESSION | MAPI.MAPI_USE_DEFAULT | MAPI.MAPI_EXTENDED, out lpMAPISession);

        if (lpMAPISession != IntPtr.Zero)
        {
          try
          {
            object objMAPISession = Marshal.GetObjectForIUnknown(lpMAPISession);

            if (objMAPISession != null)
            {
              try
              {
                IMAPISession mapiSession = objMAPISession as IMAPISession;

                if (mapiSession != null)
                {
                  IntPtr lpMAPIAddrBook = IntPtr.Zero;

                  mapiSession.OpenAddressBook(0, IntPtr.Zero, MAPI.AB_NO_DIALOG, out lpMAPIAddrBook);

                  if (lpMAPIAddrBook != IntPtr.Zero)
                  {
                    try
                    {
                      object objMAPIAddrBook = Marshal.GetObjectForIUnknown(lpMAPIAddrBook);

                      if (objMAPIAddrBook != null)
                      {
                        // The wrapper holds its own reference, so the raw pointer is still
                        // released in the finally as the method returns.
                        return objMAPIAddrBook as IAddrBook;
                      }
                    }
                    finally
                    {
                      Marshal.Release(lpMAPIAddrBook);
                    }
                  }
                }

              }
              finally
              {
                // The session wrapper and its raw pointer are released on every path, including
                // when the address book is returned.
                Marshal.ReleaseComObject(objMAPISession);
              }
            }

          }
          finally
          {
            Marshal.Release(lpMAPISession);
          }
        }
      }
      else
      {
        throw new ApplicationException("MAPI can not be initialized.");
      }
      return null;
    }

    static void Application_MAPILogonComplete()
    {
    }

  }

}
