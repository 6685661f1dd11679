/*
 * Shows a list of recovered documents from a recovery manifest and lets the user recover them one
 * at a time, recover all of them, or dismiss the list. FillControl turns each RecoveryInfo into a
 * GridData row and picks an icon index from the recovery file's extension; CustomDrawCell then
 * draws that icon centred in its cell. A double-click on a row or a press of Recover All raises
 * QueryForRecoverDocument with the RecoveryInfo, so subscribers do the actual restore. Both
 * buttons close the dock panel that holds this control.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using Quest.Toad.Gui;
using Quest.Toad.Util;

namespace Quest.Toad.DocumentRecovery
{
    public class RecoveryControl : ToolWinControl
    {
        private DevExpress.XtraGrid.GridControl gridControl;
        private DevExpress.XtraGrid.Views.BandedGrid.AdvBandedGridView advBandedGridView1;
        private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn FileName;
        private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn DocumentType;
        private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn SaveTime;
        private DevExpress.XtraGrid.Views.BandedGrid.GridBand gridBand1;
        private DevExpress.XtraEditors.LabelControl lblAvaliableFiles;
        private DevExpress.XtraEditors.LabelControl lblToadRecovered;
        private DevExpress.XtraEditors.PanelControl panelControl1;
        private DevExpress.XtraEditors.SimpleButton btnDoNotRecover;
        private DevExpress.XtraEditors.SimpleButton btnRestoreAll;
        private DevExpress.XtraEditors.PanelControl panelControl2;

        public RecoveryControl()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            gridControl = new DevExpress.XtraGrid.GridControl();
            advBandedGridView1 = new DevExpress.XtraGrid.Views.BandedGrid.AdvBandedGridView();
            gridBand1 = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
            DocumentType = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            FileName = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            SaveTime = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            lblAvaliableFiles = new DevExpress.XtraEditors.LabelControl();
            lblToadRecovered = new DevExpress.XtraEditors.LabelControl();
            panelControl1 = new DevExpress.XtraEditors.PanelControl();
            panelControl2 = new DevExpress.XtraEditors.PanelControl();
            btnDoNotRecover = new DevExpress.XtraEditors.SimpleButton();
            btnRestoreAll = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(gridControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(advBandedGridView1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(panelControl1)).BeginInit();
            panelControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(panelControl2)).BeginInit();
            panelControl2.SuspendLayout();
            SuspendLayout();
            // 
            // gridControl
            // 
            gridControl.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            helpTopicProvider.SetHelpFile(gridControl, "");
            helpTopicProvider.SetHelpTopic(gridControl, "");
            gridControl.Location = new Point(3, 54);
            gridControl.MainView = advBandedGridView1;
            gridControl.Name = "gridControl";
            gridControl.Size = new Size(184, 508);
            gridControl.TabIndex = 2;
            gridControl.ViewCollection.AddRange(new BaseView[] { advBandedGridView1 });
            // 
            // advBandedGridView1
            //
            this.advBandedGridView1.Appearance.FocusedRow.BorderColor = System.Drawing.SystemColors.ActiveBorder;
            this.advBandedGridView1.Appearance.FocusedRow.Options.UseBorderColor = true;
            this.advBandedGridView1.Appearance.RowSeparator.BackColor = System.Drawing.SystemColors.ActiveBorder;
            this.advBandedGridView1.Appearance.RowSeparator.Options.UseBackColor = true;
            this.advBandedGridView1.Bands.AddRange(new DevExpress.XtraGrid.Views.BandedGrid.GridBand[] {
            this.gridBand1});
            this.advBandedGridView1.Columns.AddRange(new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn[] {
            FileName,
            SaveTime,
            DocumentType});
            globalImageListManager.SetGlobalImages(advBandedGridView1, null);
            this.advBandedGridView1.GridControl = gridControl;
            this.advBandedGridView1.Name = "advBandedGridView1";
            this.advBandedGridView1.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.advBandedGridView1.OptionsView.ColumnAutoWidth = true;
            this.advBandedGridView1.OptionsView.ShowBands = false;
            this.advBandedGridView1.OptionsView.ShowColumnHeaders = false;
            this.advBandedGridView1.OptionsView.ShowGroupPanel = false;
            this.advBandedGridView1.OptionsView.ShowHorizontalLines = DevExpress.Utils.DefaultBoolean.False;
            this.advBandedGridView1.OptionsView.ShowIndicator = false;
            this.advBandedGridView1.OptionsView.ShowVerticalLines = DevExpress.Utils.DefaultBoolean.False;
            this.advBandedGridView1.RowSeparatorHeight = 1;
            this.advBandedGridView1.SortInfo.AddRange(new DevExpress.XtraGrid.Columns.GridColumnSortInfo[] {
            new DevExpress.XtraGrid.Columns.GridColumnSortInfo(DocumentType, DevExpress.Data.ColumnSortOrder.Descending),
            new DevExpress.XtraGrid.Columns.GridColumnSortInfo(SaveTime, DevExpress.Data.ColumnSortOrder.Ascending)});
            this.advBandedGridView1.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(this.AdvBandedGridView1_CustomDrawCell);
            advBandedGridView1.MouseMove += new MouseEventHandler(advBandedGridView1_MouseMove);
            advBandedGridView1.DoubleClick += new EventHandler(AdvBandedGridView1_DoubleClick);
            // 
            // gridBand1
            // 
            gridBand1.Caption = "gridBand1";
            gridBand1.Columns.Add(DocumentType);
            gridBand1.Columns.Add(FileName);
            gridBand1.Columns.Add(SaveTime);
            gridBand1.MinWidth = 20;
            gridBand1.Name = "gridBand1";
            gridBand1.Width = 1108;
            // 
            // FileName
            // 
            FileName.Caption = "File Name";
            FileName.FieldName = "DocumentFileName";
            FileName.Name = "FileName";
            FileName.OptionsColumn.AllowEdit = false;
            FileName.OptionsColumn.AllowFocus = false;
            FileName.OptionsColumn.ReadOnly = true;
            FileName.Visible = true;
            FileName.Width = 1066;
            // 
            // DocumentType
            // 
            DocumentType.AppearanceCell.Font = new Font("Tahoma", 8.25F, FontStyle.Italic);
            DocumentType.AppearanceCell.Options.UseFont = true;
            DocumentType.Caption = "Document Type";
            DocumentType.FieldName = "DocumentType";
            DocumentType.Name = "DocumentType";
            DocumentType.OptionsColumn.AllowEdit = false;
            DocumentType.OptionsColumn.AllowFocus = false;
            DocumentType.OptionsColumn.ReadOnly = true;
            DocumentType.Visible = true;
            DocumentType.Width = 42;
            // 
            // SaveTime
            // 
            SaveTime.AppearanceCell.Font = new Font("Tahoma", 8.25F, FontStyle.Italic);
            SaveTime.AppearanceCell.Options.UseFont = true;
            SaveTime.Caption = "Last Saved";
            SaveTime.FieldName = "LastSaveTime";
            SaveTime.Name = "SaveTime";
            SaveTime.OptionsColumn.AllowEdit = false;
            SaveTime.OptionsColumn.AllowFocus = false;
            SaveTime.OptionsColumn.ReadOnly = true;
            SaveTime.RowIndex = 1;
            SaveTime.Visible = true;
            SaveTime.Width = 1108;
            // 
            // lblAvaliableFiles
            // 
            lblAvaliableFiles.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            lblAvaliableFiles.Appearance.Font = new Font("Tahoma", 8.25F, FontStyle.Bold);
            helpTopicProvider.SetHelpFile(lblAvaliableFiles, "");
            helpTopicProvider.SetHelpTopic(lblAvaliableFiles, "");
            lblAvaliableFiles.Location = new Point(105, 35);
            lblAvaliableFiles.Name = "lblAvaliableFiles";
            lblAvaliableFiles.Size = new Size(78, 13);
            lblAvaliableFiles.TabIndex = 3;
            lblAvaliableFiles.Text = "Avaliable files";
            // 
            // lblToadRecovered
            // 
            lblToadRecovered.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right));
            lblToadRecovered.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            helpTopicProvider.SetHelpFile(lblToadRecovered, "");
            helpTopicProvider.SetHelpTopic(lblToadRecovered, "");
            lblToadRecovered.Location = new Point(3, 3);
            lblToadRecovered.Name = "lblToadRecovered";
            lblToadRecovered.Size = new Size(184, 26);
            lblToadRecovered.TabIndex = 4;
            lblToadRecovered.Text = "Toad has recovered the following files. Save the ones you wish to keep.";
            // 
            // panelControl1
            // 
            panelControl1.Appearance.BackColor = Color.Transparent;
            panelControl1.Appearance.Options.UseBackColor = true;
            panelControl1.AutoSize = true;
            panelControl1.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            panelControl1.Controls.Add(lblToadRecovered);
            panelControl1.Dock = System.Windows.Forms.DockStyle.Top;
            helpTopicProvider.SetHelpFile(panelControl1, "");
            helpTopicProvider.SetHelpTopic(panelControl1, "");
            panelControl1.Location = new Point(0, 0);
            panelControl1.Name = "panelControl1";
            panelControl1.Size = new Size(190, 32);
            panelControl1.TabIndex = 5;
            // 
            // panelControl2
            // 
            panelControl2.Appearance.BackColor = Color.Transparent;
            panelControl2.Appearance.Options.UseBackColor = true;
            panelControl2.AutoSize = true;
            panelControl2.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            panelControl2.Controls.Add(btnDoNotRecover);
            panelControl2.Controls.Add(btnRestoreAll);
            panelControl2.Controls.Add(gridControl);
            panelControl2.Controls.Add(lblAvaliableFiles);
            panelControl2.Dock = System.Windows.Forms.DockStyle.Fill;
            helpTopicProvider.SetHelpFile(panelControl2, "");
            helpTopicProvider.SetHelpTopic(panelControl2, "");
            panelControl2.Location = new Point(0, 32);
            panelControl2.Name = "panelControl2";
            panelControl2.Size = new Size(190, 565);
            panelControl2.TabIndex = 6;
            // 
            // btnDoNotRecover
            // 
            btnDoNotRecover.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            globalImageListManager.SetGlobalImages(btnDoNotRecover, null);
            helpTopicProvider.SetHelpFile(btnDoNotRecover, "");
            helpTopicProvider.SetHelpTopic(btnDoNotRecover, "");
            btnDoNotRecover.Location = new Point(97, 6);
            btnDoNotRecover.Name = "btnDoNotRecover";
            btnDoNotRecover.Size = new Size(87, 23);
            btnDoNotRecover.TabIndex = 5;
            btnDoNotRecover.Text = "Do not Recover";
            btnDoNotRecover.Click += new EventHandler(BtnDoNotRecover_Click);
            // 
            // btnRestoreAll
            // 
            btnRestoreAll.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            globalImageListManager.SetGlobalImages(btnRestoreAll, null);
            helpTopicProvider.SetHelpFile(btnRestoreAll, "");
            helpTopicProvider.SetHelpTopic(btnRestoreAll, "");
            btnRestoreAll.Location = new Point(4, 6);
            btnRestoreAll.Name = "btnRestoreAll";
            btnRestoreAll.Size = new Size(87, 23);
            btnRestoreAll.TabIndex = 4;
            btnRestoreAll.Text = "Recover All";
            btnRestoreAll.Click += new EventHandler(BtnRestoreAll_Click);
            // 
            // RecoveryControl
            //
            Controls.Add(panelControl2);
            Controls.Add(panelControl1);
            helpTopicProvider.SetHelpFile(this, "");
            helpTopicProvider.SetHelpTopic(this, "");
            MinimumSize = new Size(190, 0);
            Name = "RecoveryControl";
            Size = new Size(190, 597);
            ((System.ComponentModel.ISupportInitialize)(gridControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(advBandedGridView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(panelControl1)).EndInit();
            panelControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(panelControl2)).EndInit();
            panelControl2.ResumeLayout(false);
            panelControl2.PerformLayout();
            ResumeLayout(false);
            PerformLayout();

        }

        /// <summary>
        /// Builds a new list on each call and makes it the grid's data source, so any earlier rows
        /// are replaced.
        /// </summary>
        public void FillControl(RecoveryManifest manifest)
        {
            string titleUntitled = Global.GetString(typeof(RecoveryControl), "Untitled");
            List<GridData> data = new List<GridData>();
            GridData gridData;
            string docExtension;

            foreach (RecoveryInfo o in manifest.RecoveryInfo)
            {
                gridData = new GridData();
                gridData.RecoveryInfo = o;
                // A null or empty file name is shown as the localized "Untitled" text.
                gridData.DocumentFileName = string.IsNullOrEmpty(o.DocumentFileName) ? titleUntitled : o.DocumentFileName;
                gridData.LastSaveTime = Global.GetString(typeof(RecoveryControl), "Last time saved: ") + o.LastSaveTime;
                docExtension = System.IO.Path.GetExtension(o.RecoveryFileName);
                // The type comes from the recovery file's extension, not the document name, and
                // the comparison ignores case.
                if (string.Compare(docExtension, DocumentRecoveryManager.EditorDocExt, true) == 0)
                {
                    // DocumentType holds an index into Global.ImageList, which CustomDrawCell
                    // reads back to draw the icon.
                    gridData.DocumentType = (int)ImageFormats.SQLEditorDocument;
                }
                else if (string.Compare(docExtension, DocumentRecoveryManager.QueryBuilderDocExt, true) == 0)
                {
                    gridData.DocumentType = (int)ImageFormats.QueryBuilder;
                }
                else if (string.Compare(docExtension, DocumentRecoveryManager.ErDiagramDocExt, true) == 0)
                {
                    gridData.DocumentType = (int)ImageFormats.ERDiagramDocument;
                }
                data.Add(gridData);
            }
            gridControl.DataSource = data;
        }

        void AdvBandedGridView1_DoubleClick(object sender, EventArgs e)
        {

            // MouseMove keeps the focused row under the pointer, so this is the row the user
            // double-clicked.
            GridData gridData = advBandedGridView1.GetFocusedRow() as GridData;
            if (QueryForRecoverDocument != null && gridData != null)
            {
                QueryForRecoverDocument(gridData.RecoveryInfo);
                // Removes the row from the list FillControl assigned, and RefreshData makes the
                // grid show that removal.
                List<GridData> data = advBandedGridView1.DataSource as List<GridData>;
                data.Remove(gridData);
                advBandedGridView1.RefreshData();
            }
        }

        /// <summary>
        /// Takes a RecoveryInfo. With no subscriber, a double-click does nothing and Recover All
        /// only closes the panel.
        /// </summary>
        public event Action<object> QueryForRecoverDocument;

        private void AdvBandedGridView1_CustomDrawCell(object sender, DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventArgs e)
        {
            if (e.Column == DocumentType)
            {
                int index = (int)e.CellValue;
                System.Drawing.Image img = Global.ImageList.Images[index];

                // Centres the image in the cell: with Bounds.X 10, width 42 and an image 16 wide,
                // x = 10 + (21 − 8) = 23.
                int x = e.Bounds.X + (e.Bounds.Width / 2 - img.Width / 2);
                int y = e.Bounds.Y + (e.Bounds.Height / 2 - img.Height / 2);

                e.Graphics.DrawImageUnscaled(img, x, y);
                // Setting Handled stops the grid from also drawing the raw index number.
                e.Handled = true;
            }
        }

        private void BtnRestoreAll_Click(object sender, EventArgs e)
        {
            List<GridData> data = advBandedGridView1.DataSource as List<GridData>;
            // Rows stay in the list here because the panel is closed right after the loop.
            foreach (GridData gridData in data)
            {
                if (QueryForRecoverDocument != null)
                {
                    QueryForRecoverDocument(gridData.RecoveryInfo);
                }
            }

            CloseControl();
        }

        private void BtnDoNotRecover_Click(object sender, EventArgs e)
        {
            CloseControl();
        }

        /// <summary>
        /// Requires the control's grandparent to be a DockPanel; otherwise the cast throws.
        /// </summary>
        private void CloseControl()
        {
            ((DevExpress.XtraBars.Docking.DockPanel)this.Parent.Parent).Close();
        }

        private void advBandedGridView1_MouseMove(object sender, MouseEventArgs e)
        {
            // Focus moves only when the pointer is over a row that is not already focused.
            DevExpress.XtraGrid.Views.BandedGrid.ViewInfo.BandedGridHitInfo hitInfo = advBandedGridView1.CalcHitInfo(e.Location);
            if (hitInfo.InRow)
            {
                if (advBandedGridView1.FocusedRowHandle != hitInfo.RowHandle)
                {
                    advBandedGridView1.FocusedRowHandle = hitInfo.RowHandle;
                }
            }
        }
    }
}
