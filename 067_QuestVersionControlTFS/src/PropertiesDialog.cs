/*
 * Keeps a provider's Team Foundation Server choices and lets the user pick a workspace for them in
 * a modal dialog. ShowDialog moves itself onto the UI thread through Util, then builds the dialog
 * from the setting's existing TFSProperties or a fresh one. The constructor fills the workspace
 * list by asking the server for the authenticated user's workspaces on this machine. On OK the
 * chosen name is written back and the working directory is mapped from the matching workspace. On
 * Cancel an exception is thrown before anything is changed. The workspaces array fetched in the
 * constructor is shared by the selection handler and ShowDialog.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Microsoft.TeamFoundation.VersionControl.Client;
using Microsoft.TeamFoundation.Client;

using Quest.VersionControl.Common;
using Quest.VersionControl.Controls;

namespace Quest.VersionControl.TFS
{
	[Serializable]
	internal class TFSProperties : ICloneable
	{
		private string       lastAction    = string.Empty;
		private string       lastProject   = string.Empty;
		private string       lastQuery     = string.Empty;
		private string       workspaceName = null;
		private bool         lastLinkChecked = false;

		public string LastAction
		{
			get{ return this.lastAction; }
			set{ this.lastAction = value; }
		}

		public string LastProject
		{
			get{ return this.lastProject; }
			set{ this.lastProject = value; }
		}

		public	string LastQuery
		{
			get{ return this.lastQuery; }
			set{ this.lastQuery = value; }
		}

		public bool LastLinkChecked
		{
			get{ return this.lastLinkChecked; }
			set{ this.lastLinkChecked = value; }
		}

		public string WorkspaceName
		{
			get{ return this.workspaceName; }
			set{ this.workspaceName = value; }
		}

		#region ICloneable Members
		public object Clone()
		{
			TFSProperties ret = new TFSProperties();

			ret.workspaceName     = this.workspaceName    ;
			ret.lastAction        = this.lastAction       ;
			ret.lastProject       = this.lastProject      ;
			ret.lastQuery         = this.lastQuery        ;
			ret.lastLinkChecked   = this.lastLinkChecked  ;

			return ret;
		}
		#endregion

		/// <summary>
		/// Compares strings by value, so null and empty differ: a default instance, with a null
		/// workspace name, is not equal to one whose workspace name is empty.
		/// </summary>
		public override bool Equals(object obj)
		{
			TFSProperties tp = obj as TFSProperties;
			return  tp != null &&
				tp.lastAction       == this.lastAction       &&
                tp.lastLinkChecked  == this.lastLinkChecked  &&
				tp.lastProject      == this.lastProject      &&
				tp.lastQuery        == this.lastQuery        &&
				tp.workspaceName    == this.workspaceName;
		}

		/// <summary>
		/// Uses only workspaceName, which stays consistent with Equals because equal instances
		/// share that field; null hashes to 0.
		/// </summary>
		public override int GetHashCode()
		{
			return this.workspaceName == null ? 0 : this.workspaceName.GetHashCode();
		}
	}

	internal sealed class PropertiesDialog : VersionControlDialogForm
	{
		/// <summary>
		/// Stays null when no server is given; ShowDialog and the selection handler both check for
		/// that.
		/// </summary>
		private Workspace[]             workspaces  = null;
		#region Constructor
		public PropertiesDialog(TFSProperties properties, TeamFoundationServer server)
		{
			this.InitializeComponent();

			if (server != null)
			{
				this.teAuthenticatedUser.Text = server.AuthenticatedUserDisplayName;
				VersionControlServer vcs = server.GetService(typeof(VersionControlServer)) as VersionControlServer;
				// A null workspace name with the user and machine filters lists every workspace
				// that user owns on this computer.
				this.workspaces              = vcs.QueryWorkspaces(null, server.AuthenticatedUserName, Environment.MachineName);
				foreach (Workspace ws in this.workspaces)
				{
					this.cbWorkspaceName.Properties.Items.Add(ws.Name);
				}
				// Preselects the first workspace, but the saved name set just below overrides it,
				// even when that name is not in the list.
				if (this.cbWorkspaceName.Properties.Items.Count > 0)
					this.cbWorkspaceName.EditValue = this.cbWorkspaceName.Properties.Items[0];
			}
			else
			{
                this.teAuthenticatedUser.Enabled = false;
			}

			if (properties != null && !string.IsNullOrEmpty(properties.WorkspaceName))
				this.cbWorkspaceName.Text = properties.WorkspaceName;
		}
		#endregion

		#region Property values
		#region GetStringProperties
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string WorkspaceName
		{
			get { return GetStringProperties();   }
			set { ParseStringProperties(value); }
		}

		private void ParseStringProperties(string value)
		{
			// Null leaves the current text, while an empty string clears it.
			if (value == null)
				return;

			this.cbWorkspaceName.Text = value;
		}

		private string GetStringProperties()
		{
			return this.cbWorkspaceName.Text;
		}
		#endregion
		#endregion

		#region Static members
		delegate void ShowDialogStringDelegate(IProviderSetting setting, TeamFoundationServer server, bool readOnlyCriticalProperties);

		internal static void ShowDialog(IProviderSetting setting, TeamFoundationServer server, bool readOnlyCriticalProperties)
		{
			if (Util.InvokeRequired)
			{
				// Re-enters this same method on the UI thread, so the dialog itself is only built
				// in the else branch.
				Util.Invoke(new ShowDialogStringDelegate(ShowDialog), setting, server, readOnlyCriticalProperties);
			}
			else
			{
				TFSProperties props = setting.CustomSettings as TFSProperties;
				if (props == null)
					props = new TFSProperties();

				using (PropertiesDialog pd = new PropertiesDialog(props, server))
				{
					// Read-only mode locks both the workspace choice and the directory preview.
					if (readOnlyCriticalProperties)
					{
						pd.cbWorkspaceName.Properties.ReadOnly = true;
						pd.teLocalDirectory.Properties.ReadOnly = true;
					}

					if (pd.ShowDialog(Util.MainForm) == DialogResult.Cancel)
					{
						// Callers must catch this to handle a cancelled dialog.
						throw new OperationCanceledException();
					}
					else
					{
						props.WorkspaceName = pd.WorkspaceName;
						if (pd.workspaces != null)
						{
							foreach (Workspace ws in pd.workspaces)
							{
								if (ws.Name == props.WorkspaceName)
								{
									// Maps setting.RootFolder, or the server root "$/" when it is
									// null, through the chosen workspace's mappings. If no
									// workspace name matches, WorkingDirectory keeps its previous
									// value.
									setting.WorkingDirectory = ws.TryGetLocalItemForServerItem(setting.RootFolder ?? "$/");
									break;
								}
							}
						}
					}
				    // Also stores a freshly created TFSProperties when the setting had none.
				    setting.CustomSettings = props;
				}
			}
		}
		#endregion
		#region Events
		private void cbWorkspaceName_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Cleared first so that a name with no matching workspace leaves the box blank. The
			// preview maps only "$/", not the setting's RootFolder, so it can differ from the
			// directory ShowDialog stores.
			this.teLocalDirectory.Text = null;
			if (this.cbWorkspaceName.SelectedIndex >= 0 && this.workspaces != null)
			{
				foreach (Workspace ws in this.workspaces)
				{
					if (ws.Name == this.cbWorkspaceName.Text)
					{
						this.teLocalDirectory.Text = ws.TryGetLocalItemForServerItem("$/");
						break;
					}
				}
			}
		}
		#endregion

		#region Designer fields
		private DevExpress.XtraEditors.LabelControl tlWorkspace;
		private DevExpress.XtraEditors.PanelControl panelControlTop;
		private DevExpress.XtraEditors.PanelControl pnlButtons;
		private DevExpress.XtraEditors.SimpleButton sbtnCancel;
		private DevExpress.XtraEditors.SimpleButton sbtnOK;
		private DevExpress.XtraEditors.TextEdit teAuthenticatedUser;
		private DevExpress.XtraEditors.LabelControl labelControl1;
		private DevExpress.XtraEditors.ComboBoxEdit cbWorkspaceName;
		private DevExpress.XtraEditors.TextEdit teLocalDirectory;
		private DevExpress.XtraEditors.LabelControl labelControl2;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PropertiesDialog));
			this.tlWorkspace = new DevExpress.XtraEditors.LabelControl();
			this.panelControlTop = new DevExpress.XtraEditors.PanelControl();
			this.teLocalDirectory = new DevExpress.XtraEditors.TextEdit();
			this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
			this.cbWorkspaceName = new DevExpress.XtraEditors.ComboBoxEdit();
			this.teAuthenticatedUser = new DevExpress.XtraEditors.TextEdit();
			this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
			this.pnlButtons = new DevExpress.XtraEditors.PanelControl();
			this.sbtnCancel = new DevExpress.XtraEditors.SimpleButton();
			this.sbtnOK = new DevExpress.XtraEditors.SimpleButton();
			((System.ComponentModel.ISupportInitialize)(this.panelControlTop)).BeginInit();
			this.panelControlTop.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.teLocalDirectory.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.cbWorkspaceName.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.teAuthenticatedUser.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pnlButtons)).BeginInit();
			this.pnlButtons.SuspendLayout();
			this.SuspendLayout();
			// 
			// tlWorkspace
			// 
			resources.ApplyResources(this.tlWorkspace, "tlWorkspace");
			this.tlWorkspace.ImageIndex = 12;
			this.tlWorkspace.ImageList = TFSIcons.SmallImageList;
			this.tlWorkspace.Name = "tlWorkspace";
			// 
			// panelControlTop
			// 
			this.panelControlTop.Controls.Add(this.teLocalDirectory);
			this.panelControlTop.Controls.Add(this.labelControl2);
			this.panelControlTop.Controls.Add(this.cbWorkspaceName);
			this.panelControlTop.Controls.Add(this.teAuthenticatedUser);
			this.panelControlTop.Controls.Add(this.labelControl1);
			this.panelControlTop.Controls.Add(this.tlWorkspace);
			resources.ApplyResources(this.panelControlTop, "panelControlTop");
			this.panelControlTop.Name = "panelControlTop";
			// 
			// teLocalDirectory
			// 
			resources.ApplyResources(this.teLocalDirectory, "teLocalDirectory");
			this.teLocalDirectory.Name = "teLocalDirectory";
			this.teLocalDirectory.Properties.ReadOnly = true;
			// 
			// labelControl2
			// 
			resources.ApplyResources(this.labelControl2, "labelControl2");
			this.labelControl2.Name = "labelControl2";
			// 
			// cbWorkspaceName
			// 
			resources.ApplyResources(this.cbWorkspaceName, "cbWorkspaceName");
			this.cbWorkspaceName.Name = "cbWorkspaceName";
			this.cbWorkspaceName.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("cbWorkspaceName.Properties.Buttons"))))});
			this.cbWorkspaceName.SelectedIndexChanged += new System.EventHandler(this.cbWorkspaceName_SelectedIndexChanged);
			// 
			// teAuthenticatedUser
			// 
			resources.ApplyResources(this.teAuthenticatedUser, "teAuthenticatedUser");
			this.teAuthenticatedUser.Name = "teAuthenticatedUser";
			this.teAuthenticatedUser.Properties.ReadOnly = true;
			// 
			// labelControl1
			// 
			resources.ApplyResources(this.labelControl1, "labelControl1");
			this.labelControl1.Name = "labelControl1";
			// 
			// pnlButtons
			// 
			this.pnlButtons.Controls.Add(this.sbtnCancel);
			this.pnlButtons.Controls.Add(this.sbtnOK);
			resources.ApplyResources(this.pnlButtons, "pnlButtons");
			this.pnlButtons.Name = "pnlButtons";
			// 
			// sbtnCancel
			// 
			resources.ApplyResources(this.sbtnCancel, "sbtnCancel");
			this.sbtnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.sbtnCancel.Name = "sbtnCancel";
			// 
			// sbtnOK
			// 
			resources.ApplyResources(this.sbtnOK, "sbtnOK");
			this.sbtnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.sbtnOK.Name = "sbtnOK";
			// 
			// PropertiesDialog
			// 
			this.AcceptButton = this.sbtnOK;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.sbtnCancel;
			this.Controls.Add(this.panelControlTop);
			this.Controls.Add(this.pnlButtons);
			this.Name = "PropertiesDialog";
			((System.ComponentModel.ISupportInitialize)(this.panelControlTop)).EndInit();
			this.panelControlTop.ResumeLayout(false);
			this.panelControlTop.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.teLocalDirectory.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.cbWorkspaceName.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.teAuthenticatedUser.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pnlButtons)).EndInit();
			this.pnlButtons.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
