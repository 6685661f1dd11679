/*
 * Editor form for creating or altering a MySQL trigger. Initialize builds the TriggerProperties
 * object shared by the property grid, statement editor and name box: a fresh one when creating or
 * when opened from a table or database, or a clone of the existing trigger when editing. GetScript
 * copies the editor text into those properties and checks that the table and name are set. It then
 * emits notification entries: SetDirty plus Create for a new trigger, or Drop then Create when an
 * edit changes the generated statement. originalProperties stays null unless an existing trigger
 * was loaded, and GetScript takes that as the create case.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Devart.Data.MySql;
using Quest.Toad.Db;
using Quest.Toad.Doe;
using Quest.Toad.MySQL.Trl;
using Quest.Toad.Notification;
using Quest.Toad.Trl;
using Quest.Toad.Util;

namespace Quest.Toad.MySQL.Doe.Trigger
{
	/// <summary>
	/// Form for create/edit trigger statement.
	/// </summary>
	public sealed class TriggerEditForm : MySQLDoeForm
	{
		private System.ComponentModel.IContainer components;
		private Quest.Toad.Doe.Base.DoePageControl generalPageControl;
		private System.Windows.Forms.Panel topPanel;
		private DevExpress.XtraEditors.TextEdit nameEdit;
		private Quest.Toad.Controls.ToadLabel nameLabel;
		private Quest.Toad.Controls.ToadLabel propertiesLabel;
		private Quest.Toad.GlobalizedProperties.LivePropertyGrid propertyGrid;
		private Quest.Toad.Controls.ToadLabel toadLabel1;
		private Quest.Toad.Editor.EditorControl statementEditor;
		private TriggerProperties originalProperties;
		private TriggerProperties properties;

		#region Component Designer generated code
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TriggerEditForm));
			this.generalPageControl = new Quest.Toad.Doe.Base.DoePageControl();
			this.statementEditor = new Quest.Toad.Editor.EditorControl();
			this.toadLabel1 = new Quest.Toad.Controls.ToadLabel();
			this.topPanel = new System.Windows.Forms.Panel();
			this.propertiesLabel = new Quest.Toad.Controls.ToadLabel();
			this.propertyGrid = new Quest.Toad.GlobalizedProperties.LivePropertyGrid();
			this.nameEdit = new DevExpress.XtraEditors.TextEdit();
			this.nameLabel = new Quest.Toad.Controls.ToadLabel();
			this.generalPageControl.SuspendLayout();
			this.topPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nameEdit.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
			this.SuspendLayout();
			// 
			// generalPageControl
			// 
			this.generalPageControl.Controls.Add(this.statementEditor);
			this.generalPageControl.Controls.Add(this.toadLabel1);
			this.generalPageControl.Controls.Add(this.topPanel);
			resources.ApplyResources(this.generalPageControl, "generalPageControl");
			this.helpTopicProvider.SetHelpFile(this.generalPageControl, "TS10.chm");
			this.helpTopicProvider.SetHelpTopic(this.generalPageControl, "Triggers\\Defining_Trigger_Properties.htm");
			this.generalPageControl.ImageIndex = 44;
			this.generalPageControl.Name = "generalPageControl";
			this.generalPageControl.ShowLabel = true;
			this.generalPageControl.ShowPage = true;
			this.toolTip.SetSuperTip(this.generalPageControl, null);
			// 
			// statementEditor
			// 
			this.statementEditor.AllowBreakpoints = false;
			this.statementEditor.AllowDrop = true;
			resources.ApplyResources(this.statementEditor, "statementEditor");
			this.statementEditor.Encoding = null;
			this.helpTopicProvider.SetHelpFile(this.statementEditor, "");
			this.helpTopicProvider.SetHelpTopic(this.statementEditor, "");
			this.statementEditor.Name = "statementEditor";
			this.statementEditor.ReadOnly = false;
			this.toolTip.SetSuperTip(this.statementEditor, null);
			// 
			// toadLabel1
			// 
			this.helpTopicProvider.SetHelpFile(this.toadLabel1, "");
			this.helpTopicProvider.SetHelpTopic(this.toadLabel1, "");
			resources.ApplyResources(this.toadLabel1, "toadLabel1");
			this.toadLabel1.Name = "toadLabel1";
			this.toolTip.SetSuperTip(this.toadLabel1, null);
			// 
			// topPanel
			// 
			this.topPanel.Controls.Add(this.propertiesLabel);
			this.topPanel.Controls.Add(this.propertyGrid);
			this.topPanel.Controls.Add(this.nameEdit);
			this.topPanel.Controls.Add(this.nameLabel);
			resources.ApplyResources(this.topPanel, "topPanel");
			this.helpTopicProvider.SetHelpFile(this.topPanel, "");
			this.helpTopicProvider.SetHelpTopic(this.topPanel, "");
			this.topPanel.Name = "topPanel";
			this.toolTip.SetSuperTip(this.topPanel, null);
			// 
			// propertiesLabel
			// 
			this.helpTopicProvider.SetHelpFile(this.propertiesLabel, "");
			this.helpTopicProvider.SetHelpTopic(this.propertiesLabel, "");
			resources.ApplyResources(this.propertiesLabel, "propertiesLabel");
			this.propertiesLabel.Name = "propertiesLabel";
			this.toolTip.SetSuperTip(this.propertiesLabel, null);
			// 
			// propertyGrid
			// 
			resources.ApplyResources(this.propertyGrid, "propertyGrid");
			this.helpTopicProvider.SetHelpFile(this.propertyGrid, "");
			this.helpTopicProvider.SetHelpTopic(this.propertyGrid, "");
			this.propertyGrid.LineColor = System.Drawing.SystemColors.ScrollBar;
			this.propertyGrid.Name = "propertyGrid";
			this.propertyGrid.PropertySort = System.Windows.Forms.PropertySort.Categorized;
			this.toolTip.SetSuperTip(this.propertyGrid, null);
			this.propertyGrid.ToolbarVisible = false;
			// 
			// nameEdit
			// 
			resources.ApplyResources(this.nameEdit, "nameEdit");
			this.helpTopicProvider.SetHelpFile(this.nameEdit, "");
			this.helpTopicProvider.SetHelpTopic(this.nameEdit, "");
			this.nameEdit.Name = "nameEdit";
			this.nameEdit.EditValueChanged += new System.EventHandler(this.nameEdit_EditValueChanged);
			// 
			// nameLabel
			// 
			this.helpTopicProvider.SetHelpFile(this.nameLabel, "");
			this.helpTopicProvider.SetHelpTopic(this.nameLabel, "");
			resources.ApplyResources(this.nameLabel, "nameLabel");
			this.nameLabel.Name = "nameLabel";
			this.toolTip.SetSuperTip(this.nameLabel, null);
			// 
			// TriggerEditForm
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.generalPageControl);
			this.helpTopicProvider.SetHelpFile(this, "TS10.chm");
			this.helpTopicProvider.SetHelpTopic(this, "Triggers\\Defining_Trigger_Properties.htm");
			this.Name = "TriggerEditForm";
			this.Pages.AddRange(new Quest.Toad.Doe.Base.DoePageControl[] {
            this.generalPageControl});
			this.ShowRefresh = false;
			this.ShowSqlPage = true;
			this.toolTip.SetSuperTip(this, null);
			this.TopPanel = this.topPanel;
			this.Controls.SetChildIndex(this.generalPageControl, 0);
			this.generalPageControl.ResumeLayout(false);
			this.topPanel.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.nameEdit.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		public TriggerEditForm()
			: base()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			FormHelpTopic = "Triggers\\Defining_Trigger_Properties.htm";
			FormHelpFile = "TS10.chm";
		}

		/// <summary>
		/// Table-like references are accepted as well as triggers, so the form can open from a
		/// table or database to create a trigger on it.
		/// </summary>
		protected override bool HandleType(ITrl trl)
		{
			return trl is TriggerTrl || trl is BaseTableTrl;
		}

		protected override void Initialize()
		{
			statementEditor.Connection = Connection;

			// This branch leaves originalProperties null, so GetScript later takes the create
			// path.
			if (IsCreate || Trl is BaseTableTrl)
			{
				properties = new TriggerProperties(Connection);

				// The exact type check sends subclasses of TableTrl to the database branch.
				if (Trl.GetType() == typeof(TableTrl))
				{
					// The table reference is built with Extra cleared before the parser is changed
					// to DATABASE with no object, which yields the schema reference; swapping
					// these steps would give the wrong table.
					TrlParser trlParser = new TrlParser(Trl);
					trlParser.Extra = null;
					ITrl tableTrl = TrlScheme.CreateTrl(trlParser.Trl, Connection);
					trlParser.Type = "DATABASE";
					trlParser.DatabaseObject = null;

					// it is table trigger
					properties.Schema = TrlScheme.CreateTrl(trlParser.Trl, Connection);
					properties.Table = tableTrl;
				}
				else
				{
					// No Table is set here, so GetScript reports "Specify table" until one is
					// chosen in the grid.
					TrlParser trlParser = new TrlParser(Trl);
					trlParser.Type = "DATABASE";

					// it is database trigger
					properties.Schema = new DatabaseTrl(trlParser.Trl, Connection);
				}
			}
			else
			{
				originalProperties = TriggerProperties.FromTrl(Trl);
				// The clone is what the user edits, so originalProperties stays unchanged for the
				// comparison and the drop script in GetScript.
				properties = (TriggerProperties)originalProperties.Clone();
			}

			propertyGrid.SelectedObject = properties;
			// A null or empty statement gets a BEGIN/END skeleton.
			if (properties.Statement == null || properties.Statement.Length == 0)
			{
				statementEditor.LoadString("BEGIN\n    \nEND;");
			}
			else
			{
				statementEditor.LoadString(properties.Statement);
			}

			// In create-like modes the name is cleared so a new one must be entered.
			if (!IsCreateLike)
				nameEdit.EditValue = properties.Name;
			else
				properties.Name = null;

			RegisterObject(properties);
		}

		public override ScriptInfo GetScript()
		{
			// fix statement to the actual value
			properties.Statement = statementEditor.Editor.Document.Text;

			ScriptInfo info = new ScriptInfo();
			// Both checks run, so one call can report both errors at once.
			if (properties.Table == null)
			{
				info.Errors.Add(new ScriptError(
					Global.GetString(typeof(TriggerEditForm), "Specify table"),
					Global.GetString(typeof(TriggerEditForm), "You haven't specified the table for the trigger"),
					generalPageControl, propertyGrid, "Table"));
			}

			if (properties.Name == null || properties.Name.Length == 0)
			{
				info.Errors.Add(new ScriptError(
					Global.GetString(typeof(TriggerEditForm), "Specify name"),
					Global.GetString(typeof(TriggerEditForm), "You haven't specified a name for the trigger"),
					generalPageControl, nameEdit, null));
			}

			// When there are errors, no notifications are added and the caller gets only the
			// errors.
			if (info.Errors.Count == 0)
			{
				if (originalProperties == null || IsCreateLike) // create
				{
					// The trigger reference is the table reference with type TRIGGER and the
					// trigger name as Extra.
					TrlParser trlParser = new TrlParser(properties.Table);
					trlParser.Type = "TRIGGER";
					trlParser.Extra = new string[] { properties.Name };

					info.NotificationInfo.Add(new NotificationInfo(ObjectActivity.SetDirty, properties.Table));
					NotificationInfo notificationInfo = new NotificationInfo(ObjectActivity.Create,
						TrlScheme.CreateTrl(trlParser.Trl, Connection));
					notificationInfo.Append(properties.GenerateCreateString());
					info.NotificationInfo.Add(notificationInfo);
				}
				else // alter
				{
					string statement = properties.GenerateCreateString();
					// If the generated CREATE text is unchanged, no notification is added and the
					// returned script is empty.
					if (statement != originalProperties.GenerateCreateString())
					{
						TrlParser trlParser;
						NotificationInfo notificationInfo;

						// drop old
						trlParser = new TrlParser(originalProperties.Table);
						trlParser.Type = "TRIGGER";
						trlParser.Extra = new string[] { originalProperties.Name };

						notificationInfo = new NotificationInfo(ObjectActivity.Drop,
							TrlScheme.CreateTrl(trlParser.Trl, Connection));
						notificationInfo.Append(originalProperties.GenerateDropString());
						info.NotificationInfo.Add(notificationInfo);

						// If the trigger moved to another table, the old table is marked dirty
						// too.
						if (originalProperties.Table.Location != properties.Table.Location)
						{
							info.NotificationInfo.Add(new NotificationInfo(ObjectActivity.SetDirty, originalProperties.Table));
						}

						// create new
						trlParser = new TrlParser(properties.Table);
						trlParser.Type = "TRIGGER";
						trlParser.Extra = new string[] { properties.Name };

						info.NotificationInfo.Add(new NotificationInfo(ObjectActivity.SetDirty, properties.Table));
						notificationInfo = new NotificationInfo(ObjectActivity.Create,
							TrlScheme.CreateTrl(trlParser.Trl, Connection));
						notificationInfo.Append(statement);
						info.NotificationInfo.Add(notificationInfo);
					}
				}
			}

			return info;
		}

		private void nameEdit_EditValueChanged(object sender, System.EventArgs e)
		{
			// This keeps properties.Name and the form's DatabaseObject in step with the typed
			// text.
			base.DatabaseObject = properties.Name = nameEdit.Text;
		}
	}
}
