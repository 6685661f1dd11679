using System.Windows.Forms;
using System.Runtime.CompilerServices;

namespace Quest.Windows.UI.Wizard.Controls
{
    public delegate void FinishEventHandler(object sender, System.EventArgs e);
    public class Welcome : WizardControl
    {
        // Variables
        protected System.Windows.Forms.Label lblCaption;
        protected System.Windows.Forms.Label lblDescription;
        protected System.Windows.Forms.PictureBox leftPanel;
        protected System.Windows.Forms.Panel rightPanel;
        protected System.Windows.Forms.Label lblDescriptionBottom;
        private CheckBox checkBox;
        private System.ComponentModel.Container components = null;

        public Welcome()
        {

            // This call is required by the Windows.Forms Designer.
            InitializeComponent();

        }

        public string Title { set { lblCaption.Text = value; } }
        public string Description { set { lblDescription.Text = value; } }
        public string DescriptionBottom { set { lblDescriptionBottom.Text = value; } }
        public System.Drawing.Image LeftBackground { get { return leftPanel.Image; } set { leftPanel.Image = value; } }
        public bool IsShowCheckBox { get { return checkBox.Visible; } set { checkBox.Visible = value; lblDescriptionBottom.Visible = !value; } }
        public string CheckBoxText { get { return checkBox.Text; } set { checkBox.Text = value; } }
        public bool IsChecked { get { return checkBox.Checked; } set { checkBox.Checked = value; } }

        protected override bool IsOwnerDraw()
        {
            return true;
        }


        protected override bool HasCaptionBanner()
        {
            return false;
        }

        #region Component Designer generated code
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        public override void OnFirstSelect()
        {
            if (leftPanel.Image != null)
            {
                double fraction = (double) leftPanel.Image.Width/leftPanel.Image.Height;
                int width = (int)System.Math.Round(this.leftPanel.Height * fraction);
                if (this.leftPanel.Width != width){
                    this.leftPanel.Width = width;
                }
            }
            base.OnFirstSelect();
        }

        private void InitializeComponent()
        {
            this.lblCaption = new System.Windows.Forms.Label();
            this.lblDescription = new System.Windows.Forms.Label();
            this.leftPanel = new System.Windows.Forms.PictureBox();
            this.rightPanel = new System.Windows.Forms.Panel();
            this.checkBox = new System.Windows.Forms.CheckBox();
            this.lblDescriptionBottom = new System.Windows.Forms.Label();
            this.rightPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblCaption
            // 
            this.lblCaption.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right)));
            this.lblCaption.BackColor = System.Drawing.SystemColors.Window;
            this.lblCaption.Font = new System.Drawing.Font("Arial", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.lblCaption.Location = new System.Drawing.Point(11, 11);
            this.lblCaption.Name = "lblCaption";
            this.lblCaption.Size = new System.Drawing.Size(330, 66);
            this.lblCaption.TabIndex = 1;
            // 
            // lblDescription
            // 
            this.lblDescription.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) 
                        | AnchorStyles.Right)));
            this.lblDescription.BackColor = System.Drawing.SystemColors.Window;
            this.lblDescription.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
            this.lblDescription.Location = new System.Drawing.Point(11, 88);
            this.lblDescription.Name = "lblDescription";
            this.lblDescription.Size = new System.Drawing.Size(330, 181);
            this.lblDescription.TabIndex = 2;
            // 
            // leftPanel
            // 
            this.leftPanel.BackColor = System.Drawing.SystemColors.Window;
            this.leftPanel.Dock = ((DockStyle)(DockStyle.Left));
            this.leftPanel.Location = new System.Drawing.Point(0, 0);
            this.leftPanel.Name = "leftPanel";
            this.leftPanel.Size = new System.Drawing.Size(163, 312);
            this.leftPanel.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.leftPanel.TabIndex = 3;
            this.leftPanel.TabStop = false;
            // 
            // rightPanel
            // 
            this.rightPanel.Controls.Add(this.checkBox);
            this.rightPanel.Controls.Add(this.lblDescriptionBottom);
            this.rightPanel.Controls.Add(this.lblDescription);
            this.rightPanel.Controls.Add(this.lblCaption);
            this.rightPanel.Dock = ((DockStyle)(DockStyle.Fill));
            this.rightPanel.Location = new System.Drawing.Point(163, 0);
            this.rightPanel.Name = "rightPanel";
            this.rightPanel.Size = new System.Drawing.Size(352, 312);
            this.rightPanel.TabIndex = 4;
            // 
            // checkBox
            // 
            this.checkBox.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right)));
            this.checkBox.Location = new System.Drawing.Point(11, 285);
            this.checkBox.Name = "checkBox";
            this.checkBox.Size = new System.Drawing.Size(330, 16);
            this.checkBox.TabIndex = 4;
            this.checkBox.Text = "Do not show this step next time.";
            this.checkBox.Visible = false;
            this.checkBox.CheckedChanged += new System.EventHandler(this.checkBox_CheckedChanged);
            // 
            // lblDescriptionBottom
            // 
            this.lblDescriptionBottom.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right)));
            this.lblDescriptionBottom.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
            this.lblDescriptionBottom.Location = new System.Drawing.Point(11, 285);
            this.lblDescriptionBottom.Name = "lblDescriptionBottom";
            this.lblDescriptionBottom.Size = new System.Drawing.Size(330, 16);
            this.lblDescriptionBottom.TabIndex = 3;
            this.lblDescriptionBottom.Text = "Click Next to proceed.";
            // 
            // Welcome
            // 
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.rightPanel);
            this.Controls.Add(this.leftPanel);
            this.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
            this.Name = "Welcome";
            this.Size = new System.Drawing.Size(515, 312);
            this.rightPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        private void checkBox_CheckedChanged(object sender, System.EventArgs e)
        {
            OnChanged(new Quest.Windows.UI.WizardControlEventArgs(this));
        }
    }
}
