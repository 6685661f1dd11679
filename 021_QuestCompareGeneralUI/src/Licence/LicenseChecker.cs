using System;
using System.Windows.Forms;
using System.ComponentModel;

using Quest.Compare.General.Sys;
using Quest.Compare.General.Sys.LicenseCheck;

using System.IO;

namespace Quest.Compare.General.UI.Licence
{
	/// <summary>
	/// Keeps a license key and site message encrypted in one file under local application data, one
	/// folder per plugin, and checks them through CPAWrapper.
	/// </summary>
	public class LicenseChecker
	{
    // login strings
		private string m_sKey;
		private string m_sMessage;
		private uint m_uiProductNumber;
		private bool m_bShowMessages;

		private static string m_sFileBasePath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + @"\LorleFen\";
		private static string m_sFileName     = @"license.key";
		private static string m_sCryptKey1    = @"YOURKEY1";
		private static string m_sCryptKey2    = @"YOURKEY2";
		private string m_sFullPath;

		public enum Product { None, Schema, Data, Server };
		private Product m_enumProductName;
		
		public struct KeyOptions
		{
			public bool Trial;
			public bool TrialLimitOverride;
			public bool Schema;
			public bool Data;
			public bool Server;
		}

		public LicenseChecker(string sPluginName)
		{
			// Without a product ID and product, the product stays None, so CheckLicense applies
			// only the key check.
			m_sFullPath = m_sFileBasePath + sPluginName;
		}

		public LicenseChecker(string sPluginName, uint uiProductID, Product enumProductName)
		{
			m_sFullPath = m_sFileBasePath + sPluginName;
			m_uiProductNumber = uiProductID;
			m_enumProductName = enumProductName;
		}

		#region Static Wrappers for easy license checking from different solutions
		public static string GetVersionName(string sPluginName)
		{
			LicenseChecker Licence = new LicenseChecker(sPluginName);
			Licence.ReadKeyAndMessageFromFile();
			// The trial bit comes from the first option entry of the key.
			if (Licence.GetOptions().Trial)
			{
				return "Trial Version";
			}
			else
			{
				return "Commercial Version";
			}
		}
		public static string GetExpirationDateStatic(string sPluginName)
		{
			uint expiration = 0;
			
			LicenseChecker Licence = new LicenseChecker(sPluginName); 
			if (Licence.GetDaysCount(out expiration))
			{
				// Zero days means the key has no expiry. That case and a failed check both give an
				// empty string.
				if (expiration != 0)
				{
					return Licence.GetExpirationDateFromDays(expiration);
				}
				else
				{
					return string.Empty;
				}
			}
			else
			{
				return string.Empty;
			}
		}
		public static int GetNumberOfDaysLeftStatic(string sPluginName)
		{
			uint expiration = 0;

			LicenseChecker Licence = new LicenseChecker(sPluginName); 
			if (Licence.GetDaysCount(out expiration))
			{
				if (expiration != 0)
				{
					return Licence.GetDaysLeftFromDays(expiration);
				}
				else
				{
					// int.MaxValue marks a key without expiry. int.MinValue marks a key that could
					// not be checked.
					return int.MaxValue;
				}
			}
			else
				return int.MinValue;
		}
		public static bool LicenceCheckingStatic(uint iProductID, bool bShowMessages, bool bShowForm, string sPluginName, Product enumProductName)
		{
			LicenseChecker Licence = new LicenseChecker(sPluginName, iProductID, enumProductName);
			return Licence.LicenseChecking(bShowMessages, bShowForm);
		}

		public static bool LicenceUpdateStatic(uint iProductID, string sPluginName, Product enumProductName)
		{
			LicenseChecker Licence = new LicenseChecker(sPluginName, iProductID, enumProductName);
			return Licence.LicenseUpdate();
		}
		#endregion

		#region public members
		
		#region LicenseInfo Members
    // returns the SiteMessage stored in the key file on disk
		public string GetSiteMessage()
		{
  		ReadKeyAndMessageFromFile();
			return m_sMessage;
		}
		// gets a product name, based on the site message
		public string GetVersionNameBySiteMessage(string sSiteMessage)
		{
			// Only this exact, case-sensitive site message counts as commercial. Anything else,
			// null included, is reported as trial.
			if (sSiteMessage == "LorleFen")
			{
				return "Commercial Version";
			}
			else
			{
				return "Trial Version";
			}
		}
		public bool GetDaysCount(out uint uiDaysCount)
		{
		  ReadKeyAndMessageFromFile();
			uint uiIndex;
			uint uiOptions;
			// Success is decided only by the return code of LicenseInfo. The outcome of reading
			// the file is not looked at.
			return (CPAWrapper.LicenseInfo(m_sKey, out uiIndex, out uiOptions, out uiDaysCount) == LicenceReturnCode.LICENSE_OK);
		}

