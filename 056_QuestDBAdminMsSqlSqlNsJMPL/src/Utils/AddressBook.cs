/*
 * Opens a native address-book picker through an exported function of a wrapper DLL and turns its
 * output into Recipient objects. The first AddressBookDialog fills two buffers with ';'-separated
 * names and e-mail lists and gets back a result code and a selection count. It then logs the
 * outcome through Settings.Logger, throwing only when logon fails. The second overload calls the
 * first, splits the buffers into Recipient objects, and returns an empty array when nothing was
 * selected.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using Quest.DBAdmin.Common.Sys;
using Quest.DBAdmin.MsSql.SqlNsJM.PL.Utils.Resources;

namespace Quest.DBAdmin.MsSql.SqlNsJM.PL.Utils
{
	public class AddressBook
	{
		/// <summary>
		/// The caption and mail buffer are marshalled as ANSI strings, while the names buffer and
		/// DLL path are UTF-16. The return value is the number of recipients selected.
		/// </summary>
		[ DllImport ( "DllWrapper.dll", EntryPoint="AddressBook", CharSet=CharSet.Unicode )]
		private static extern int f_OpenAddressBook (   
			[ MarshalAs( UnmanagedType.LPStr) ] string	Caption ,
			[ MarshalAs( UnmanagedType.LPWStr)] StringBuilder Recipents ,
			[MarshalAs( UnmanagedType.LPStr)] StringBuilder Mails,
			out ErrorMessageCode MessageCode,
			[ MarshalAs( UnmanagedType.LPWStr) ] string DllAddress,
			[ MarshalAs( UnmanagedType.U4 ) ] int Handle
			);

		public static ErrorMessageCode AddressBookDialog (
			string Caption, 
			out StringBuilder Recipents, 
			out StringBuilder EMails,
			out int recipients,
			int Handle)
		{
            ErrorMessageCode messageCode;
			// The path of the platform's MAPI library, passed on to the wrapper.
			string DllAddress = "MAPI32.DLL";
			
			//create a buffer for results
			Recipents = new StringBuilder( 32768 ); //space big enough for 256 names
			EMails = new StringBuilder(  65536 );	//space big enough for 256 * 256 emails
			
			//call the open dialog and get back recipients and # selected
			recipients = f_OpenAddressBook ( 
				Caption, 
				Recipents, 
				EMails,
				out messageCode,
				DllAddress,
				Handle );

            ResourceHelperMUI rh = Settings.Resource.UtilsLog;
            string msg;
            
            // Turns the result code into a log message read from the UtilsLog resources; codes the
            // switch does not list use the unknown-error text.
            switch (messageCode)
            {
                case ErrorMessageCode.errNo:
                   msg = rh.GetResString("AddressBookSuccess");
                    break;
                case ErrorMessageCode.errCannotInitializeMAPI:
                    msg = rh.GetResString("errCannotGetMAPIInitialize");
                    break;
                case ErrorMessageCode.errCannotLoadMAPIFunction:
                    msg = rh.GetResString("errMAPILogonExPointerIsNull");
                    break;
                case ErrorMessageCode.errLogonIsNotSuccessful:
                    msg = rh.GetResString("errLogonIsNotSuccessful");
                    break;
                case ErrorMessageCode.errABEntryRetrievalError:
                    msg = rh.GetResString("errCannotLoadMAPIFreeBuffer");
                    break;
                case ErrorMessageCode.errAddressbookWasNotSuccessfullyInvokedOrWasCanceled:
                    msg = rh.GetResString("errAddressbookWasNotSuccessfullyInvokedOrWasCanceled");
                    break;
                case ErrorMessageCode.errSessionisNull:
                    msg = rh.GetResString("errSessionIsNull");
                    break;
                case ErrorMessageCode.errCannotLoadMapi32Dll:
                    msg = rh.GetResString("errCannotLoadMapi32Dll");
                    break;
                default:
                    msg = rh.GetResString("errUnknownAddressBookError");
                    break;
            }

            // A normal result, a cancelled dialog and an address-book entry retrieval error are
            // logged as Information and fall through. Every other code is logged as Error and
            // returned at once, and a failed logon throws instead of returning.
            switch (messageCode)
            {
                case ErrorMessageCode.errNo:
                case ErrorMessageCode.errAddressbookWasNotSuccessfullyInvokedOrWasCanceled:
                case ErrorMessageCode.errABEntryRetrievalError:
                    break;

                default:
                    Settings.Logger.Write(msg, SeverityLevels.Error, Settings.Resource.UtilsLog.GetResString("AddressBookUnit"));
                    if (messageCode == ErrorMessageCode.errLogonIsNotSuccessful)
                    {
                        throw new Exception(Settings.Resource.UtilsLog.GetResString("UnableToLogon"));
                    }                
                    return messageCode;
            }
            Settings.Logger.Write(msg, SeverityLevels.Information, Settings.Resource.UtilsLog.GetResString("AddressBookUnit"));
            // The selected names are logged only when the count is positive.
            if (recipients > 0)
            {
                Settings.Logger.Write(Resources.ProjectStringsLog.Selected + " " + Recipents.ToString(), SeverityLevels.Information, Settings.Resource.UtilsLog.GetResString("AddressBookUnit"));
            }
			return messageCode;
		}

		public static Recipient[] AddressBookDialog (
			string Caption,
			int Handle )
		{
			StringBuilder Recipents, EMails;
			int recipients;

			//fire the find dialog and get info
			AddressBookDialog ( 
				Caption, 
				out Recipents, 
				out EMails,
				out recipients,
				Handle );

			//split the info into an array of strings
			Recipient[] Selected = null;

			// The result code from the first overload is ignored; only the count decides whether
			// the buffers are parsed.
			if ( recipients > 0 ) 
			{
				//separate the strings of all recipients
				string[] Names = Recipents.ToString().Split ( ';' );

				//separate the strings of all emails
				string[] mails = EMails.ToString().Split ( ';' );

				Selected = new Recipient[Names.Length];

				for ( int i=0; i< Selected.Length;i++)
				{
					// Names and e-mail lists are paired by position, and each list is split on
					// spaces. For example, names "N1;N2" and mails "e1 e2;e3" give N1 with {e1,
					// e2} and N2 with {e3}.
					Selected[i] = new Recipient ( Names[i], mails[i].Split ( ' ' ) );
				}
			}

			// declared null to make cs0165 non critical
            if (Selected == null)
            {
                // Callers get an empty array rather than null when nothing was selected.
                return new Recipient[0];
            }
            else
            {
                return Selected;
            }
		}
	
	}
}
