/*
 * Shows the privilege flags of one host/db row of the mysql.host table as a list of check boxes
 * and writes each toggle back with an UPDATE statement. A HostAccessTrl names the row and its
 * parent HostListTrl. Setting Trl subscribes to the parent's Updated event and its FastTable's
 * RowChanged event, then rebuilds the nodes from the matching row. The shared doingUpdate flag
 * stops the handlers from re-entering while a rebuild or a write is running.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;

using DevExpress.XtraEditors;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraEditors.ViewInfo;
using DevExpress.XtraEditors.Drawing;


using Quest.Toad.Db;
using Quest.Toad.Exceptions;
using Quest.Toad.MySQL.Trl;
using Quest.Toad.Trl;
using Quest.Toad.TreeList;
using Quest.Toad.Util;

using Quest.FastData;

namespace Quest.Toad.MySQL.Dov
{
	public sealed class HostViewControl : Quest.Toad.Controls.BaseUserControl
	{
		#region Nested types

		/// <summary>
		/// Item for one host entry; Show goes through CreateControl, so the caller's previous
		/// control can be reused.
		/// </summary>
		internal sealed class HostAccessTrl : BaseTrl, ITrlShowExtended, ITrlHelpTopic
		{
			private HostListTrl parentTrl;

			public HostAccessTrl(string location,HostListTrl parent)
				: base(location, parent.Connection)
			{
				parentTrl = parent;
			}


			public Control Show()
			{
				return Show(null);
			}

			public Control Show(Control previous)
			{
				return CreateControl(this, previous);
			}

			public string HelpTopic
			{
				get
				{
					return @"Hosts\Hosts.htm";
				}
			}

			public string HelpFile
			{
				get
				{
					return @"TS10.chm";
				}
			}

			public HostListTrl ParentTrl { get { return parentTrl; } }
		}
		
		#endregion

		#region Trl

		// Property to set Trl holding the information to display
		internal ITrl Trl
		{
			set
			{
				// Any other ITrl is ignored and leaves the current display unchanged.
				if (value is HostAccessTrl)
				{
					accessTrl = (HostAccessTrl)value;
					ConnectTrl((BaseTrl)value);
				}
			}
		}

		private static Control CreateControl(ITrl trl, Control control)
		{
			// A new control is built when the previous one is not a HostViewControl or is bound to
			// another connection; otherwise it is retargeted in place.
			if (!(control is HostViewControl) || ((HostViewControl)control).connection != trl.Connection)
			{
				control = new HostViewControl(trl);
			}
			else
			{
				((HostViewControl)control).Trl = trl;
			}
			return control;
		}

		private void DisconnectParentTrl()
		{
			if (parentTrl != null)
			{
				// The handler is removed only while the parent is alive, but the reference is
				// cleared either way.
				if (!parentTrl.Disposed)
				{
					parentTrl.Updated -= new EventHandler(parentTrl_Updated);
				}
				parentTrl = null;
			}
			if (parentTable != null)
			{
				parentTable.RowChanged -= new FastRowChangedHandler(InternalListChanged);
				parentTable = null;
			}
		}

		private void ConnectTrl(BaseTrl trl)
		{
			// Subscriptions are rebuilt only on first use or on a connection change; switching
			// hosts on the same connection keeps them and only redraws.
			if (parentTrl == null || connection != trl.Connection)
			{
				DisconnectParentTrl();
				parentTrl = accessTrl.ParentTrl;
				parentTrl.Updated += new EventHandler(parentTrl_Updated);

				parentTable = parentTrl.FastTable;
				if (parentTable != null)
				{
					parentTable.RowChanged += new FastRowChangedHandler(InternalListChanged);
				}
			}
			connection = trl.Connection;
			UpdateTreeNodes();
		}

		private void UpdateTreeNodes()
		{
			accessTree.ClearNodes();

			if (parentTrl == null || parentTable == null)
				return;

			// host and db come from the parser's Schema and DatabaseObject and are matched against
			// the first two columns of each row.
			TrlParser parser = new TrlParser(accessTrl);
			host = parser.Schema;
			db = parser.DatabaseObject;

			dataRow = -1;
			int iRow = 0;
			foreach (FastRow row in parentTable.Rows)
			{
				if (row.ItemArray[0].ToString() == parser.Schema && row.ItemArray[1].ToString() == parser.DatabaseObject)
				{
					dataRow = iRow;
					break;
				}
				++iRow;
			}
			// When no row matches, dataRow stays -1, so the tree stays empty and check box edits
			// do nothing.
			if (dataRow == -1)
				return;

			TreeListNode node;
			foreach (FastColumn col in parentTable.Columns)
			{
				// The match ignores case; the label drops the last five characters, so
				// "Select_priv" becomes "Select". The Tag keeps the full column name for edits.
				if (col.ColumnName.ToLower().EndsWith("_priv"))
				{
					node = accessTree.AppendNode(new object[] { col.ColumnName.Substring(0, col.ColumnName.Length - 5), parentTable.Rows[dataRow].ItemArray[parentTable.Columns.IndexOf(col)], col.ColumnName }, null);
					node.Tag = col.ColumnName;
				}
			}
			accessTree.Invalidate();
		}

		/// <summary>
		/// Builds the nodes from the given row instead of searching parentTable, and leaves dataRow
		/// unchanged.
		/// </summary>
		private void UpdateTreeNodes(FastRow newRow)
		{
			if (parentTrl == null)
				return;

			if(newRow==null)
				return;

			accessTree.ClearNodes();

			TreeListNode node;
			foreach (FastColumn col in parentTable.Columns)
			{
				if (col.ColumnName.ToLower().EndsWith("_priv"))
				{
					node = accessTree.AppendNode(new object[] { col.ColumnName.Substring(0, col.ColumnName.Length - 5), newRow.ItemArray[parentTable.Columns.IndexOf(col)], col.ColumnName }, null);
					node.Tag = col.ColumnName;
				}
			}
			accessTree.Invalidate();
		}

		#endregion

		private IContainer components;
		private DevExpress.XtraTreeList.Columns.TreeListColumn accessColumn;
		private DevExpress.XtraTreeList.Columns.TreeListColumn enabledColumn;
		private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit enabledEdit;
		private Quest.Toad.TreeList.ToadTreeList accessTree;
		private DevExpress.XtraTreeList.Columns.TreeListColumn mappedNameColumn;
		// The FastTable
		private FastTable parentTable;
		private IConnection connection;
		// The Trl from which the information is displayed
		private BaseSqlTrl parentTrl;
		private HostAccessTrl accessTrl;
		private string host, db;
		/// <summary>
		/// Ticks every 500 ms; the first tick disables the timer and rebuilds once.
		/// </summary>
		private System.Windows.Forms.Timer timerUpdate;

		public HostViewControl(ITrl trl)
		{
			InitializeComponent();
			Trl = trl;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		override protected void Dispose(bool disposing)
		{
			// Detaching first stops parent and table events from reaching a disposed control.
			DisconnectParentTrl();
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HostViewControl));
			this.accessTree = new Quest.Toad.TreeList.ToadTreeList();
			this.accessColumn = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.enabledColumn = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.enabledEdit = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
			this.mappedNameColumn = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.timerUpdate = new System.Windows.Forms.Timer(this.components);
			((System.ComponentModel.ISupportInitialize)(this.accessTree)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.enabledEdit)).BeginInit();
			this.SuspendLayout();
			// 
			// accessTree
			// 
			this.accessTree.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.accessColumn,
            this.enabledColumn,
            this.mappedNameColumn});
			resources.ApplyResources(this.accessTree, "accessTree");
			this.helpTopicProvider.SetHelpFile(this.accessTree, "");
			this.helpTopicProvider.SetHelpTopic(this.accessTree, "");
			this.accessTree.Name = "accessTree";
			this.accessTree.OptionsBehavior.AutoChangeParent = false;
			this.accessTree.OptionsMenu.EnableColumnMenu = false;
			this.accessTree.OptionsMenu.EnableFooterMenu = false;
			this.accessTree.OptionsView.ShowIndicator = false;
			this.accessTree.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.enabledEdit});
			// 
			// accessColumn
			// 
			resources.ApplyResources(this.accessColumn, "accessColumn");
			this.accessColumn.Name = "accessColumn";
			this.accessColumn.OptionsColumn.ReadOnly = true;
			// 
			// enabledColumn
			// 
			resources.ApplyResources(this.enabledColumn, "enabledColumn");
			this.enabledColumn.ColumnEdit = this.enabledEdit;
			this.enabledColumn.Name = "enabledColumn";
			// 
			// enabledEdit
			// 
			resources.ApplyResources(this.enabledEdit, "enabledEdit");
			this.enabledEdit.Name = "enabledEdit";
			this.enabledEdit.ValueChecked = "Y";
			this.enabledEdit.ValueUnchecked = "N";
			this.enabledEdit.CheckedChanged += new System.EventHandler(this.enabledEdit_CheckedChanged);
			// 
			// mappedNameColumn
			// 
			resources.ApplyResources(this.mappedNameColumn, "mappedNameColumn");
			this.mappedNameColumn.Name = "mappedNameColumn";
			this.mappedNameColumn.OptionsColumn.ReadOnly = true;
			// 
			// timerUpdate
			// 
			this.timerUpdate.Interval = 500;
			this.timerUpdate.Tick += new System.EventHandler(this.timerUpdate_Tick);
			// 
			// HostViewControl
			// 
			this.Controls.Add(this.accessTree);
			this.helpTopicProvider.SetHelpFile(this, "TS10.chm");
			this.helpTopicProvider.SetHelpTopic(this, "Hosts\\Hosts.htm");
			this.Name = "HostViewControl";
			resources.ApplyResources(this, "$this");
			((System.ComponentModel.ISupportInitialize)(this.accessTree)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.enabledEdit)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		#region Events

		internal bool doingUpdate = false;
		private int dataRow = -1;

		/// <summary>
		/// Doubles backslashes and single quotes, so O'Neil becomes O''Neil; null yields an empty
		/// string.
		/// </summary>
		private static string EscapeLiteral(object value)
		{
			if (value == null)
				return string.Empty;
			return value.ToString().Replace("\\", "\\\\").Replace("'", "''");
		}

		private void enabledEdit_CheckedChanged(object sender, EventArgs e)
		{
			if (doingUpdate || parentTrl == null)
				return;

			doingUpdate = true;
			bool EditOK = false;
			try
			{
				if (parentTrl == null || accessTree.FocusedNode == null)
					return;

				CheckEdit edit = sender as CheckEdit;
				string tag = accessTree.FocusedNode.Tag as string;
				int column = parentTable.Columns.IndexOf(tag);
				if (column == -1 || dataRow == -1)
					return;

				FastRow row = parentTable.Rows[dataRow];
				// No statement is sent when the check box value equals the stored cell, for
				// example both "Y".
				EditOK = (row[column].ToString() != edit.EditValue.ToString());
				if (!EditOK)
					return;

				// Refuses to write if the row at dataRow no longer holds the displayed host and
				// db, for example after the table was reloaded in a different order.
				if (row.ItemArray[0].ToString() != host ||
					row.ItemArray[1].ToString() != db)
				{
					throw new InformationException(Global.GetString(
						typeof(HostViewControl),
						"Data has changed in 'mysql'.'host' table, unable to update"));
				}
				// The table copy is changed only after Execute returns; if it throws, the table is
				// untouched and finally clears the flag.
				Object[] newRow = new Object[row.ItemArray.Length];
				row.ItemArray.CopyTo(newRow, 0);
				newRow[column] = edit.EditValue;

				// The column name is the node Tag, which IndexOf has matched to a table column;
				// only the three values go through EscapeLiteral.
				string command = @"update mysql.host set {0}='{1}' where host = '{2}' and db = '{3}'";
				string exec = string.Format(command, tag, EscapeLiteral(edit.EditValue), EscapeLiteral(host), EscapeLiteral(db));
				connection.Execute(exec);

				// doingUpdate is still true here, so a RowChanged event raised synchronously by
				// this call is ignored.
				parentTable.AddRowAccepted(newRow);
			}
			finally
			{
				doingUpdate = false;
			}
		}

		private void timerUpdate_Tick(object sender, EventArgs e)
		{
			if (doingUpdate)
				return;

			doingUpdate = true;
			try
			{
				timerUpdate.Enabled = false;
				UpdateTreeNodes();
			}
			finally
			{
				doingUpdate = false;
			}
		}

		// Event handler when Parent Trl has been updated
		private void parentTrl_Updated(object sender, EventArgs e)
		{
			if (doingUpdate)
				return;

			doingUpdate = true;
			try
			{
				if (parentTable != null)
				{
					// The old table is detached before the possibly replaced FastTable is taken,
					// so at most one RowChanged subscription exists.
					parentTable.RowChanged -= new FastRowChangedHandler(InternalListChanged);
				}
				if (parentTrl != null)
				{
					parentTable = parentTrl.FastTable;
				}
				else
				{
					parentTable = null;
				}
				if (parentTable != null)
				{
					parentTable.RowChanged += new FastRowChangedHandler(InternalListChanged);
				}

				// A pending timer refresh is cancelled because the rebuild below covers it.
				if (timerUpdate.Enabled)
					timerUpdate.Enabled = false;

				UpdateTreeNodes();
			}
			finally
			{
				doingUpdate = false;
			}
		}

		private void InternalListChanged(object sender, FastRowChangedArgs e)
		{
			// Events raised off the UI thread are re-posted through Global.BeginInvoke, and the
			// checks below run there.
			if (Global.InvokeRequired)
			{
				Global.BeginInvoke(new FastRowChangedHandler(InternalListChanged), sender, e);
				return;
			}

			if (doingUpdate)
				return;

			// Only row updates for the displayed host and db redraw, and only when no timer
			// refresh is pending; the new values are wrapped in a FastRow.
			if (e.Operation == FastRowChangedArgs.RowOperation.RowUpdated && 
				((Object[])e.NewRow)[0].ToString() == host &&
				((Object[])e.NewRow)[1].ToString() == db &&
				!timerUpdate.Enabled)
			{
				UpdateTreeNodes(new FastRow(parentTable, (Object[])e.NewRow));
			}
		}

		#endregion
	}
}
