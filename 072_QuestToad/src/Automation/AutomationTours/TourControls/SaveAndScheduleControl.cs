/*
 * Shows a paragraph label and a picture, both laid out from the resource file by
 * InitializeComponent. After that, the constructor only chooses which of two images the picture
 * box shows.
 */
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;

using Quest.Toad.Map;
using Quest.Toad.Properties;

namespace Quest.Toad.Automation.AutomationTours.TourControls
{
    public class SaveAndScheduleControl : BaseTourControl
    {
        #region Controls
        private IContainer components;
        private LabelControl lblParagraph;
        private PictureBox pictureSaveAndSchedule;
        private ErrorProvider errorProvider;
        #endregion

        #region Constructor
        public SaveAndScheduleControl()
        {
            InitializeComponent();

            // A true result from MapValidation.IsAnalystsApp() picks the Analyst image; any other
            // result picks the Studio image.
            if (MapValidation.IsAnalystsApp())
            {
                pictureSaveAndSchedule.Image = Resources.SaveAndSchedule_Analyst;
            }
            else
            {
                pictureSaveAndSchedule.Image = Resources.SaveAndSchedule_Studio;
            }
        }
        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SaveAndScheduleControl));
            this.lblParagraph = new DevExpress.XtraEditors.LabelControl();
            this.pictureSaveAndSchedule = new System.Windows.Forms.PictureBox();
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.pictureSaveAndSchedule)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // lblParagraph
            // 
            this.lblParagraph.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Top;
            this.lblParagraph.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.NoWrap;
            resources.ApplyResources(this.lblParagraph, "lblParagraph");
            this.helpTopicProvider.SetHelpFile(this.lblParagraph, "");
            this.helpTopicProvider.SetHelpTopic(this.lblParagraph, "");
            this.lblParagraph.Name = "lblParagraph";
            // 
            // pictureSaveAndSchedule
            // 
            this.helpTopicProvider.SetHelpFile(this.pictureSaveAndSchedule, "");
            this.helpTopicProvider.SetHelpTopic(this.pictureSaveAndSchedule, "");
            resources.ApplyResources(this.pictureSaveAndSchedule, "pictureSaveAndSchedule");
            this.pictureSaveAndSchedule.Name = "pictureSaveAndSchedule";
            this.pictureSaveAndSchedule.TabStop = false;
            // 
            // errorProvider
            // 
            this.errorProvider.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
            this.errorProvider.ContainerControl = this;
            // 
            // SaveAndScheduleControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pictureSaveAndSchedule);
            this.Controls.Add(this.lblParagraph);
            this.helpTopicProvider.SetHelpFile(this, "");
            this.helpTopicProvider.SetHelpTopic(this, "");
            this.Name = "SaveAndScheduleControl";
            ((System.ComponentModel.ISupportInitialize)(this.pictureSaveAndSchedule)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
