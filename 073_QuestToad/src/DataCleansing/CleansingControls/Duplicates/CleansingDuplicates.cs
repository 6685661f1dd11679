/*
 * Lets the user choose which columns identify duplicate rows and how duplicates are handled, then
 * turns that choice into a cleansing action. Two tree lists hold column names, available and
 * matching, and buttons or double-clicks move names between them. The Columns and KeyColumns
 * setters each rebuild both lists from the other's current contents, so the order in which they
 * are set changes the result. DuplicateSource shows found duplicates in a grid and expands or
 * collapses the bottom panel by row count. GetCleansingAction packs the matching columns, the
 * radio choice and the export path into DuplicateOptions.
 */
namespace Quest.Toad.DataCleansing.CleansingControls.Duplicates
{
	using System;
	using System.IO;
	using System.Data;
	using System.Text;
	using System.Drawing;
	using System.Collections.Generic;
	using System.Windows.Forms;
	using System.ComponentModel;

	using DevExpress.XtraTreeList;
	using DevExpress.XtraTreeList.Nodes;
	using DevExpress.XtraEditors;
	using DevExpress.XtraEditors.Controls;
	
	using Quest.Toad.Util;
	using Quest.Toad.Grid;
	using Quest.Toad.Plugin;
	using Quest.FastData;
	using Quest.Toad.Gui.Confirmations;
	using ConfirmationForm = Quest.Toad.Gui.Confirmations.ConfirmationForm;
	

