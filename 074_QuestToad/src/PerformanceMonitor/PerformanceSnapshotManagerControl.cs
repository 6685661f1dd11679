/*
 * Lists the saved snapshot properties from the configured folder in a DevExpress grid, newest
 * first, and uses a Checked column as the selection. Editing a name writes that entry's properties
 * back to disk. Any cell change re-checks the button states against the number of checked rows.
 * Delete removes the checked snapshots and reloads the list from disk. Compare loads the two
 * checked snapshot files and hands them to the nearest PerformanceControl ancestor, closing the
 * slider the control sits in.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using Quest.Toad.Controls;
using Quest.Toad.Util;

namespace Quest.Toad.PerformanceMonitor
{
    /// <summary>
    /// The saved captures (snapshots) in the snapshot folder: their name, start and duration. A
    /// name edited in the list is saved to its file; Delete removes the checked ones; Compare, with
    /// two checked, shows the later in the monitor compared with the earlier.
    /// </summary>
    internal sealed class PerformanceSnapshotManagerControl : BaseUserControl
    {
        private GridControl gridControl;
        private GridView gridView;
        private PanelControl panelButtons;
        private SimpleButton btnCompare;
        private SimpleButton btnDelete;

        /// <summary>
        /// The grid's data source; a row's data-source index is its index here, which is why the
        /// name edit saves _snapshots[index].
        /// </summary>
        private List<PerformanceSnapshot.SnapshotProperties> _snapshots;

        public PerformanceSnapshotManagerControl()
        {
            InitializeComponent();
            // The folder is read as soon as the control is constructed.
            LoadSnapshots();
        }

        private void InitializeComponent()
        {
            this.gridControl = new GridControl();
            this.gridView = new GridView();
            this.panelButtons = new PanelControl();
            this.btnCompare = new SimpleButton();
            this.btnDelete = new SimpleButton();
            this.SuspendLayout();
            this.gridControl.Dock = DockStyle.Fill;
            this.gridControl.MainView = this.gridView;
            this.gridControl.Name = "gridControl";
            this.gridControl.ViewCollection.AddRange(new BaseView[] { this.gridView });
            this.gridView.GridControl = this.gridControl;
            this.gridView.Name = "gridView";
            this.gridView.OptionsView.ShowGroupPanel = false;
            this.gridView.CellValueChanged += new CellValueChangedEventHandler(this.gridView_CellValueChanged);
            this.panelButtons.Controls.Add(this.btnCompare);
            this.panelButtons.Controls.Add(this.btnDelete);
            this.panelButtons.Dock = DockStyle.Bottom;
            this.panelButtons.Name = "panelButtons";
            this.panelButtons.Size = new System.Drawing.Size(600, 34);
            this.btnCompare.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnCompare.Enabled = false;
            this.btnCompare.Location = new System.Drawing.Point(412, 6);
            this.btnCompare.Name = "btnCompare";
            this.btnCompare.Size = new System.Drawing.Size(90, 23);
            this.btnCompare.Text = Global.GetString(typeof(PerformanceSnapshotManagerControl), "Compare");
            this.btnCompare.Click += new EventHandler(this.btnCompare_Click);
            this.btnDelete.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnDelete.Enabled = false;
            this.btnDelete.Location = new System.Drawing.Point(506, 6);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(90, 23);
            this.btnDelete.Text = Global.GetString(typeof(PerformanceSnapshotManagerControl), "Delete");
            this.btnDelete.Click += new EventHandler(this.btnDelete_Click);
            this.Controls.Add(this.gridControl);
            this.Controls.Add(this.panelButtons);
            this.Name = "PerformanceSnapshotManagerControl";
            this.Size = new System.Drawing.Size(600, 320);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Newest first.
        /// </summary>
        private void LoadSnapshots()
        {
            _snapshots = PerformanceSnapshotManager.LoadListProperties(PerformanceMonitorSettings.Instance.PerformanceMonitorSnapshotFolderPath)
                .OrderByDescending(p => p.StartPoint).ToList();
            gridControl.DataSource = _snapshots;
            gridView.PopulateColumns();
            foreach (GridColumn column in gridView.Columns)
            {
                column.OptionsColumn.AllowEdit = column.FieldName == "Checked" || column.FieldName == "Name";
                // FileSpec and ID stay bound but hidden; Compare reads FileSpec from the bound
                // items.
                column.Visible = column.FieldName != "FileSpec" && column.FieldName != "ID";
            }
            gridView.Columns["StartPoint"].Caption = Global.GetString(typeof(PerformanceSnapshotManagerControl), "Started");
            gridView.Columns["Checked"].Caption = Global.GetString(typeof(PerformanceSnapshotManagerControl), "Select");
            SetButtonsEnabled();
        }

        private List<PerformanceSnapshot.SnapshotProperties> CheckedSnapshots
        {
            get { return _snapshots.Where(p => p.Checked).ToList(); }
        }

        private void SetButtonsEnabled()
        {
            int count = CheckedSnapshots.Count;
            // Compare needs exactly two checked rows; Delete needs at least one.
            btnCompare.Enabled = count == 2;
            btnDelete.Enabled = count > 0;
        }

        private void gridView_CellValueChanged(object sender, CellValueChangedEventArgs e)
        {
            if (e.Column.FieldName == "Name")
            {
                int index = gridView.GetDataSourceRowIndex(e.RowHandle);
                if (index >= 0)
                {
                    // Only name edits are saved; ticking a box changes just the in-memory item.
                    PerformanceSnapshotManager.SaveProperties(_snapshots[index]);
                }
            }
            SetButtonsEnabled();
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            PerformanceSnapshotManager.RemoveSnapshots(CheckedSnapshots);
            // Reloading rebinds the grid to a fresh list, so every check is cleared afterwards.
            LoadSnapshots();
        }

        /// <summary>
        /// The later snapshot is the one shown; the earlier is compared with it.
        /// </summary>
        private void btnCompare_Click(object sender, EventArgs e)
        {
            // Sorting by start puts the later capture first. For example, starts of 10:00 and
            // 09:00 make the 10:00 one main and the 09:00 one compared.
            List<PerformanceSnapshot.SnapshotProperties> chosen = CheckedSnapshots.OrderByDescending(p => p.StartPoint).ToList();
            PerformanceSnapshot main = PerformanceSnapshotManager.LoadSnapshot(chosen[0].FileSpec);
            PerformanceSnapshot compared = PerformanceSnapshotManager.LoadSnapshot(chosen[1].FileSpec);
            Slider slider = Parent as Slider;
            // When the control is hosted in a slider, the search begins at the slider's parent,
            // because the slider is closed before the comparison runs.
            Control owner = slider != null ? slider.Parent : Parent;
            while (owner != null && !(owner is PerformanceControl))
            {
                owner = owner.Parent;
            }
            // The slider closes even if no PerformanceControl ancestor is found, in which case
            // nothing is compared.
            if (slider != null)
            {
                slider.Close();
            }
            if (owner != null)
            {
                ((PerformanceControl)owner).CompareSnapshots(main, compared);
            }
        }
    }
}
