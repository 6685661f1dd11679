/*
 * Options page for the folder used to import and export connections. A combo box offers a
 * default-folder placeholder, a network-share placeholder, a browse entry or a typed path.
 * EditValueChanging turns typed paths back into placeholders, SelectedIndexChanged opens a folder
 * dialog for the browse entry, and ValidateDirectory flags a folder that does not exist.
 * SaveConfig writes the network-share flag and the resolved folder to Global.Settings.
 */
using System;
using System.Windows.Forms;
using Quest.Toad.Settings;
using Quest.Toad.Util;

using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using System.IO;
using System.Collections.Generic;

namespace Quest.Toad.ConnectionManager
{
	public sealed class ConnectionConfigControl : ConfigControl
	{
		private DevExpress.XtraEditors.GroupControl gbConnectionManager;
		private DevExpress.XtraEditors.ComboBoxEdit connectionDirectoryEdit;
		/// <summary>
		/// These three items are added in this order, so indices 0, 1 and 2 are relied on below:
		/// index 1 means network share and index 2 means browse.
		/// </summary>
		private static string defaultItem = Global.GetString( typeof(ConnectionConfigControl), "<Default>" );
		private static string networkItem = Global.GetString( typeof(ConnectionConfigControl), "<Network Share Folder>" );
		private static string browseItem = Global.GetString( typeof(ConnectionConfigControl), "<Browse...>" );

		/// <summary>
		/// Text in effect before the latest edit, captured in EditValueChanging so a cancelled
		/// browse can restore it.
		/// </summary>
		private string oldValue;

		public ConnectionConfigControl()
		{
			InitializeComponent();

			connectionDirectoryEdit.Properties.Items.AddRange( new string[] { defaultItem, networkItem, browseItem } );
			if ( Global.Settings.ConnectionUseNetworkShare )
			{
				connectionDirectoryEdit.Text = networkItem;
			}
			else
			{
				connectionDirectoryEdit.Text = Global.Settings.ConnectionImportExportDir;
			}

			// force validation
			ValidateDirectory( connectionDirectoryEdit );
		}

		override public void SaveConfig()
		{
			// The network flag holds when the second item is selected or the text equals the
			// network placeholder.
			Global.Settings.ConnectionUseNetworkShare = ( connectionDirectoryEdit.SelectedIndex == 1 || connectionDirectoryEdit.Text.Equals( networkItem ) );
			// Placeholders are stored as real paths: the default item becomes
			// DefaultConnectionImportExportDir and the network item becomes NetworkShareRoot.
			Global.Settings.ConnectionImportExportDir = GetRealDirectory( this.connectionDirectoryEdit.Text );
		}

		/// <summary>
		/// Return actual Directory for import/export if a special item is given, else return itself
		/// </summary>
		private string GetRealDirectory( string text )
		{
			if ( text.Equals( defaultItem ) )
			{
				text = Global.Settings.DefaultConnectionImportExportDir;
			}
			else if ( text.Equals( networkItem ) )
			{
				text = Global.Settings.NetworkShareRoot;
			}

			return text;
		}

		private void connectionDirectoryEdit_SelectedIndexChanged( object sender, EventArgs e )
		{
			ComboBoxEdit combo = sender as ComboBoxEdit;
			// Only the browse entry at index 2 acts here. The dialog opens at the previous folder,
			// and on cancel the old text is put back so "<Browse...>" is not left as the value.
			int index = combo.SelectedIndex;

			// this item contains special meaning
			if ( index == 2 )
			{
				FolderBrowserDialog dlg = new FolderBrowserDialog();
				dlg.Description = Global.GetString( typeof( ConnectionConfigControl ), "Select default directory for importing and exporting connections" );
				dlg.SelectedPath = GetRealDirectory( oldValue );

				if ( dlg.ShowDialog( Global.MainForm ) == DialogResult.OK )
				{
					combo.Text = dlg.SelectedPath;
				}
				else
				{
					combo.Text = oldValue;
				}
			}
		}