	public class CleansingDuplicates : Quest.Toad.Controls.BaseUserControl, IDataCleansing
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Panel panel2;
		private Quest.Toad.Controls.ToadLabel toadLabel1;
		private DevExpress.XtraEditors.SimpleButton btMultiRemove;
		private DevExpress.XtraEditors.SimpleButton btMultiAdd;
		private DevExpress.XtraEditors.SimpleButton btSingleRemove;
		private DevExpress.XtraEditors.SimpleButton btSingleAdd;
		private Quest.Toad.TreeList.ToadTreeList lstDubKeyColumns;
		private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn1;
		private Quest.Toad.TreeList.ToadTreeList lstDupColsAvailable;
		private DevExpress.XtraTreeList.Columns.TreeListColumn Col1;
		private Quest.Toad.Grid.ToadGridControl DuplicatesGridControl;
		private System.Windows.Forms.Panel panel3;
		private Quest.Toad.Controls.ToadLabel toadLabel2;
		private DevExpress.XtraEditors.GroupControl groupControl1;
		private DevExpress.XtraEditors.ComboBoxEdit cbeExportFile;
		private DevExpress.XtraEditors.RadioGroup gpDuplicates;
		private NJFLib.Controls.CollapsibleSplitter collapsibleSplitter1;
		/// <summary>
		/// The export path's real value. The combo box only displays it, because typed edits are
		/// reverted, so it changes only through the file dialog or ExportFilename.
		/// </summary>
		private string exportFilename = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), @"ExportDuplicates.csv");

		public CleansingDuplicates()
		{
			InitializeComponent();
			// Index 1 is the export option, which GetCleansingAction maps to DupAction 1 and pairs
			// with exportFilename.
			gpDuplicates.SelectedIndex = 1;
			
			lstDubKeyColumns.DoubleClick += new EventHandler(lstDubKeyColumns_DoubleClick);
			lstDupColsAvailable.DoubleClick += new EventHandler(lstDupColsAvailable_DoubleClick);
			cbeExportFile.EditValueChanging += new ChangingEventHandler(cbeExportFile_EditValueChanging);
			// The results panel stays hidden until DuplicateSource receives at least one row.
			collapsibleSplitter1.Collapse();
		}

		/// <summary>
		/// Returns only the available list, not the matching columns.
		/// </summary>
		public List<string> Columns 
		{ 
			get
			{
				List<String> cols = new List<String>();
				foreach (TreeListNode node in lstDupColsAvailable.Nodes)
				{
					cols.Add(node.GetDisplayText(0));
				}
				return cols;
			}
			set
			{
				// When matching columns already exist, each incoming name goes to the list it was
				// in. For example, keys [ID] and value [ID, Name] give keys [ID] and available
				// [Name]. Old keys absent from value are dropped.
				List<String> currentCols = KeyColumns;

				if (currentCols.Count != 0)
				{
					lstDubKeyColumns.Nodes.Clear();
					lstDupColsAvailable.Nodes.Clear();

					foreach (string col in value)
					{
						if (currentCols.Contains(col))
						{
							lstDubKeyColumns.AppendNode(new object[] { col }, null);
						}
						else
						{
							lstDupColsAvailable.AppendNode(new object[] { col }, null);
						}
					}
				}
				else
				{
					lstDupColsAvailable.Nodes.Clear();
					foreach (string col in value)
					{
						lstDupColsAvailable.AppendNode(new object[] { col }, null);
					}
					// Focusing the first node lets the single-add button work without a prior
					// click.
					lstDupColsAvailable.FocusedNode = lstDupColsAvailable.Nodes[0];
				}
			}
		}

		public FastTable DuplicateSource	
		{
			set 
			{
				if (value.Rows.Count > 0)
				{
					// For example, 3 rows show "3 Duplicates Found" and expand the panel.
					toadLabel2.Text = value.Rows.Count + " Duplicates Found";
					collapsibleSplitter1.Expand();
				}
				else
				{
					toadLabel2.Text = "Duplicates";
					collapsibleSplitter1.Collapse();
				}
				DuplicatesGridControl.DataSource = value;
				DuplicatesGridControl.CurrentView.RefreshData();
			}
		}

		public List<string> KeyColumns	
		{
			get
			{
				List<String> cols = new List<String>();
				foreach (TreeListNode node in lstDubKeyColumns.Nodes)
				{
					cols.Add(node.GetDisplayText(0));
				}
				return cols;
			}
			set 
			{
				// With columns already loaded, the two lists are rebuilt from the columns in both
				// lists, so key names not present there are ignored. Before Columns is set, the names are taken
				// as given and Columns later sorts them against them.
				List<String> allColumns = Columns;
				// Both lists' names in list order. For example, available [A, B], keys [C] and
				// value [B, C] give available [A] and keys [B, C].
				allColumns.AddRange(KeyColumns);

				if (allColumns.Count != 0)
				{
					lstDubKeyColumns.Nodes.Clear();
					lstDupColsAvailable.Nodes.Clear();

					foreach (String columnName in allColumns)
					{
						if (value.Contains(columnName))
						{
							lstDubKeyColumns.AppendNode(new object[] { columnName }, null);
						}
						else
						{
							lstDupColsAvailable.AppendNode(new object[] { columnName }, null);
						}
					}
				}
				else
				{
					lstDubKeyColumns.Nodes.Clear();
					// Names are appended verbatim, with no check against any column list or for
					// repeats.
					foreach (string columnName in value)
					{
						lstDubKeyColumns.AppendNode(new object[] { columnName }, null);
					}
				}									
			}
		}

		public string ExportFilename
		{
			get { return exportFilename; }
			set 
			{ 
				exportFilename = value;
				// The field is assigned before Text, so the EditValueChanging handler sees a
				// matching value and accepts it.
				cbeExportFile.Text = exportFilename;
			}
		}

		/// <summary>
		/// 0 keeps one row of each duplicate set; 1 excludes them all and exports them to
		/// exportFilename.
		/// </summary>
		public int DupOption
		{
			get { return gpDuplicates.SelectedIndex; }
			set { gpDuplicates.SelectedIndex = value; }
		}

		/// <summary>
		/// With the key list empty, the next Columns or KeyColumns set takes its empty-list branch.
		/// </summary>
		public void Clear()
		{
			lstDubKeyColumns.Nodes.Clear();
			lstDupColsAvailable.Nodes.Clear();
		}

		private void cbeExportFile_EditValueChanging(object sender, ChangingEventArgs e)
		{
			// Any other value is replaced by the stored path, which makes the box effectively
			// read-only.
			if ((string)e.NewValue != exportFilename)
			{
				e.NewValue = exportFilename;
			} 
		}

		private void btSingleAdd_Click(object sender, EventArgs e)
		{
			if (lstDupColsAvailable.FocusedNode != null)
			{
				TreeListNode sourceNode = lstDupColsAvailable.FocusedNode;
				// The node is recreated from its display text in the other list, and focus follows
				// it.
				TreeListNode targetNode= lstDubKeyColumns.AppendNode(new object[]{sourceNode.GetDisplayText(0)}, null);
				lstDupColsAvailable.Nodes.Remove(sourceNode);
				lstDubKeyColumns.FocusedNode = targetNode;
			}
		}

		private void btSingleRemove_Click(object sender, EventArgs e)
		{
			if (lstDubKeyColumns.FocusedNode != null)
			{
				TreeListNode sourceNode = lstDubKeyColumns.FocusedNode;
				TreeListNode targetNode = lstDupColsAvailable.AppendNode(new object[]{sourceNode.GetDisplayText(0)}, null);
				lstDubKeyColumns.Nodes.Remove(sourceNode);
				lstDupColsAvailable.FocusedNode = targetNode;
			}
		}

		private void btMultiAdd_Click(object sender, EventArgs e)
		{
			// Nodes are collected first and removed afterwards, so the collection being enumerated
			// is not changed mid-loop.
			List<TreeListNode> removeFromList = new List<TreeListNode>();

			foreach (TreeListNode node in lstDupColsAvailable.Nodes)
			{
				lstDubKeyColumns.AppendNode(new object[] { node.GetDisplayText(0) }, null);
				removeFromList.Add(node);
			}

			foreach (TreeListNode node in removeFromList)
			{
				lstDupColsAvailable.Nodes.Remove(node);
			}	
		
			// Focusing the first node lets the single-remove button act at once.
			if (lstDubKeyColumns.Nodes.Count > 0)
			{
				lstDubKeyColumns.FocusedNode = lstDubKeyColumns.Nodes[0];
			}
		}

		private void btMultiRemove_Click(object sender, EventArgs e)
		{
			List<TreeListNode> removeFromList = new List<TreeListNode>();

			foreach (TreeListNode node in lstDubKeyColumns.Nodes)
			{
				lstDupColsAvailable.AppendNode(new object[] { node.GetDisplayText(0) }, null);
				removeFromList.Add(node);
			}

			foreach (TreeListNode node in removeFromList)
			{
				lstDubKeyColumns.Nodes.Remove(node);
			}

			if (lstDupColsAvailable.Nodes.Count > 0)
			{
				lstDupColsAvailable.FocusedNode = lstDupColsAvailable.Nodes[0];
			}
		}

		/// <summary>
		/// A double-click moves the focused node, as the single-add button does.
		/// </summary>
		private void lstDupColsAvailable_DoubleClick(object sender, EventArgs e)
		{
			btSingleAdd_Click(sender, e);
		}

		private void lstDubKeyColumns_DoubleClick(object sender, EventArgs e)
		{
			btSingleRemove_Click(sender, e);
		}

		public CleansingAction GetCleansingAction()
		{
			// Shows a warning and returns null, so callers must handle a null action.
			// IsActionValid makes the same check silently.
			if (lstDubKeyColumns.Nodes.Count == 0)
			{
				ConfirmationForm.Show(ConfirmationButtons.OK, SystemIcons.Warning, Global.ApplicationTitle, Global.GetString(GetType(),"Please select columns for matching dulicates."));
				return null;
			}
			DuplicateOptions options = new DuplicateOptions();

			foreach (TreeListNode node in lstDubKeyColumns.Nodes)
			{
				options.KeyColumns.Add(node.GetDisplayText(0));
			}

			options.DupAction = gpDuplicates.SelectedIndex;

			// The export path is attached only for the export option and stays unset for option 0.
			if (options.DupAction == 1)
			{
				options.ExportFileName = exportFilename;
			}

			// The label and the action's column arguments use only the first matching column. For
			// example, keys [Name, City] give "Exclude duplicates based on Name..".
			string actionLabel = String.Format("Exclude duplicates based on {0}..", options.KeyColumns[0]);
			return new CleansingAction(CleansingTypes.FindDuplicates, options.KeyColumns[0], options.KeyColumns[0], actionLabel, options);
		}

		public bool IsActionValid()
		{
			if (lstDubKeyColumns.Nodes.Count == 0)
			{
			    return false;
			}
		    return true;
		}

	    private void gpDuplicates_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Re-showing the path replaces whatever the box displayed while it was disabled.
			cbeExportFile.Enabled = (gpDuplicates.SelectedIndex == 1);
			if (gpDuplicates.SelectedIndex == 1)
			{
				cbeExportFile.Text = exportFilename;
			}
		}

		private void cbeExportFile_ButtonClick(object sender, ButtonPressedEventArgs e)
		{
			// Index 0 is the only editor button, the ellipsis added in InitializeComponent.
			if (e.Button.Index == 0)
			{
				using(OpenFileDialog dialog = new OpenFileDialog())	
				{
					dialog.Title = "Select file for export";
					dialog.DefaultExt = "csv";
					// Turning this off lets the user name a file that does not exist yet.
					dialog.CheckFileExists = false;
					dialog.Filter = "CSV files (*.csv)|*.csv";
					dialog.RestoreDirectory = true;
					if (dialog.ShowDialog() == DialogResult.OK)
					{
						// The field is set first, so the Text assignment passes the
						// EditValueChanging check.
						exportFilename = dialog.FileName;
						cbeExportFile.Text = exportFilename;
					}
				}
			}
		}

		private void CleansingDuplicates_Load(object sender, EventArgs e)
		{
			// Replaces the designer's placeholder text with the current path.
			cbeExportFile.Text = exportFilename;
		}

		#region Component Designer generated code
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject1 = new DevExpress.Utils.SerializableAppearanceObject();
            this.panel1 = new System.Windows.Forms.Panel();
            this.groupControl1 = new DevExpress.XtraEditors.GroupControl();
            this.cbeExportFile = new DevExpress.XtraEditors.ComboBoxEdit();
            this.gpDuplicates = new DevExpress.XtraEditors.RadioGroup();
            this.toadLabel1 = new Quest.Toad.Controls.ToadLabel();
            this.btMultiRemove = new DevExpress.XtraEditors.SimpleButton();
            this.btMultiAdd = new DevExpress.XtraEditors.SimpleButton();
            this.btSingleRemove = new DevExpress.XtraEditors.SimpleButton();
            this.btSingleAdd = new DevExpress.XtraEditors.SimpleButton();
            this.lstDubKeyColumns = new Quest.Toad.TreeList.ToadTreeList();
            this.treeListColumn1 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.lstDupColsAvailable = new Quest.Toad.TreeList.ToadTreeList();
            this.Col1 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.panel2 = new System.Windows.Forms.Panel();
            this.DuplicatesGridControl = new Quest.Toad.Grid.ToadGridControl();
            this.panel3 = new System.Windows.Forms.Panel();
            this.toadLabel2 = new Quest.Toad.Controls.ToadLabel();
            this.collapsibleSplitter1 = new NJFLib.Controls.CollapsibleSplitter();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl1)).BeginInit();
            this.groupControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cbeExportFile.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gpDuplicates.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lstDubKeyColumns)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lstDupColsAvailable)).BeginInit();
            this.panel2.SuspendLayout();
            this.panel3.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.groupControl1);
            this.panel1.Controls.Add(this.toadLabel1);
            this.panel1.Controls.Add(this.btMultiRemove);
            this.panel1.Controls.Add(this.btMultiAdd);
            this.panel1.Controls.Add(this.btSingleRemove);
            this.panel1.Controls.Add(this.btSingleAdd);
            this.panel1.Controls.Add(this.lstDubKeyColumns);
            this.panel1.Controls.Add(this.lstDupColsAvailable);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.helpTopicProvider.SetHelpFile(this.panel1, "");
            this.helpTopicProvider.SetHelpTopic(this.panel1, "");
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(651, 194);
            this.panel1.TabIndex = 0;
            // 
            // groupControl1
            // 
            this.groupControl1.Controls.Add(this.cbeExportFile);
            this.groupControl1.Controls.Add(this.gpDuplicates);
            this.helpTopicProvider.SetHelpFile(this.groupControl1, "");
            this.helpTopicProvider.SetHelpTopic(this.groupControl1, "");
            this.groupControl1.Location = new System.Drawing.Point(390, 29);
            this.groupControl1.Name = "groupControl1";
            this.groupControl1.Size = new System.Drawing.Size(237, 114);
            this.groupControl1.TabIndex = 20;
            this.groupControl1.Text = "For matching rows...";
            // 
            // cbeExportFile
            // 
            this.cbeExportFile.EditValue = "Browse to export duplicate rows";
            this.helpTopicProvider.SetHelpFile(this.cbeExportFile, "");
            this.helpTopicProvider.SetHelpTopic(this.cbeExportFile, "");
            this.cbeExportFile.Location = new System.Drawing.Point(32, 78);
            this.cbeExportFile.Name = "cbeExportFile";
            this.cbeExportFile.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Ellipsis, "", -1, true, true, false, DevExpress.XtraEditors.ImageLocation.MiddleCenter, null, new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject1, "Export duplicate rows", null, null, true)});
            this.cbeExportFile.Size = new System.Drawing.Size(179, 20);
            this.cbeExportFile.TabIndex = 16;
            this.cbeExportFile.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.cbeExportFile_ButtonClick);
            // 
            // gpDuplicates
            // 
            this.helpTopicProvider.SetHelpFile(this.gpDuplicates, "");
            this.helpTopicProvider.SetHelpTopic(this.gpDuplicates, "");
            this.gpDuplicates.Location = new System.Drawing.Point(5, 25);
            this.gpDuplicates.Name = "gpDuplicates";
            this.gpDuplicates.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.gpDuplicates.Properties.Appearance.Options.UseBackColor = true;
            this.gpDuplicates.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.gpDuplicates.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem(true, "Exclude all but one"),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(false, "Exclude all, and export separately to:")});
            this.gpDuplicates.Size = new System.Drawing.Size(218, 64);
            this.gpDuplicates.TabIndex = 15;
            this.gpDuplicates.SelectedIndexChanged += new System.EventHandler(this.gpDuplicates_SelectedIndexChanged);
            // 
            // toadLabel1
            // 
            this.toadLabel1.AutoSize = true;
            this.helpTopicProvider.SetHelpFile(this.toadLabel1, "");
            this.helpTopicProvider.SetHelpTopic(this.toadLabel1, "");
            this.toadLabel1.Location = new System.Drawing.Point(47, 7);
            this.toadLabel1.Name = "toadLabel1";
            this.toadLabel1.Size = new System.Drawing.Size(191, 13);
            this.toadLabel1.TabIndex = 14;
            this.toadLabel1.Text = "Select columns for matching duplicates";
            this.toadLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // btMultiRemove
            // 
            this.helpTopicProvider.SetHelpFile(this.btMultiRemove, "");
            this.helpTopicProvider.SetHelpTopic(this.btMultiRemove, "");
            this.btMultiRemove.Location = new System.Drawing.Point(199, 153);
            this.btMultiRemove.Name = "btMultiRemove";
            this.btMultiRemove.Size = new System.Drawing.Size(24, 23);
            this.btMultiRemove.TabIndex = 13;
            this.btMultiRemove.Text = "<<";
            this.btMultiRemove.Click += new System.EventHandler(this.btMultiRemove_Click);
            // 
            // btMultiAdd
            // 
            this.helpTopicProvider.SetHelpFile(this.btMultiAdd, "");
            this.helpTopicProvider.SetHelpTopic(this.btMultiAdd, "");
            this.btMultiAdd.Location = new System.Drawing.Point(199, 124);
            this.btMultiAdd.Name = "btMultiAdd";
            this.btMultiAdd.Size = new System.Drawing.Size(24, 23);
            this.btMultiAdd.TabIndex = 12;
            this.btMultiAdd.Text = ">>";
            this.btMultiAdd.Click += new System.EventHandler(this.btMultiAdd_Click);
            // 
            // btSingleRemove
            // 
            this.helpTopicProvider.SetHelpFile(this.btSingleRemove, "");
            this.helpTopicProvider.SetHelpTopic(this.btSingleRemove, "");
            this.btSingleRemove.Location = new System.Drawing.Point(199, 79);
            this.btSingleRemove.Name = "btSingleRemove";
            this.btSingleRemove.Size = new System.Drawing.Size(24, 23);
            this.btSingleRemove.TabIndex = 11;
            this.btSingleRemove.Text = "<";
            this.btSingleRemove.Click += new System.EventHandler(this.btSingleRemove_Click);
            // 
            // btSingleAdd
            // 
            this.helpTopicProvider.SetHelpFile(this.btSingleAdd, "");
            this.helpTopicProvider.SetHelpTopic(this.btSingleAdd, "");
            this.btSingleAdd.Location = new System.Drawing.Point(199, 50);
            this.btSingleAdd.Name = "btSingleAdd";
            this.btSingleAdd.Size = new System.Drawing.Size(24, 23);
            this.btSingleAdd.TabIndex = 10;
            this.btSingleAdd.Text = ">";
            this.btSingleAdd.Click += new System.EventHandler(this.btSingleAdd_Click);
            // 
            // lstDubKeyColumns
            // 
            this.lstDubKeyColumns.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.treeListColumn1});
            this.helpTopicProvider.SetHelpFile(this.lstDubKeyColumns, "");
            this.helpTopicProvider.SetHelpTopic(this.lstDubKeyColumns, "");
            this.lstDubKeyColumns.Location = new System.Drawing.Point(229, 29);
            this.lstDubKeyColumns.Name = "lstDubKeyColumns";
            this.lstDubKeyColumns.OptionsBehavior.AllowIncrementalSearch = true;
            this.lstDubKeyColumns.OptionsBehavior.AutoNodeHeight = false;
            this.lstDubKeyColumns.OptionsBehavior.CloseEditorOnLostFocus = false;
            this.lstDubKeyColumns.OptionsBehavior.Editable = false;
            this.lstDubKeyColumns.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.lstDubKeyColumns.OptionsView.ShowIndicator = false;
            this.lstDubKeyColumns.RowHeight = 16;
            this.lstDubKeyColumns.Size = new System.Drawing.Size(146, 158);
            this.lstDubKeyColumns.TabIndex = 9;
            this.lstDubKeyColumns.TreeLevelWidth = 12;
            this.lstDubKeyColumns.TreeLineStyle = DevExpress.XtraTreeList.LineStyle.Solid;
            // 
            // treeListColumn1
            // 
            this.treeListColumn1.Caption = "Match Columns";
            this.treeListColumn1.FieldName = "Match Columns";
            this.treeListColumn1.ImageAlignment = System.Drawing.StringAlignment.Far;
            this.treeListColumn1.Name = "treeListColumn1";
            this.treeListColumn1.OptionsColumn.AllowEdit = false;
            this.treeListColumn1.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.treeListColumn1.OptionsColumn.ReadOnly = true;
            this.treeListColumn1.OptionsColumn.ShowInCustomizationForm = false;
            this.treeListColumn1.Visible = true;
            this.treeListColumn1.VisibleIndex = 0;
            // 
            // lstDupColsAvailable
            // 
            this.lstDupColsAvailable.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.Col1});
            this.helpTopicProvider.SetHelpFile(this.lstDupColsAvailable, "");
            this.helpTopicProvider.SetHelpTopic(this.lstDupColsAvailable, "");
            this.lstDupColsAvailable.Location = new System.Drawing.Point(47, 27);
            this.lstDupColsAvailable.Name = "lstDupColsAvailable";
            this.lstDupColsAvailable.OptionsBehavior.AllowIncrementalSearch = true;
            this.lstDupColsAvailable.OptionsBehavior.AutoNodeHeight = false;
            this.lstDupColsAvailable.OptionsBehavior.CloseEditorOnLostFocus = false;
            this.lstDupColsAvailable.OptionsBehavior.Editable = false;
            this.lstDupColsAvailable.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.lstDupColsAvailable.OptionsView.ShowIndicator = false;
            this.lstDupColsAvailable.RowHeight = 16;
            this.lstDupColsAvailable.Size = new System.Drawing.Size(146, 158);
            this.lstDupColsAvailable.TabIndex = 8;
            this.lstDupColsAvailable.TreeLevelWidth = 12;
            this.lstDupColsAvailable.TreeLineStyle = DevExpress.XtraTreeList.LineStyle.Solid;
            // 
            // Col1
            // 
            this.Col1.Caption = "Columns";
            this.Col1.FieldName = "Columns";
            this.Col1.ImageAlignment = System.Drawing.StringAlignment.Far;
            this.Col1.Name = "Col1";
            this.Col1.OptionsColumn.AllowEdit = false;
            this.Col1.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.Col1.OptionsColumn.ReadOnly = true;
            this.Col1.OptionsColumn.ShowInCustomizationForm = false;
            this.Col1.Visible = true;
            this.Col1.VisibleIndex = 0;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.DuplicatesGridControl);
            this.panel2.Controls.Add(this.panel3);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.helpTopicProvider.SetHelpFile(this.panel2, "");
            this.helpTopicProvider.SetHelpTopic(this.panel2, "");
            this.panel2.Location = new System.Drawing.Point(0, 204);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(651, 140);
            this.panel2.TabIndex = 1;
            // 
            // DuplicatesGridControl
            // 
            this.DuplicatesGridControl.AllowDeleteRow = false;
            this.DuplicatesGridControl.AllowFilter = Quest.Toad.Grid.SettingOverride.True;
            this.DuplicatesGridControl.AllowFooter = Quest.Toad.Grid.SettingOverride.True;
            this.DuplicatesGridControl.AllowGroup = Quest.Toad.Grid.SettingOverride.True;
            this.DuplicatesGridControl.AllowSendToVisualization = true;
            this.DuplicatesGridControl.AllowSort = Quest.Toad.Grid.SettingOverride.False;
            this.DuplicatesGridControl.AllowTransformAndCleanse = true;
            this.DuplicatesGridControl.AutoValidate = System.Windows.Forms.AutoValidate.Disable;
            this.DuplicatesGridControl.ConfirmationRowDeletion = true;
            this.DuplicatesGridControl.Connection = null;
            this.DuplicatesGridControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.DuplicatesGridControl.Editable = false;
            this.helpTopicProvider.SetHelpFile(this.DuplicatesGridControl, "");
            this.helpTopicProvider.SetHelpTopic(this.DuplicatesGridControl, "");
            this.DuplicatesGridControl.Location = new System.Drawing.Point(0, 23);
            this.DuplicatesGridControl.Name = "DuplicatesGridControl";
            this.DuplicatesGridControl.ShowContextMenu = false;
            this.DuplicatesGridControl.ShowNavigatorPanelEditButtons = true;
            this.DuplicatesGridControl.Size = new System.Drawing.Size(651, 117);
            this.DuplicatesGridControl.TabIndex = 1;
            this.DuplicatesGridControl.UseEmbeddedNavigator = false;
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.toadLabel2);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Top;
            this.helpTopicProvider.SetHelpFile(this.panel3, "");
            this.helpTopicProvider.SetHelpTopic(this.panel3, "");
            this.panel3.Location = new System.Drawing.Point(0, 0);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(651, 23);
            this.panel3.TabIndex = 0;
            // 
            // toadLabel2
            // 
            this.toadLabel2.AutoSize = true;
            this.toadLabel2.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.helpTopicProvider.SetHelpFile(this.toadLabel2, "");
            this.helpTopicProvider.SetHelpTopic(this.toadLabel2, "");
            this.toadLabel2.Location = new System.Drawing.Point(49, 6);
            this.toadLabel2.Name = "toadLabel2";
            this.toadLabel2.Size = new System.Drawing.Size(56, 13);
            this.toadLabel2.TabIndex = 0;
            this.toadLabel2.Text = "Duplicates";
            this.toadLabel2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // collapsibleSplitter1
            // 
            this.collapsibleSplitter1.AnimationDelay = 20;
            this.collapsibleSplitter1.AnimationStep = 20;
            this.collapsibleSplitter1.BorderStyle3D = System.Windows.Forms.Border3DStyle.Flat;
            this.collapsibleSplitter1.ControlToHide = this.panel2;
            this.collapsibleSplitter1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.collapsibleSplitter1.ExpandParentForm = true;
            this.helpTopicProvider.SetHelpFile(this.collapsibleSplitter1, "");
            this.helpTopicProvider.SetHelpTopic(this.collapsibleSplitter1, "");
            this.collapsibleSplitter1.HotColor = System.Drawing.Color.Lavender;
            this.collapsibleSplitter1.Location = new System.Drawing.Point(0, 195);
            this.collapsibleSplitter1.Name = "collapsibleSplitter1";
            this.collapsibleSplitter1.TabIndex = 20;
            this.collapsibleSplitter1.TabStop = false;
            this.collapsibleSplitter1.UseAnimations = false;
            this.collapsibleSplitter1.VisualStyle = NJFLib.Controls.VisualStyles.Style2007;
            // 
            // CleansingDuplicates
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.collapsibleSplitter1);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.panel2);
            this.helpTopicProvider.SetHelpFile(this, "");
            this.helpTopicProvider.SetHelpTopic(this, "");
            this.Name = "CleansingDuplicates";
            this.Size = new System.Drawing.Size(651, 344);
            this.Load += new System.EventHandler(this.CleansingDuplicates_Load);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl1)).EndInit();
            this.groupControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.cbeExportFile.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gpDuplicates.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lstDubKeyColumns)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lstDupColsAvailable)).EndInit();
            this.panel2.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.ResumeLayout(false);

		}
		#endregion

	}
}
