/*
 * Grid editor for a list of job types, where each row holds a filter mask, a title and an icon.
 * The rows live in an ArrayList bound as the grid's data source. The control fills that list from
 * its own job-type collection when it loads, and the TypeJobs getter turns the rows back into that
 * collection. Callers add or delete rows through AddMask and DeleteMask. A button cell opens an
 * .ico file and puts the picked icon on the focused row.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraGrid.Columns;

using Quest.JobManagement.UI.Console;

namespace Quest.JobManagement.UI.OptionPages
{
	/// <summary>
	/// The target of this component is to offer the relation between filter and icon.
	/// </summary>
	public class SelectFilterAndIconSQL : DevExpress.XtraEditors.XtraUserControl
	{
		private System.ComponentModel.IContainer components;
		protected DevExpress.XtraGrid.GridControl m_Grid;
		protected DevExpress.XtraGrid.Views.Grid.GridView m_View;
		protected DevExpress.XtraGrid.Columns.GridColumn gcMask;
		protected DevExpress.XtraGrid.Columns.GridColumn gcIcon;
		protected DevExpress.XtraGrid.Columns.GridColumn gcButton;
		protected DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit1;
		protected DevExpress.XtraEditors.Repository.RepositoryItemPictureEdit repositoryItemPictureEdit1;
		protected DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit repositoryItemButtonEdit1;
		protected DevExpress.XtraGrid.Columns.GridColumn gcTitle;
		protected System.Windows.Forms.OpenFileDialog openFileDialog;

		/// <summary>
		/// The TypeJobs getter casts every item to TypeJobWrapperSql, so any wrapper added here
		/// must be of that type or the getter throws.
		/// </summary>
		protected System.Collections.ArrayList m_Source = new System.Collections.ArrayList();
		/// <summary>
		/// Created once for each instance. RefreshList loads rows from this object, and the
		/// TypeJobs getter clears and refills the same object.
		/// </summary>
		private ITypeJobs<ITypeJob> m_TypeJobs = Quest.JobManagement.UI.Options.Instance.TypeJobsSql.Clone();


		public SelectFilterAndIconSQL()
		{
			InitializeComponent();

			m_Grid.DataSource = m_Source;
		}


		public ITypeJobs<ITypeJob> TypeJobs
		{
			get
			{
				// Every read rebuilds the collection from the current rows in list order and
				// returns the same instance, so earlier references see the new contents.
				m_TypeJobs.Clear();

				foreach(TypeJobWrapperSql job in m_Source)
				{
					m_TypeJobs.Add(job.Type);
				}

				return m_TypeJobs;
			}
		}

		public virtual void RefreshList()
		{
			// Checked before the refill. If the grid had no rows, it is fully rebound and its
			// columns are best-fitted; otherwise only its data is refreshed.
			bool hasNoMask = m_Source.Count == 0;

			fillList( m_TypeJobs );

			if(hasNoMask)
			{
				// refresh grid control
				m_Grid.DataSource = null;
				// An ArrayList raises no change notifications, so clearing and resetting
				// DataSource forces the grid to re-read the list.
				m_Grid.DataSource = m_Source;
				m_View.BestFitColumns();
			}
			else
			{
				m_Grid.RefreshDataSource();
			}
			m_Grid.Refresh();
		}
		protected void fillList(ITypeJobs<ITypeJob> typeJobs)
		{
			m_Source.Clear();
			// A null collection leaves the grid with no rows.
			if(typeJobs == null) return;
			foreach(ITypeJob type in typeJobs)
			{
				TypeJobWrapper wrapper = new TypeJobWrapperSql(type);
				m_Source.Add( wrapper );
			}
		}

		private void repositoryItemButtonEdit1_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
		{
			if(openFileDialog.ShowDialog(this) == DialogResult.OK)
			{
				Image image = this.GetImageFromFile(openFileDialog.FileName);
				// The icon goes on the focused row. The following RefreshDataSource call redraws
				// it, because the list does not report the change.
				TypeJobWrapper wrapper = this.GetSelectedRow();
				wrapper.Icon = image;
				m_Grid.RefreshDataSource();
			}
		}
		protected System.Drawing.Image GetImageFromFile(string file)
		{
			// Loads the 16×16 image from the .ico file and converts it to a bitmap for the picture
			// column.
			System.Drawing.Image image = new System.Drawing.Icon(file, new System.Drawing.Size(16, 16)).ToBitmap();
			return image;
		}
		protected Quest.JobManagement.UI.Console.TypeJobWrapper GetSelectedRow()
		{
			return (TypeJobWrapper)m_View.GetRow(m_View.FocusedRowHandle);
		}

		public virtual void DeleteMask()
		{
			// Multi-select is on, so every selected row is removed, not only the focused one.
			m_View.DeleteSelectedRows();
		}

		protected virtual TypeJobWrapper CreateTypeJobWrapper()
		{
			// A new row starts with the default jobs icon and the mask and title text taken from
			// resources.
			TypeJobWrapper wrapper = new TypeJobWrapperSql(new Quest.JobManagement.UI.Console.JobType.TypeJob(Quest.JobManagement.UI.Resources.Resource.jobs.ToBitmap(), Quest.JobManagement.UI.Resources.Resource.newMask, Quest.JobManagement.UI.Resources.Resource.newTitle));
			return wrapper;
		}

		public virtual void AddMask()
		{
			TypeJobWrapper wrapper = CreateTypeJobWrapper();
			// Add appends the wrapper at the end of the list, so after the rebind MoveLast focuses
			// the new row.
			m_View.GetRowHandle(
				m_Source.Add(wrapper));

			// refresh grid control
			m_Grid.DataSource = null;
			m_Grid.DataSource = m_Source;
			m_View.MoveLast();
		}

		protected virtual void SelectFilterAndIcon_Load(object sender, System.EventArgs e)
		{
			this.RefreshList();
		}

		private void repositoryItemTextEdit1_EditValueChanging(object sender, DevExpress.XtraEditors.Controls.ChangingEventArgs e)
		{
			TypeJobWrapper wrapper = this.GetSelectedRow();
			// The same text editor serves both the Mask and Title columns, so an edit in either
			// cell is cancelled when its old text matches the maintenance-plan name, ignoring
			// case.
			if(string.Compare(e.OldValue.ToString(), MaintainPlan.SQL_MaintainPlan, true) == 0)
			{
				e.Cancel = true;
				MiscUtils.MessageWarning(Quest.JobManagement.UI.Resources.Resource.wrnMainPlan, this.ParentForm);
			}
		}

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

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.m_Grid = new DevExpress.XtraGrid.GridControl();
			this.m_View = new DevExpress.XtraGrid.Views.Grid.GridView();
			this.gcMask = new DevExpress.XtraGrid.Columns.GridColumn();
			this.repositoryItemTextEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
			this.gcIcon = new DevExpress.XtraGrid.Columns.GridColumn();
			this.repositoryItemPictureEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemPictureEdit();
			this.gcButton = new DevExpress.XtraGrid.Columns.GridColumn();
			this.repositoryItemButtonEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
			this.gcTitle = new DevExpress.XtraGrid.Columns.GridColumn();
			this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
			((System.ComponentModel.ISupportInitialize)(this.m_Grid)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.m_View)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemPictureEdit1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemButtonEdit1)).BeginInit();
			this.SuspendLayout();
			// 
			// m_Grid
			// 
			this.m_Grid.Dock = System.Windows.Forms.DockStyle.Fill;
			// 
			// m_Grid.EmbeddedNavigator
			// 
			this.m_Grid.EmbeddedNavigator.Name = "";
			this.m_Grid.Location = new System.Drawing.Point(0, 0);
			this.m_Grid.MainView = this.m_View;
			this.m_Grid.Name = "m_Grid";
			this.m_Grid.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
																											this.repositoryItemTextEdit1,
																											this.repositoryItemPictureEdit1,
																											this.repositoryItemButtonEdit1});
			this.m_Grid.Size = new System.Drawing.Size(427, 288);
			this.m_Grid.TabIndex = 0;
			this.m_Grid.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
																								 this.m_View});
			// 
			// m_View
			// 
			this.m_View.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
																						 this.gcMask,
																						 this.gcIcon,
																						 this.gcButton,
																						 this.gcTitle});
			this.m_View.GridControl = this.m_Grid;
			this.m_View.Name = "m_View";
			this.m_View.OptionsNavigation.AutoFocusNewRow = true;
			this.m_View.OptionsSelection.MultiSelect = true;
			this.m_View.OptionsView.ShowGroupPanel = false;
			this.m_View.ShowButtonMode = DevExpress.XtraGrid.Views.Base.ShowButtonModeEnum.ShowForEditor;
			// 
			// gcMask
			// 
			this.gcMask.Caption = "Mask";
			this.gcMask.ColumnEdit = this.repositoryItemTextEdit1;
			this.gcMask.FieldName = "Filter";
			this.gcMask.Name = "gcMask";
			this.gcMask.OptionsFilter.AllowFilter = false;
			this.gcMask.Visible = true;
			this.gcMask.VisibleIndex = 0;
			this.gcMask.Width = 164;
			// 
			// repositoryItemTextEdit1
			// 
			this.repositoryItemTextEdit1.AutoHeight = false;
			this.repositoryItemTextEdit1.Name = "repositoryItemTextEdit1";
			this.repositoryItemTextEdit1.EditValueChanging += new DevExpress.XtraEditors.Controls.ChangingEventHandler(this.repositoryItemTextEdit1_EditValueChanging);
			// 
			// gcIcon
			// 
			this.gcIcon.Caption = "Icon";
			this.gcIcon.ColumnEdit = this.repositoryItemPictureEdit1;
			this.gcIcon.FieldName = "Icon";
			this.gcIcon.Name = "gcIcon";
			this.gcIcon.OptionsColumn.AllowSize = false;
			this.gcIcon.OptionsColumn.FixedWidth = true;
			this.gcIcon.OptionsFilter.AllowFilter = false;
			this.gcIcon.Visible = true;
			this.gcIcon.VisibleIndex = 2;
			this.gcIcon.Width = 50;
			// 
			// repositoryItemPictureEdit1
			// 
			this.repositoryItemPictureEdit1.Name = "repositoryItemPictureEdit1";
			// 
			// gcButton
			// 
			this.gcButton.ColumnEdit = this.repositoryItemButtonEdit1;
			this.gcButton.Name = "gcButton";
			this.gcButton.OptionsColumn.AllowSize = false;
			this.gcButton.OptionsColumn.FixedWidth = true;
			this.gcButton.OptionsColumn.ReadOnly = true;
			this.gcButton.OptionsFilter.AllowFilter = false;
			this.gcButton.Visible = true;
			this.gcButton.VisibleIndex = 3;
			this.gcButton.Width = 22;
			// 
			// repositoryItemButtonEdit1
			// 
			this.repositoryItemButtonEdit1.AutoHeight = false;
			this.repositoryItemButtonEdit1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
																												  new DevExpress.XtraEditors.Controls.EditorButton()});
			this.repositoryItemButtonEdit1.Name = "repositoryItemButtonEdit1";
			this.repositoryItemButtonEdit1.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.repositoryItemButtonEdit1_ButtonClick);
			// 
			// gcTitle
			// 
			this.gcTitle.Caption = "Title";
			this.gcTitle.ColumnEdit = this.repositoryItemTextEdit1;
			this.gcTitle.FieldName = "Title";
			this.gcTitle.Name = "gcTitle";
			this.gcTitle.OptionsFilter.AllowFilter = false;
			this.gcTitle.Visible = true;
			this.gcTitle.VisibleIndex = 1;
			this.gcTitle.Width = 168;
			// 
			// openFileDialog
			// 
			this.openFileDialog.Filter = "Icon files|*.ico";
			this.openFileDialog.Title = "Select Icon";
			// 
			// SelectFilterAndIcon
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.m_Grid);
			this.Name = "SelectFilterAndIcon";
			this.Size = new System.Drawing.Size(427, 288);
			this.Load += new System.EventHandler(this.SelectFilterAndIcon_Load);
			((System.ComponentModel.ISupportInitialize)(this.m_Grid)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.m_View)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemPictureEdit1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemButtonEdit1)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
