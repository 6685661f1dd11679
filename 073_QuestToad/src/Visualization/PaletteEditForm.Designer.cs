using Quest.Toad.Gui;

namespace Quest.Toad.Visualization
{
    public class PaletteEditForm : BaseDialogForm
    {
        private System.ComponentModel.IContainer components;
        private PaletteEditControl paletteEditControl1;

        public PaletteEditForm()
        {
            InitializeComponent();
        }

        public PaletteEditControl PaletteEdit
        {
            get
            {
                return this.paletteEditControl1;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.paletteEditControl1 = new Quest.Toad.Visualization.PaletteEditControl();
            this.SuspendLayout();
            this.globalImageListManager.SetGlobalImages(this.toolTip, null);
            // 
            // paletteEditControl1
            // 
            this.paletteEditControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.helpTopicProvider.SetHelpFile(this.paletteEditControl1, "");
            this.helpTopicProvider.SetHelpTopic(this.paletteEditControl1, "");
            this.paletteEditControl1.Location = new System.Drawing.Point(0, 0);
            this.paletteEditControl1.Name = "paletteEditControl1";
            this.paletteEditControl1.Size = new System.Drawing.Size(294, 273);
            this.paletteEditControl1.TabIndex = 0;
            // 
            // PaletteEditForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(294, 273);
            this.Controls.Add(this.paletteEditControl1);
            this.helpTopicProvider.SetHelpFile(this, "");
            this.helpTopicProvider.SetHelpTopic(this, "");
            this.Name = "PaletteEditForm";
            this.Text = "Choose Graph Palette";
            this.ResumeLayout(false);

        }
        #endregion
    }
}
