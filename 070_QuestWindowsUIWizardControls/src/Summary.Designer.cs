using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace Quest.Windows.UI.Wizard.Controls
{
    public class Summary : WizardControl
    {
        public delegate void SummaryEventHandler(SummaryEventArgs e);

        // Variables
        protected System.Windows.Forms.Label lblDescription;
        protected System.Windows.Forms.ListView lstOperationsStatus;
        protected System.Windows.Forms.ImageList imgStatus;
        protected System.Windows.Forms.ColumnHeader columnHeader;
        private System.ComponentModel.IContainer components;

        public string TopText { set { lblDescription.Text = value; } }
        public ListView.ListViewItemCollection SummaryItems{ get { return this.lstOperationsStatus.Items; } }

        public Summary()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Control layout
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(Summary));
            this.lblDescription = new System.Windows.Forms.Label();
            this.lstOperationsStatus = new System.Windows.Forms.ListView();
            this.columnHeader = new System.Windows.Forms.ColumnHeader();
            this.imgStatus = new System.Windows.Forms.ImageList(this.components);
            this.SuspendLayout();
            this.lblDescription.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right)));
            this.lblDescription.Location = new System.Drawing.Point(11, 2);
            this.lblDescription.Name = "lblDescription";
            this.lblDescription.Size = new System.Drawing.Size(417, 13);
            this.lblDescription.TabIndex = 2;
            this.lblDescription.Text = "Process is complete. Press Next to continue";
            this.lstOperationsStatus.Anchor =
      ((AnchorStyles)
              ((((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right)));
            this.lstOperationsStatus.Columns.AddRange(
                new ColumnHeader[] {
                                               this.columnHeader});
            this.lstOperationsStatus.FullRowSelect = true;
            this.lstOperationsStatus.HeaderStyle = ColumnHeaderStyle.None;
            ListViewItem l1i1 = new ListViewItem("aaaaaaaaa afa sdf asdf asdf asd fas dfas df asdf asd f");
            ListViewItem l1i2 = new ListViewItem("asdf asdf asdf asdf asd fasd fasd fasd fasd fasd fasf aaaaaa bbbbb ccccc ddddd");
                l1i1.Checked = true;
            l1i1.StateImageIndex = 1;
            l1i2.Checked = true;
            l1i2.StateImageIndex = 2;
            this.lstOperationsStatus.Items.AddRange(
                new ListViewItem[]
        {l1i1,l1i2});
            this.lstOperationsStatus.Location = new System.Drawing.Point(11, 23);
            this.lstOperationsStatus.MultiSelect = false;
            this.lstOperationsStatus.Name = "lstOperationsStatus";
            this.lstOperationsStatus.Size = new System.Drawing.Size(417, 211);
            this.lstOperationsStatus.StateImageList = this.imgStatus;
            this.lstOperationsStatus.TabIndex = 3;
            this.lstOperationsStatus.View = System.Windows.Forms.View.Details;
            this.lstOperationsStatus.KeyDown += new System.Windows.Forms.KeyEventHandler(this.lstOperationsStatus_KeyDown);
            this.lstOperationsStatus.SizeChanged += new EventHandler(lstOperationsStatus_SizeChanged);
            this.lstOperationsStatus.KeyPress += new KeyPressEventHandler(lstOperationsStatus_KeyPress);
            this.lstOperationsStatus.DoubleClick += new EventHandler(lstOperationsStatus_DoubleClick);
            this.lstOperationsStatus.Leave += new EventHandler(lstOperationsStatus_Leave);
            this.lstOperationsStatus.Enter += new EventHandler(lstOperationsStatus_Enter);
            // 
            // columnHeader
            // 
            this.columnHeader.Width = 412;
            // 
            // imgStatus
            // 
            this.imgStatus.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.imgStatus.ImageSize = new System.Drawing.Size(16, 16);
            this.imgStatus.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgStatus.ImageStream")));
            this.imgStatus.TransparentColor = System.Drawing.Color.Transparent;
            //
            // Summary
            //
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.lstOperationsStatus);
            this.Controls.Add(this.lblDescription);
            this.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
            this.Name = "Summary";
            this.Size = new System.Drawing.Size(439, 234);
            this.ResumeLayout(false);
        }
        #endregion

        protected virtual void lstOperationsStatus_SizeChanged(object sender, EventArgs e)
        {
            lstOperationsStatus.Columns[0].Width = lstOperationsStatus.Width - 5;
        }

        private SummaryEventHandler SummaryEventstore;
        public virtual event SummaryEventHandler ItemDoubleClick {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { SummaryEventstore += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { SummaryEventstore -= value; }
        }

        protected virtual void lstOperationsStatus_DoubleClick(object sender, EventArgs e)
        {
            if (lstOperationsStatus.SelectedIndices.Count < 1) return;
            if (SummaryEventstore == null) return;
            SummaryEventstore(new SummaryEventArgs(lstOperationsStatus.SelectedItems[0]));
        }

        protected virtual void lstOperationsStatus_KeyPress(object sender, KeyPressEventArgs e)
        {
            this.lstOperationsStatus_DoubleClick(new object(), new EventArgs());
        }

        protected virtual void lstOperationsStatus_KeyDown(object sender, KeyEventArgs e)
        {
        }
        protected virtual void lstOperationsStatus_Enter(object sender, EventArgs e)
        {
        }
        protected virtual void lstOperationsStatus_Leave(object sender, EventArgs e)
        {
        }
    }

    public class SummaryEventArgs : System.EventArgs
    {
        public ListViewItem SelectedItem;
        public SummaryEventArgs(ListViewItem item)
        {
            SelectedItem = item;
        }
    }
}