		private void connectionDirectoryEdit_EditValueChanging( object sender, ChangingEventArgs e )
		{
			oldValue = e.OldValue as string;
			ComboBoxEdit combo = sender as ComboBoxEdit;

			// Typing the exact default or share path collapses it to its placeholder, while the
			// tooltip shows the real path behind it.
			if ( e.NewValue.Equals( defaultItem ) || e.NewValue.Equals( Global.Settings.DefaultConnectionImportExportDir ) )
			{
				e.NewValue = defaultItem;
				combo.ToolTip = Global.Settings.DefaultConnectionImportExportDir;
			}
			else if ( e.NewValue.Equals( networkItem ) || e.NewValue.Equals( Global.Settings.NetworkShareRoot ) )
			{
				e.NewValue = networkItem;
				combo.ToolTip = Global.Settings.NetworkShareRoot;
			}
			else
			{
				combo.ToolTip = string.Empty;
			}

			// The error is cleared on every edit. Only ValidateDirectory sets it, on the
			// constructor call or on Validating.
			combo.ErrorText = string.Empty;
		}

		private void connectionDirectoryEdit_Validating( object sender, System.ComponentModel.CancelEventArgs e )
		{
			ValidateDirectory( sender as ComboBoxEdit );
		}

		private void ValidateDirectory( ComboBoxEdit edit )
		{
			string dir = GetRealDirectory( edit.Text );

			// This only sets an error and never clears one, so a stale error disappears only
			// through the next edit.
			if ( !Directory.Exists( dir ) )
			{
				edit.ErrorText = Global.GetString( typeof( ConnectionConfigControl ), "Directory does not exist" );
			}
		}

		#region Windows Form Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( ConnectionConfigControl ) );
			this.connectionDirectoryEdit = new DevExpress.XtraEditors.ComboBoxEdit();
			this.gbConnectionManager = new DevExpress.XtraEditors.GroupControl();
			( (System.ComponentModel.ISupportInitialize)( this.gbConnectionManager ) ).BeginInit();
			this.gbConnectionManager.SuspendLayout();
			( (System.ComponentModel.ISupportInitialize)( this.connectionDirectoryEdit.Properties ) ).BeginInit();
			this.SuspendLayout();
			// 
			// gbConnectionManager
			// 
			this.helpTopicProvider.SetHelpFile( this.gbConnectionManager, "" );
			this.helpTopicProvider.SetHelpTopic( this.gbConnectionManager, "" );
			resources.ApplyResources( this.gbConnectionManager, "gbConnectionManager" );
			this.gbConnectionManager.Controls.Add( this.connectionDirectoryEdit );
			this.gbConnectionManager.Name = "gbConnectionManager";
			// 
			// connectionDirectoryEdit
			// 
			this.helpTopicProvider.SetHelpFile( this.connectionDirectoryEdit, "" );
			this.helpTopicProvider.SetHelpTopic( this.connectionDirectoryEdit, "" );
			resources.ApplyResources( this.connectionDirectoryEdit, "connectionDirectoryEdit" );
			this.connectionDirectoryEdit.Name = "connectionDirectoryEdit";
			this.connectionDirectoryEdit.Properties.AutoComplete = false;
			this.connectionDirectoryEdit.Properties.Buttons.AddRange( new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton( ( (DevExpress.XtraEditors.Controls.ButtonPredefines)( resources.GetObject( "connectionDirectoryEdit.Properties.Buttons" ) ) ) )} );
			this.connectionDirectoryEdit.EditValueChanging += new DevExpress.XtraEditors.Controls.ChangingEventHandler( this.connectionDirectoryEdit_EditValueChanging );
			this.connectionDirectoryEdit.SelectedIndexChanged += new System.EventHandler( this.connectionDirectoryEdit_SelectedIndexChanged );
			this.connectionDirectoryEdit.Validating += new System.ComponentModel.CancelEventHandler( this.connectionDirectoryEdit_Validating );
			// 
			// ConnectionConfigControl
			// 
			resources.ApplyResources( this, "$this" );
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add( this.gbConnectionManager );
			this.helpTopicProvider.SetHelpFile( this, "Toad.chm" );
			this.helpTopicProvider.SetHelpTopic( this, "93" );
			this.Name = "ConnectionConfigControl";
			( (System.ComponentModel.ISupportInitialize)( this.gbConnectionManager ) ).EndInit();
			this.gbConnectionManager.ResumeLayout( false );
			( (System.ComponentModel.ISupportInitialize)( this.connectionDirectoryEdit.Properties ) ).EndInit();
			this.ResumeLayout( false );

		}
		#endregion
	}
}
