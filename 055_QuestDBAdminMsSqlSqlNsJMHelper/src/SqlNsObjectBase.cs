/*
 * Wraps a control or form so it can be shown modeless or modal, restores and saves each
 * component's window position and size through an XML config file, and relays form events to
 * subscribers. A derived class supplies the form through CreateForm. Show and ShowDialog call
 * InitializeForm, which loads the config once per process, creates the form once per instance and
 * applies saved bounds. The config data set, the one-time flags and the help and action events are
 * static, so every instance shares them. Closing a form writes its bounds back and rewrites the
 * whole file.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Data;
using System.IO;
using System.Data.SqlClient;
using System.Reflection;
using Quest.DBAdmin.Common.Sys;
using Quest.DBAdmin.MsSql.SqlNsJM.UI;
using Quest.DBAdmin.MsSql.SqlNsJM.UI.Utils;
using Quest.DBAdmin.MsSql.SqlNsJM.Helper.Help;
using Quest.JobManagement.Events;

namespace Quest.DBAdmin.MsSql.SqlNsJM.Helper
{
	public abstract class SqlNsObjectBase : IDisposable
	{
		#region Fields

		/// <summary>
		/// Control hosted by the form; may be null. Its ToString is the key of the layout row, and
		/// the form's ToString is used when there is no control.
		/// </summary>
		protected IPageAbleControlBase m_ctr;
		protected String m_databaseName;
		protected Form m_form;

		/// <summary>
		/// Layout table and version table, loaded on the first InitializeForm and shared by all
		/// instances from then on.
		/// </summary>
		private static System.Data.DataSet m_xml = null;
		/// <summary>
		/// Set false after the first instance with a control hooks the static SqlNSFormBase events,
		/// so later instances do not subscribe again and those events reach only that first
		/// instance's handlers.
		/// </summary>
		private static bool m_firstTime = true;
		private static bool m_openNewConnection = true;

		protected static Form modelessDialogsStayOnTopOwner;
		protected bool modelessDialogsStayOnTop;

		/// <summary>
		/// Ensures the static help relay is attached to HelpFile only once per process.
		/// </summary>
		private static bool HelpHandlerAssigned = false;

		public event ScriptHandler ScriptChanges;
        public static event Quest.JobManagement.Events.SomeActionHandler SomeActionHappened;
        public event Quest.JobManagement.Events.SomeActionHandler ObjectCreated;
        public event Quest.JobManagement.Events.SomeActionHandler ObjectAltered;

		#endregion Fields

		#region Constructor

		public SqlNsObjectBase()
		{
			try
			{
				if (!HelpHandlerAssigned)
				{
					HelpHandlerAssigned = true;
					Quest.DBAdmin.MsSql.SqlNsJM.UI.Utils.HelpFile.HelpRequest += new Quest.DBAdmin.MsSql.SqlNsJM.UI.Utils.SendHelpRequestHandler(HelpFile_HelpRequest);
				}
				// Any missing value or non-integer text throws into the catch below, which falls
				// back to both defaults.
				if(RegistryHelper.KeyExists("HKEY_CURRENT_USER\\Software\\LorleFen\\SQLNS"))
				{
					int buffer = int.Parse(RegistryHelper.GetValue("HKEY_CURRENT_USER\\Software\\LorleFen\\SQLNS", "GenerateScriptToLogBeforeSave").ToString());

					// Only the value 1 turns script logging on; any other integer turns it off.
					Quest.DBAdmin.MsSql.SqlNsJM.UI.Settings.SaveScriptToLog = (buffer==1)?true:false;
					buffer = int.Parse(RegistryHelper.GetValue("HKEY_CURRENT_USER\\Software\\LorleFen\\SQLNS", "LoggingLevel").ToString());
					// Levels 1 to 3 are kept; 0, negatives and anything above 3 become 0, so for
					// example 5 gives 0.
					if(buffer>0 && buffer<=3)
						Quest.DBAdmin.MsSql.SqlNsJM.UI.Settings.LoggingLevel = buffer;
					else
						Quest.DBAdmin.MsSql.SqlNsJM.UI.Settings.LoggingLevel = 0;
				}
				else
				{
					Quest.DBAdmin.MsSql.SqlNsJM.UI.Settings.SaveScriptToLog = false;
					Quest.DBAdmin.MsSql.SqlNsJM.UI.Settings.LoggingLevel = 0;
				}
			}
			catch(Exception exc)
			{
				Console.WriteLine("{0}", exc.Message);
				Quest.DBAdmin.MsSql.SqlNsJM.UI.Settings.SaveScriptToLog = false;	
				Quest.DBAdmin.MsSql.SqlNsJM.UI.Settings.LoggingLevel = 0;
			}
		}

		#endregion Constructor

		#region Properties

		/// <summary>
		/// Static owner for modeless forms; the setter also passes it to SqlNSFormBase. Show makes
		/// it the owner of each modeless form, while the ShowDialog overloads do not use it.
		/// </summary>
		public static Form ModelessDialogsStayOnTopOwner
		{
			get
			{
				return modelessDialogsStayOnTopOwner;
			}
			set
			{
                SqlNSFormBase.ModelessDialogsStayOnTopOwner = value;
				modelessDialogsStayOnTopOwner = value;
			}
		}

		protected bool m_selectiveEnable = true;
		protected bool showInTaskBar = true;
		protected bool canBeMinimized = true;

		/// <summary>
		/// The stored value is applied when InitializeForm creates the form, and is pushed at once
		/// if the form already exists.
		/// </summary>
		public bool ShowInTaskBar
		{
			get 
			{ 
				return showInTaskBar; 
			}
			set 
			{ 
				showInTaskBar = value;
				if (m_form != null)
				{
					m_form.ShowInTaskbar = value;
				}
			}
		}

		/// <summary>
		/// Same pattern as ShowInTaskBar, for the minimize box.
		/// </summary>
		public bool CanBeMinimized
		{
			get 
			{ 
				return canBeMinimized; 
			}
			set 
			{ 
				canBeMinimized = value;
				if (m_form != null)
				{
					m_form.MinimizeBox = value;
				}
			}
		}

		#endregion Properties

		#region Methods

		/// <summary>
		/// Maps the UI help topic to a Help topic and raises the static HelpRequest event only when
		/// someone has subscribed.
		/// </summary>
		private static void HelpFile_HelpRequest(object sender, Quest.DBAdmin.MsSql.SqlNsJM.UI.Utils.HelpTopics topic)
		{
			if(HelpRequest != null)
				HelpRequest(sender, Help.Topics.GetTopic(topic));
		}

		public void Show()
		{
			// InitializeForm must run first, since it creates m_form on the first call.
			InitializeForm();
            if (modelessDialogsStayOnTopOwner != null)
            {
                m_form.Owner = modelessDialogsStayOnTopOwner;
            }
			m_form.Show();
		}

		public DialogResult ShowDialog()
		{
			InitializeForm();
			// Modal dialogs shown this way never appear in the taskbar, whatever ShowInTaskBar
			// holds; the overload taking an owner keeps that setting.
			m_form.ShowInTaskbar = false;
			return m_form.ShowDialog();
		}

		public DialogResult ShowDialog(IWin32Window owner)
		{
			InitializeForm();
			return m_form.ShowDialog(owner);
		}

		/// <summary>
		/// Applies saved bounds for this component. Top and left are clamped to 0, and the size is
		/// cut to fit the primary screen's working area; if the cut size falls below the form's
		/// minimum, the method returns without setting a position. Example: working height 1000,
		/// top 300 and height 800 give height 1000 - 300 = 700.
		/// </summary>
		private void SetConfig()
		{
			if (m_xml != null && m_xml.Tables.Count > 0)
			{
				string componentName = string.Empty;
				if(m_ctr != null)
				{
					componentName = m_ctr.ToString();
				}
				else
				{
					componentName = m_form.ToString();
				}
				// Only the first matching row is used.
				DataRow[] r = m_xml.Tables[0].Select("Component='" + componentName + "'");
				if(r.Length > 0)
				{
					int top = ((int)r[0]["Top"]);
					int left = ((int)r[0]["Left"]);
					int height = ((int)r[0]["Height"]);
					int width = ((int)r[0]["Width"]);

					Rectangle b = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea;
					Console.WriteLine("{0}", b.ToString());
					if(top < 0)
					{
						top = 0;
					}
					if(left < 0)
					{
						left = 0;
					}
					if(top + height > b.Height)
					{
						height = height + (b.Height - top - height);
						if(height < m_form.MinimumSize.Height)
						{
							return;
						}
					}
					if(left + width > b.Width)
					{
						width = width + (b.Width - left - width);
						if(width < m_form.MinimumSize.Width)
						{
							return;
						}
					}

					m_form.StartPosition = FormStartPosition.Manual;
					m_form.Top = top;
					m_form.Left = left;
					m_form.Height = height;
					m_form.Width = width;
				}
				else
				{
					// With no saved row for this component, the form is centered.
					m_form.StartPosition = FormStartPosition.CenterScreen;
				}
			}
		}

		/// <summary>
		/// Returns null here, so a derived class must override it; InitializeForm sets properties
		/// on the result without a null check.
		/// </summary>
		protected virtual SqlNSFormBase CreateForm()
		{
			return null;
		}

		protected virtual void InitializeForm()
		{
			if(m_firstTime && m_ctr != null)
			{
                SqlNSFormBase.ScriptChanges += new Quest.JobManagement.Events.ScriptHandler(m_form_ScriptChanges);
                SqlNSFormBase.SomeActionHappened += new Quest.JobManagement.Events.SomeActionHandler(SqlNSForm_SomeActionHappened);
				m_firstTime = false;
			}
			if(m_xml == null)
			{
				// The schema is built before ReadXml so that the Top, Left, Height and Width
				// values read from the file come in as int, as SetConfig's casts expect.
				m_xml = new DataSet("Config");
				using (DataTable screen = new DataTable("Screen"))
				{
					screen.Columns.Add(new DataColumn("Component",typeof(string)));
					screen.Columns.Add(new DataColumn("Top", typeof(int)));
					screen.Columns.Add(new DataColumn("Left", typeof(int)));
					screen.Columns.Add(new DataColumn("Height", typeof(int)));
					screen.Columns.Add(new DataColumn("Width", typeof(int)));
					m_xml.Tables.Add(screen);
				}
				using (DataTable prefer = new DataTable("Preference"))
				{
					prefer.Columns.Add(new DataColumn("Version",typeof(string)));
					m_xml.Tables.Add(prefer);
				}
				try
				{
					// Saved layouts are kept only when the stored version equals the assembly
					// version; with no version row or a different one, all tables are cleared.
					bool	versionMatched = true;
					// A missing or unreadable file lands in the catch, which only writes the
					// message to the console and keeps whatever was read.
					m_xml.ReadXml(Settings.ConfigFileName);
					if(m_xml.Tables.Contains("Preference") && m_xml.Tables["Preference"].Rows.Count > 0)
					{
						string ver = m_xml.Tables["Preference"].Rows[0]["Version"].ToString();
						string asmVer = Assembly.GetAssembly(typeof(AlertPropertiesControl)).GetName().Version.ToString();
						if(ver == asmVer)
						{
							versionMatched = false;
						}
					}
				
					if(versionMatched)
					{
						foreach (DataTable dt in m_xml.Tables)
						{
							dt.Clear();
						}
					}
				}
				catch(Exception exc)
				{
					Console.WriteLine(exc.Message);
				}
			}
			// The form is created once per instance; later calls to Show or ShowDialog reuse it
			// and do not reapply saved bounds.
			if(m_form == null)
			{
				m_form = CreateForm();
				m_form.ShowInTaskbar = showInTaskBar;
				m_form.MinimizeBox = canBeMinimized;
				// Closed is where the form's bounds are written back to the config.
				m_form.Closed += new EventHandler(m_form_Closed);
				SetConfig();
			}
		}

		#region Events

		/// <summary>
		/// Each raiser below catches exceptions from subscribers and logs them as errors, so a
		/// failing handler does not reach the form code that raised the event.
		/// </summary>
		private void OnScriptChanges(ScriptEventArgs e)
		{
			if (ScriptChanges != null)
			{
				try
				{
					ScriptChanges(this, e);
				}
				catch(Exception exc)
				{
					Settings.Logger.Write(exc.Message, SeverityLevels.Error, "External event handler");
				}

			}
		}

		/// <summary>
		/// SomeActionHappened is static, so every subscriber hears actions from every instance,
		/// with the instance as sender.
		/// </summary>
		private void OnSomeActionHappened(Quest.JobManagement.Events.ActionEventArgs e)
		{
			if (SomeActionHappened != null)
			{
				try
				{
					SomeActionHappened(this, e);
				}
				catch(Exception exc)
				{
					Settings.Logger.Write(exc.Message, SeverityLevels.Error, "External event handler");
				}
			}
		}

		private void OnObjectCreated(Quest.JobManagement.Events.ActionEventArgs e)
		{
			if (ObjectCreated != null)
			{
				try
				{
					ObjectCreated(this, e);
				}
				catch(Exception exc)
				{
					Settings.Logger.Write(exc.Message, SeverityLevels.Error, "External event handler");
				}
			}
		}

		private void OnObjectAltered(Quest.JobManagement.Events.ActionEventArgs e)
		{
			if (ObjectAltered != null)
			{
				try
				{
					ObjectAltered(this, e);
				}
				catch(Exception exc)
				{
					Settings.Logger.Write(exc.Message, SeverityLevels.Error, "External event handler");
				}
			}
		}

		#endregion Events

		#region Handlers

		/// <summary>
		/// Records this component's bounds: an existing row is updated, otherwise one is added, and
		/// a version row is added when the Preference table has no single row. If the update path
		/// throws, the catch adds a new row instead. The whole data set is then written to the
		/// config file, creating its folder first; write errors only go to the console.
		/// </summary>
		private void m_form_Closed(object sender, EventArgs e)
		{
			if (m_xml != null)
			{
				string componentName = string.Empty;
				if(m_ctr != null)
				{
					componentName = m_ctr.ToString();
				}
				else
				{
					componentName = m_form.ToString();
				}
				try
				{
					DataRow[] r = m_xml.Tables[0].Select("Component='" + componentName + "'");
					if(r.Length > 0)
					{
						r[0]["Top"] = m_form.Top;
						r[0]["Left"] = m_form.Left;
						r[0]["Height"] = m_form.Height;
						r[0]["Width"] = m_form.Width;
					}
					else
					{
						m_xml.Tables[0].Rows.Add(
							new object[] {componentName,
										 m_form.Top,
										 m_form.Left,
										 m_form.Height,
										 m_form.Width});
					}
					if (m_xml.Tables["Preference"].Rows.Count != 1)
					{
						m_xml.Tables["Preference"].Rows.Add (
							new object[] {Assembly.GetAssembly(typeof(AlertPropertiesControl)).GetName().Version.ToString()});
					}
				}
				catch
				{
					m_xml.Tables[0].Rows.Add(
						new object[] {componentName,
									 m_form.Top,
									 m_form.Left,
									 m_form.Height,
									 m_form.Width});
					if (m_xml.Tables["Preference"].Rows.Count != 1)
					{
						m_xml.Tables["Preference"].Rows.Add (
							new object[] {Assembly.GetAssembly(typeof(AlertPropertiesControl)).GetName().Version.ToString()});
					}
				}
				try
				{
					if(!Directory.Exists(Settings.ConfigFolderName))
					{
						Directory.CreateDirectory(Settings.ConfigFolderName);
					}
					m_xml.WriteXml(Settings.ConfigFileName);
				}
				catch(Exception exc)
				{
					Console.WriteLine(exc.Message);
				}
			}
		}

		/// <summary>
		/// Forwards script changes from the static form event to this instance's subscribers.
		/// </summary>
		protected void m_form_ScriptChanges(object sender, Quest.JobManagement.Events.ScriptEventArgs e)
		{
			this.OnScriptChanges(e);
		}

		/// <summary>
		/// Rebuilds the event arguments by matching enum names, fills in this helper's database
		/// name when none came with the event, raises the general action event and then the
		/// specific one.
		/// </summary>
		protected void SqlNSForm_SomeActionHappened(object sender, Quest.JobManagement.Events.ActionEventArgs e)
		{
			Quest.JobManagement.Events.SQLServerObject obj = new Quest.JobManagement.Events.SQLServerObject((Quest.JobManagement.Events.SQLServerObjects)Enum.Parse(typeof(Quest.JobManagement.Events.SQLServerObjects), e.Object.ObjectType.ToString()), e.Object.Name, e.Object.Owner, e.Object.ID);
			Quest.JobManagement.Events.ActionEventArgs e1 = new Quest.JobManagement.Events.ActionEventArgs((Quest.JobManagement.Events.SQLServerObjectAction)Enum.Parse(typeof(Quest.JobManagement.Events.SQLServerObjectAction), e.Action.ToString()), obj);
			// OldName is copied only for renames.
			if(e.Action == Quest.JobManagement.Events.SQLServerObjectAction.Rename)
			{
				e1.OldName = e.OldName;
			}
			e1.ServerName = e.ServerName;
			e1.DatabaseName = e.DatabaseName;
			if(e1.DatabaseName == null)
			{
				e1.DatabaseName  = m_databaseName;
			}
			this.OnSomeActionHappened(e1);
			// Deleted raises only the general event; Created raises ObjectCreated, and both
			// Altered and Rename raise ObjectAltered.
			switch(e.Action)
			{
				case (Quest.JobManagement.Events.SQLServerObjectAction.Deleted):
					break;
				case Quest.JobManagement.Events.SQLServerObjectAction.Created:
					this.OnObjectCreated(e1);
					break;
				case Quest.JobManagement.Events.SQLServerObjectAction.Altered:
					this.OnObjectAltered(e1);
					break;
				case Quest.JobManagement.Events.SQLServerObjectAction.Rename:
					this.OnObjectAltered(e1);
					break;
			}
		}

		#endregion Handlers

		#endregion Methods

		#region IDisposable Members

		public void Dispose()
		{
			// A helper whose form was never shown has no form yet, and a schedule helper has no
			// control.
			if (m_ctr != null)
			{
				((IDisposable)m_ctr).Dispose();
			}
			if (m_form != null)
			{
				m_form.Dispose();
			}
		}

		#endregion

        /// <summary>
        /// Static, so one subscription receives help requests from every instance;
        /// HelpFile_HelpRequest raises it.
        /// </summary>
        public static event SendHelpRequestHandler HelpRequest;
	}
}
