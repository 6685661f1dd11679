/*
 * A wizard page that shows a MySQL connection control centred in the page and drives a commander
 * that builds a tree-sync script. Init stores the environment from the shared link parameters and
 * makes the commander current. StartScriptGeneration clears the script and issues the request. The
 * result comes back only through the commander's CmdStop event. On success OnCmdStop stores the
 * script and raises AutoForwardCompleted; whatever the outcome, it clears the processing flag and
 * refreshes wizard states.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Quest.Compare.General.SysInterfaces;
using Quest.Compare.Schema.Common.Pl;
using Quest.Compare.Schema.Common.PlInterfaces;
using Quest.Compare.Schema.MySQL;
using Quest.Windows.UI;

namespace Quest.Compare.Schema.MySQL.UI.WizardPages
{
	/// <summary>
	/// Summary description for SnapConnPage.
	/// </summary>
	public class SnapConnPage : WizardBaseDC,
		ICNSInstantiated, IInstantiated
	{
		private System.ComponentModel.IContainer components;
		private string m_ScriptText;
		private Quest.Compare.Schema.Common.Pl.CNSCommander cnscmder;
		public object m_oEnvironment;
		private Quest.Compare.Schema.MySQL.UI.Connect.ConnectMySQL2 connectMySQL1;
		private ITreeSyncScript m_ITreeScript;

		public SnapConnPage(Parameters link) : base(link)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// Removed again in Dispose. Script results reach this page only through this handler.
			this.cnscmder.CmdStop += new CmdStopEventHandler(this.OnCmdStop);
			base.Resize +=new EventHandler(SnapConnPage_Resize);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// Without this, the commander's delegate list would keep the disposed page
				// reachable and would still call into it.
				this.cnscmder.CmdStop -= new CmdStopEventHandler(this.OnCmdStop);
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.cnscmder = new Quest.Compare.Schema.Common.Pl.CNSCommander();
			this.connectMySQL1 = new Quest.Compare.Schema.MySQL.UI.Connect.ConnectMySQL2();
			this.SuspendLayout();
			// 
			// cnscmder
			// 
			this.cnscmder.Location = new System.Drawing.Point(464, 168);
			this.cnscmder.Name = "cnscmder";
			this.cnscmder.Size = new System.Drawing.Size(75, 23);
			this.cnscmder.TabIndex = 8;
			this.cnscmder.Text = "cnsmCommander1";
			// 
			// connectMySQL1
			// 
			this.connectMySQL1.Database = "";
			this.connectMySQL1.DBList = new string[] {
														 ""};
			this.connectMySQL1.EmptyDBText = "<NONE>";
			this.connectMySQL1.Host = "";
			this.connectMySQL1.InProgress = false;
			this.connectMySQL1.Location = new System.Drawing.Point(16, 16);
			this.connectMySQL1.Name = "connectMySQL1";
			this.connectMySQL1.Password = "";
			this.connectMySQL1.Protocol = "";
			this.connectMySQL1.Security = "";
			this.connectMySQL1.Size = new System.Drawing.Size(312, 176);
			this.connectMySQL1.TabIndex = 9;
			this.connectMySQL1.Timeout = 0;
			this.connectMySQL1.User = "";
			// 
			// SnapConnPage
			// 
			this.Controls.Add(this.connectMySQL1);
			this.Controls.Add(this.cnscmder);
			this.Name = "SnapConnPage";
			this.Size = new System.Drawing.Size(344, 200);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Returns the environment last stored in m_oEnvironment, which Init fills from the link
		/// parameters.
		/// </summary>
		public object GetInstance()
		{ return this.m_oEnvironment; }

		public void SetInstance(object oEnvironment)
		{ this.m_oEnvironment = oEnvironment; }

		#region ICNSInstantiated Members

		public override void Init()
		{
			base.Init ();
			
			this.SetInstance(this.LinkParameters.InstanceEnvironment);
			ICNSCommander m = GetCurrentCommander();
			m.SetCurrentCmdManager(true);
		}

		#endregion

		public void StartScriptGeneration(bool direction)
		{
			// If generation fails, ScriptText stays empty rather than keeping the previous script;
			// only a successful OnCmdStop refills it.
			ScriptText = String.Empty;
			LogicalCommandArgs comArgs = LogicalCommandArgs.Empty;
			// The script is not read from this call; it arrives through CmdStop in OnCmdStop.
			cnscmder.GetTreeSyncScript(direction, comArgs);
			OnChanged(new WizardControlEventArgs(this));
		}

		private ICNSCommander GetCurrentCommander()
		{
			CNSCommander m = cnscmder;
			return m;
		}

		private void OnCmdStop(Type typeCmd, CommandStopEventArgs e, params Object[] oParams)
		{
			// Only the tree-sync-script command and its subclasses are handled. Other commands
			// finishing on this commander leave the page state untouched.
			if ((typeCmd == typeof(CNSCmdGetTreeSyncScript)) || ((typeCmd.IsSubclassOf(typeof(CNSCmdGetTreeSyncScript)))))
			{
				if ( e.ExecutionResult == (int)ExecuteResult.Success )
				{
					// The second parameter carries the generated script; the cast throws if it
					// holds another type.
					ITreeSyncScript tree = (ITreeSyncScript)oParams[1];
					ScriptText = tree.Text;
					ITreeScript = tree;
					// Raises AutoForwardCompleted, and only on success.
					this.DoAfterTimer();
				}
				else
				{
					if (e.ErrorException != null)
						ExceptionCore.SendException(e.ErrorException);
				}
				// Runs on both success and failure, so the processing flag is cleared however
				// generation ends.
				this.LinkParameters.State.Processing = false;
				this.LinkParameters.RaiseRefreshStates();
			}
		}

		public string ScriptText
		{
			get
			{
				return m_ScriptText;
			}
			set
			{
				m_ScriptText = value;
			}
		}

		public ITreeSyncScript ITreeScript
		{
			get
			{
				return m_ITreeScript;
			}
			set
			{
				if (m_ITreeScript != value)
				{
					m_ITreeScript = value;
				}
			}
		}

		public override bool IsValid()
		{
			bool valid = base.IsValid ();
			return valid;
		}

		private event EventHandler m_AutoForwardCompleted;

		public event EventHandler AutoForwardCompleted
		{
			add
			{
				m_AutoForwardCompleted = (EventHandler) Delegate.Combine(m_AutoForwardCompleted, value);
			}
			remove
			{
				m_AutoForwardCompleted = (EventHandler) Delegate.Remove(m_AutoForwardCompleted, value);
			}
		}

		private void DoAfterTimer()
		{
			// With no subscribers the delegate is null and nothing is raised.
			if(m_AutoForwardCompleted != null)
				m_AutoForwardCompleted(this,EventArgs.Empty);
		}

		private void SnapConnPage_Resize(object sender,EventArgs e)
		{
			Point location = this.connectMySQL1.Location;
			// Centres the control. For example, a 344x200 page with the 312x176 control gives
			// X=(344-312)/2=16 and Y=(200-176)/2=12. If the page is smaller than the control, the
			// coordinates go negative.
			location.X = (this.Width - this.connectMySQL1.Width) / 2;
			location.Y = (this.Height - this.connectMySQL1.Height) / 2;
			connectMySQL1.Location = location;
		}
	}
}
