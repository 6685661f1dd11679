/*
 * Hosts the MySQL sync options page inside a plugin configuration control. The page is bound to
 * the MySQL entry of the shared Options.Instance.SyncOptions and loaded when the control is built.
 * SaveConfig writes the page back and raises a change notification only when the page reports
 * changes, then always persists Options.Instance. Help lookups return a fixed topic path within
 * Options.HelpFileName.
 */
using System;
using System.Windows.Forms;
using System.Xml.Serialization;

using Quest.Toad.Settings;
using Quest.Toad.Help;
using Quest.Toad.Plugin;

using Quest.DataCompare.UI;
using Quest.DataCompare.UI.GeneralUI;
using Quest.DataCompare.UI.OptionPages;
using Quest.DataCompare.PL;
using Quest.DataCompare.PL.Enumerators;

namespace Quest.Toad.DataCompareAndSync.Plugin
{
	public sealed class DataCompareOptionsMySQL : UserControl, IConfigControl, IHelpContext
	{
		private OptionPageMySQL m_optionsMySQL;

		private string caption;
		#region IConfigControl Members
		private void InitializeComponent() {
			this.SuspendLayout();
			this.Name = "DataCompareOptionsMySQL";
			this.ResumeLayout(false);
		}
		public DataCompareOptionsMySQL()
		{
			// Sets the user folder before Options.Instance is first read below.
			Options.SetUserFolderByApp(Quest.Toad.Plugin.Plugin.ApplicationDataDirectory);
			this.InitializeComponent();

			m_optionsMySQL = new OptionPageMySQL() {
				SynchronizeOptions = Options.Instance.SyncOptions[ServerType.MySQL],
				Dock = DockStyle.Fill
			};
			Controls.Add(m_optionsMySQL);
			// Loads the bound options into the page once it is docked into this control.
			m_optionsMySQL.OptionsLoad();
		}
		
		public void SaveConfig()
		{
			try {
				// Nothing is written back or announced unless the page reports an edit.
				if (this.m_optionsMySQL.Changed) {
					OptionsEventArgs args = new OptionsEventArgs() { UsedBy = UsedBy.Plugin, TypeOptions = OptionsType.MySQL };
					if (this.m_optionsMySQL.Changed) {
						m_optionsMySQL.OptionsSave();
						Options.RaiseOptionsChangedNotify(this, args);
					}
				}
			} catch (Exception e) {
				// Options.Cancel runs before the plugin reports the exception.
				Options.Cancel();
				Quest.Toad.Plugin.Plugin.Exception(this, e);
			}
			// Runs whether or not anything changed, and also after a caught exception.
			Options.Instance.Save();
		}
		#endregion

		#region IToadConfigControl Members

		/// <summary>
		/// Kept only in the field; this control does not read or set it.
		/// </summary>
		public	string Caption
		{
			get
			{
				return this.caption;
			}
			set
			{
				this.caption = value;
			}
		}

		public string GetToolTip(Control control)
		{ return ""; }
		#endregion

		#region IHelpContext Members

		/// <summary>
		/// Invoke context help.
		/// </summary>
		public bool InvokeContextHelp()
		{
			return false;
		}

		/// <summary>
		/// Provide a string that specifies the HELP key word for the current control.
		/// </summary>
		/// <returns>A known HELP keyword.</returns>
		public string HelpContext()
		{
			// The topic path is resolved within the file returned by HelpFile.
			return "Data_Compare\\Options\\MySQL_Script_Options.htm";
		}

		/// <summary>
		/// Provide a string that specifies the HELP file to use.
		/// </summary>
		/// <returns></returns>
		public string HelpFile()
		{
			return Options.HelpFileName;
		}

		#endregion
	}
}