		#endregion

		#region LicenseUpdate
		public bool LicenseUpdate()
		{
		  ReadKeyAndMessageFromFile();
			FormLicence fl = new FormLicence();			// create a Licence form
			// fl_Closing validates the entered key and can keep the form open. Both handlers are
			// removed once ShowDialog returns.
			fl.Closing += new CancelEventHandler(this.fl_Closing);
			fl.ValuesChanged += new EventHandler(this.fl_ValuesChanged);
			DialogResult dr = fl.ShowDialog(); // Show the form
			fl.ValuesChanged -= new EventHandler(this.fl_ValuesChanged);
			fl.Closing -= new CancelEventHandler(this.fl_Closing);
			// if user pressed "Save" button on Licence form
			if(dr == DialogResult.OK)
			{
				// When OK comes back, fl_Closing has already copied and validated the key, so only
				// writing remains.
				if(!WriteKeyAndMessageToFile())
				{
					return false;
				}
			}
			else
			{
				return false;
			}
			return true;
		}

		#endregion

		#region LicenseChecking
		/// <summary>
    /// Checks the licence for expiry and key file integrity, pops up the licence update from if necessary.
    /// </summary>
    /// <returns>true if licence OK, false otherwise</returns>
		public bool LicenseChecking(bool bShowMessages, bool bShowForm)
		{
			m_bShowMessages = bShowMessages;
			ReadKeyAndMessageFromFile();

			// if license out of date
			if ((CheckLicense(m_sKey, m_sMessage, false) != LicenceReturnCode.LICENSE_OK) )
			{
				if (!bShowForm)
				{
					return false;
				}
				FormLicence fl = new FormLicence();			// create a Licence form
				fl.Closing += new CancelEventHandler(this.fl_Closing);
				fl.ValuesChanged += new EventHandler(this.fl_ValuesChanged);
				DialogResult dr = fl.ShowDialog(); // Show the form
				fl.ValuesChanged -= new EventHandler(this.fl_ValuesChanged);
				fl.Closing -= new CancelEventHandler(this.fl_Closing);
				// if user pressed "Save" button on Licence form
				if(dr == DialogResult.OK) 
				{
					if(!WriteKeyAndMessageToFile())
					{
						return false;
					}
				}
				else
				{
					return false;
				}
			}
			GetOptions();
			return true;
		}
		#endregion
		#region File I/O
		public bool ReadKeyAndMessageFromFile()
		{
			StreamReader fs = null;
			try
			{
				// The first line holds the key and the second the site message, each with its own
				// crypt key. Any failure returns false, and a failure on the second line leaves
				// the key already replaced.
				fs = new StreamReader(m_sFullPath + @"\" + m_sFileName);
				// Read from file, decrypt and write to variables
				m_sKey     = CryptoHelper.DecryptData(m_sCryptKey1, fs.ReadLine());
				m_sMessage = CryptoHelper.DecryptData(m_sCryptKey2, fs.ReadLine());
			}
			catch
			{
				return false;
			}
			finally
			{
				if (fs != null)
				{
					fs.Close();
				}
			}
			return true;
		}

		public bool WriteKeyAndMessageToFile()
		{
			StreamWriter fs = null;
			try
			{
				// The plugin folder is created on first save. The file is overwritten, not
				// appended.
				if (!Directory.Exists(m_sFullPath))
				{
					Directory.CreateDirectory(m_sFullPath);
				}
				fs = new StreamWriter(m_sFullPath + @"\" + m_sFileName, false);
				fs.WriteLine(CryptoHelper.EncryptData(m_sCryptKey1, m_sKey));
				fs.WriteLine(CryptoHelper.EncryptData(m_sCryptKey2, m_sMessage));
			}
			catch
			{
				return false;
			}
			finally
			{
        if (fs != null)
        {
          fs.Close();
        }
			}	      
			return true;
		}

		#endregion

		#endregion

		#region private members
		/// <summary>
		/// Converts number of days returned from the CheckLicense into a date
		/// </summary>
		public string GetExpirationDateFromDays(uint uiDays)
		{
			// new DateTime() is 1 January of year 1, so adding 2001 years gives 1 January 2002 as
			// day zero. 10 days becomes 11 January 2002, in the current culture's short date
			// format.
			DateTime window2000 = new DateTime().AddYears(2001);
			DateTime dt = window2000.AddDays(uiDays);
			return dt.ToShortDateString();
		}

		public int GetDaysLeftFromDays(uint uiDays)
		{
			DateTime dtToday = DateTime.Today;
			DateTime window2000 = new DateTime().AddYears(2001);
			DateTime dt = window2000.AddDays(uiDays);

			// Days truncates toward zero and turns negative once the date has passed. Expiring
			// today gives 0.
			TimeSpan tsLeft = dt.Subtract(dtToday);
			return tsLeft.Days;
		}

		public KeyOptions GetOptions()
		{
			int index, options, days;
			// The first entry carries the trial flags in bits 0 and 1. The next carries the
			// products: bit 0 Schema, bit 1 Data, bit 2 Server.
			CPAWrapper.GetFirst(m_sKey, 0, out index, out options, out days);
			KeyOptions koReturnValue;
			koReturnValue.Trial				  = ((options & 0x01) == 0x01);
			koReturnValue.TrialLimitOverride  = ((options & 0x02) == 0x02);
			CPAWrapper.GetNext(m_sKey, 0, out index, out options, out days);
			koReturnValue.Schema				= ((options & 0x01) == 0x01);
			koReturnValue.Data					= ((options & 0x02) == 0x02);
			koReturnValue.Server				= ((options & 0x04) == 0x04);
			return koReturnValue;
		}

		public bool IsKeyOKForPlugin()
		{
			KeyOptions koKey = GetOptions();

			switch(m_enumProductName)
			{
				case Product.Schema : return koKey.Schema;
				case Product.Data : return koKey.Data;
				case Product.Server : return koKey.Server;
			}
			// Product.None, or any other value, never passes here. CheckLicense skips this call
			// for None.
			return false;
		}
		/// <summary>
		/// Handles the closing of the license panel.
		/// If the license is ok, it closes, otherwise it tells the user what is wrong.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void fl_Closing(object sender, CancelEventArgs e)
		{
			// Only an OK close is validated, so cancelling always closes. Setting e.Cancel keeps
			// the dialog open for the user to correct the key.
			if (((FormLicence)sender).DialogResult == DialogResult.OK)
			{
				m_sKey	   = ((FormLicence)sender).Key;
				m_sMessage = ((FormLicence)sender).Message;
				if(CheckLicense(m_sKey, m_sMessage, m_bShowMessages) != LicenceReturnCode.LICENSE_OK) 
				{
					e.Cancel = true;
				}
			}
		}
		/// <summary>
		/// Handles the changing of values within the license key form.
		/// Once a valid license is entered, it is reported to the user.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void fl_ValuesChanged(object sender, EventArgs e)
		{
			// Runs on every edit, so the fields follow the form even if it is later cancelled. No
			// message box is shown here.
			m_sKey	   = ((FormLicence)sender).Key;
			m_sMessage = ((FormLicence)sender).Message;
			if(CheckLicense(m_sKey, m_sMessage, false) == LicenceReturnCode.LICENSE_OK) 
			{
				uint uiIndex;
				uint uiOptions;
				uint uiDaysCount;
				CPAWrapper.LicenseInfo(m_sKey, out uiIndex, out uiOptions, out uiDaysCount);
				((FormLicence)sender).VersionInfo = GetVersionNameBySiteMessage(m_sMessage);
				if (uiDaysCount != 0)
				{
					((FormLicence)sender).VersionInfo = ((FormLicence)sender).VersionInfo + ", actual until " + GetExpirationDateFromDays(uiDaysCount) + ".";
				}
			}
			else
			{
				((FormLicence)sender).VersionInfo = "Wrong license key or trial period is over.";
			}
		}
		/// <summary>
		/// Checks the license
		/// Displays error/success messages while key is unchecked.
		/// </summary>
		/// <param name="Key">the key we recieved from config</param>
		/// <param name="Message">the message identifying this plugin</param>
		/// <param name="bShowMessages">display the license being checked</param>
		private LicenceReturnCode CheckLicense(string Key, string Message, bool bShowMessages)
		{
			uint options;				// the license supports these options
			int index = 0;				// symbols checked = 0

			LicenceReturnCode lrcReturnCode = CPAWrapper.LicenseCheck3(Key, Message, m_uiProductNumber, out options, ref index);

			bool bKeyOk;
			if (m_enumProductName == Product.None)
			{
				bKeyOk = true;
			}
			else
			{
				bKeyOk = IsKeyOKForPlugin();
			}

			// One message covers both a bad key and a key without this product.
			if ((lrcReturnCode != LicenceReturnCode.LICENSE_OK) || (!bKeyOk))
			{
				if (bShowMessages)
				{
					MessageBox.Show("License key or site message is incorrect!");
				}
			}

			// A product mismatch takes precedence over the LicenseCheck3 code, so a valid key for
			// another product returns LICENSE_BAD_PRODUCT_NUMBER.
			if (!bKeyOk)
			{
				return LicenceReturnCode.LICENSE_BAD_PRODUCT_NUMBER;
			}

			return lrcReturnCode;
		}
    #endregion
	}
}
