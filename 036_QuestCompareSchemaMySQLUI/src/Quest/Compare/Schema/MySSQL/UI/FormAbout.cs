/*
 * Fixed-size about dialog for the schema compare tool, built in InitializeComponent, with product
 * text, a build number, support links and an OK button over a centered background image. The
 * constructor stores the given instance before building the controls, MyInitializeComponents then
 * replaces the build label's placeholder with Parameters.Version, and Execute creates the dialog
 * and shows it modally.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using Quest.Compare.Schema.MySQL.UI;

namespace Quest.Compare.Schema.MySSQL.UI
{
    public class FormAbout : Quest.Compare.Schema.MySQL.UI.FormBaseSC
    {
        private System.Windows.Forms.Label labelURL;
        private DevExpress.XtraEditors.HyperLinkEdit hyperLinkEditMail;
        private DevExpress.XtraEditors.HyperLinkEdit hyperLinkEditURL;
        private System.Windows.Forms.Label labelMail;
        private System.Windows.Forms.PictureBox pictureBoxBackgroud;
        private System.Windows.Forms.Label labelEULA;
        private System.Windows.Forms.Panel panelMain;
        private System.Windows.Forms.Button btnOK1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label labelBuild;
        private System.Windows.Forms.Label labelBuildNumber;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label labelReserver;
        private DevExpress.XtraEditors.HyperLinkEdit hyperLinkEdit1;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FormAbout));
            this.panelMain = new System.Windows.Forms.Panel();
            this.hyperLinkEdit1 = new DevExpress.XtraEditors.HyperLinkEdit();
            this.labelReserver = new System.Windows.Forms.Label();
            this.labelBuildNumber = new System.Windows.Forms.Label();
            this.labelBuild = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.btnOK1 = new System.Windows.Forms.Button();
            this.labelEULA = new System.Windows.Forms.Label();
            this.labelURL = new System.Windows.Forms.Label();
            this.hyperLinkEditMail = new DevExpress.XtraEditors.HyperLinkEdit();
            this.hyperLinkEditURL = new DevExpress.XtraEditors.HyperLinkEdit();
            this.labelMail = new System.Windows.Forms.Label();
            this.pictureBoxBackgroud = new System.Windows.Forms.PictureBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.panelMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.hyperLinkEdit1.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.hyperLinkEditMail.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.hyperLinkEditURL.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // panelMain
            // 
            this.panelMain.BackColor = System.Drawing.SystemColors.Control;
            this.panelMain.Controls.Add(this.hyperLinkEdit1);
            this.panelMain.Controls.Add(this.labelReserver);
            this.panelMain.Controls.Add(this.labelBuildNumber);
            this.panelMain.Controls.Add(this.labelBuild);
            this.panelMain.Controls.Add(this.label1);
            this.panelMain.Controls.Add(this.btnOK1);
            this.panelMain.Controls.Add(this.labelEULA);
            this.panelMain.Controls.Add(this.labelURL);
            this.panelMain.Controls.Add(this.hyperLinkEditMail);
            this.panelMain.Controls.Add(this.hyperLinkEditURL);
            this.panelMain.Controls.Add(this.labelMail);
            this.panelMain.Controls.Add(this.pictureBoxBackgroud);
            this.panelMain.Controls.Add(this.label2);
            this.panelMain.Controls.Add(this.label3);
            this.panelMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelMain.Location = new System.Drawing.Point(0, 0);
            this.panelMain.Name = "panelMain";
            this.panelMain.Size = new System.Drawing.Size(376, 440);
            this.panelMain.TabIndex = 18;
            // 
            // hyperLinkEdit1
            // 
            this.hyperLinkEdit1.EditValue = "http://www.vendor.example/beta.html ";
            this.hyperLinkEdit1.Location = new System.Drawing.Point(144, 341);
            this.hyperLinkEdit1.Name = "hyperLinkEdit1";
            this.hyperLinkEdit1.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.hyperLinkEdit1.Size = new System.Drawing.Size(216, 18);
            this.hyperLinkEdit1.TabIndex = 46;
            // 
            // labelReserver
            // 
            this.labelReserver.BackColor = System.Drawing.SystemColors.Window;
            this.labelReserver.Location = new System.Drawing.Point(32, 193);
            this.labelReserver.Name = "labelReserver";
            this.labelReserver.Size = new System.Drawing.Size(264, 16);
            this.labelReserver.TabIndex = 45;
            this.labelReserver.Text = "© Sample Vendor Ltd. 2005. All rights reserved.";
            // 
            // labelBuildNumber
            // 
            this.labelBuildNumber.AutoSize = true;
            this.labelBuildNumber.BackColor = System.Drawing.Color.White;
            this.labelBuildNumber.Location = new System.Drawing.Point(64, 417);
            this.labelBuildNumber.Name = "labelBuildNumber";
            this.labelBuildNumber.Size = new System.Drawing.Size(10, 16);
            this.labelBuildNumber.TabIndex = 44;
            this.labelBuildNumber.Text = "0";
            // 
            // labelBuild
            // 
            this.labelBuild.AutoSize = true;
            this.labelBuild.BackColor = System.Drawing.Color.White;
            this.labelBuild.Location = new System.Drawing.Point(32, 417);
            this.labelBuild.Name = "labelBuild";
            this.labelBuild.Size = new System.Drawing.Size(33, 16);
            this.labelBuild.TabIndex = 43;
            this.labelBuild.Text = "Build:";
            // 
            // label1
            // 
            this.label1.BackColor = System.Drawing.Color.White;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.label1.Image = ((System.Drawing.Image)(resources.GetObject("label1.Image")));
            this.label1.Location = new System.Drawing.Point(218, 8);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(136, 24);
            this.label1.TabIndex = 41;
            this.label1.Text = "Trial Version";
            // 
            // btnOK1
            // 
            this.btnOK1.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnOK1.Location = new System.Drawing.Point(288, 368);
            this.btnOK1.Name = "btnOK1";
            this.btnOK1.Size = new System.Drawing.Size(78, 22);
            this.btnOK1.TabIndex = 0;
            this.btnOK1.Text = "OK";
            this.btnOK1.Click += new System.EventHandler(this.btnOK1_Click);
            // 
            // labelEULA
            // 
            this.labelEULA.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
						| System.Windows.Forms.AnchorStyles.Right)));
            this.labelEULA.BackColor = System.Drawing.Color.White;
            this.labelEULA.ForeColor = System.Drawing.SystemColors.ControlText;
            this.labelEULA.Location = new System.Drawing.Point(32, 216);
            this.labelEULA.Name = "labelEULA";
            this.labelEULA.Size = new System.Drawing.Size(320, 80);
            this.labelEULA.TabIndex = 39;
            this.labelEULA.Text = "This product may be used only under the terms and conditions as outlined in the End User License Agreement which you are deemed to have read and be bound by.\nFor more product information and support issues please contact us:";
            // 
            // labelURL
            // 
            this.labelURL.AutoSize = true;
            this.labelURL.BackColor = System.Drawing.Color.White;
            this.labelURL.Location = new System.Drawing.Point(32, 324);
            this.labelURL.Name = "labelURL";
            this.labelURL.Size = new System.Drawing.Size(113, 16);
            this.labelURL.TabIndex = 38;
            this.labelURL.Text = "or visit our website at:";
            // 
            // hyperLinkEditMail
            // 
            this.hyperLinkEditMail.EditValue = "support@vendor.example";
            this.hyperLinkEditMail.Location = new System.Drawing.Point(144, 303);
            this.hyperLinkEditMail.Name = "hyperLinkEditMail";
            this.hyperLinkEditMail.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.hyperLinkEditMail.Properties.ReadOnly = true;
            this.hyperLinkEditMail.Size = new System.Drawing.Size(176, 18);
            this.hyperLinkEditMail.TabIndex = 1;
            this.hyperLinkEditMail.OpenLink += new DevExpress.XtraEditors.Controls.OpenLinkEventHandler(hyperLinkEditMail_OpenLink);
            // 
            // hyperLinkEditURL
            // 
            this.hyperLinkEditURL.EditValue = "http://www.vendor.example";
            this.hyperLinkEditURL.Location = new System.Drawing.Point(144, 322);
            this.hyperLinkEditURL.Name = "hyperLinkEditURL";
            this.hyperLinkEditURL.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.hyperLinkEditURL.Size = new System.Drawing.Size(120, 18);
            this.hyperLinkEditURL.TabIndex = 2;
            // 
            // labelMail
            // 
            this.labelMail.AutoSize = true;
            this.labelMail.BackColor = System.Drawing.Color.White;
            this.labelMail.Location = new System.Drawing.Point(32, 304);
            this.labelMail.Name = "labelMail";
            this.labelMail.Size = new System.Drawing.Size(65, 16);
            this.labelMail.TabIndex = 38;
            this.labelMail.Text = "via email at:";
            // 
            // pictureBoxBackgroud
            // 
            this.pictureBoxBackgroud.BackColor = System.Drawing.SystemColors.InactiveCaptionText;
            this.pictureBoxBackgroud.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pictureBoxBackgroud.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxBackgroud.Image")));
            this.pictureBoxBackgroud.Location = new System.Drawing.Point(0, 0);
            this.pictureBoxBackgroud.Name = "pictureBoxBackgroud";
            this.pictureBoxBackgroud.Size = new System.Drawing.Size(376, 440);
            this.pictureBoxBackgroud.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pictureBoxBackgroud.TabIndex = 33;
            this.pictureBoxBackgroud.TabStop = false;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.BackColor = System.Drawing.Color.White;
            this.label2.Location = new System.Drawing.Point(40, 344);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(33, 16);
            this.label2.TabIndex = 43;
            this.label2.Text = "Build:";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.BackColor = System.Drawing.Color.White;
            this.label3.Location = new System.Drawing.Point(72, 344);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(10, 16);
            this.label3.TabIndex = 44;
            this.label3.Text = "0";
            // 
            // FormAbout
            // 
            this.AcceptButton = this.btnOK1;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(376, 440);
            this.Controls.Add(this.panelMain);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormAbout";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "About MySQL Schema Compare";
            this.panelMain.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.hyperLinkEdit1.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.hyperLinkEditMail.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.hyperLinkEditURL.Properties)).EndInit();
            this.ResumeLayout(false);
        }

        public FormAbout(CNSMInstance cnsminstance)
        {
            SetInstance(cnsminstance);
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            MyInitializeComponents();
        }

        public static bool Execute(CNSMInstance cnsminstance)
        {
            FormAbout dlg = new FormAbout(cnsminstance);
            try
            {
                // Execute returns true when the dialog closes with DialogResult.OK, and also when
                // showing it throws, since the catch swallows the exception.
                return dlg.ShowDialog() == DialogResult.OK;
            }
            catch
            {
                return true;
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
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

        #region Windows Form Designer generated code

        protected override void OnLoad(System.EventArgs e)
        {
            base.OnLoad(e);
        }

        private void MyInitializeComponents()
        {
            // Overwrites the designer's placeholder text "0" with the version string.
            labelBuildNumber.Text = Parameters.Version;
        }
        private void hyperLinkEditMail_OpenLink(object sender, OpenLinkEventArgs e)
        {
            // Adds the mailto: prefix when the link text lacks it, compared case-insensitively, so
            // the support address opens as a mail link; a value already starting with "MAILTO:" is
            // left as is.
            if (!e.EditValue.ToString().ToLower().StartsWith("mailto:"))
                e.EditValue = "mailto:" + e.EditValue.ToString();
        }

        private void btnOK1_Click(object sender, System.EventArgs e)
        {
            // Closes the form, which ends the modal ShowDialog call made in Execute.
            this.Close();
        }
        #endregion
    }
}
