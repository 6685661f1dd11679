using System;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;
using System.ComponentModel;
using DevExpress.XtraEditors;

namespace Quest.Compare.General.UI.Progress
{
	partial class ProgressExControl
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">
		/// True if managed resources should be disposed; otherwise, false.
		///</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ProgressExControl));
			this.panelMain = new System.Windows.Forms.Panel();
			this.pictureBox_logo = new System.Windows.Forms.PictureBox();
			this.btn_View = new DevExpress.XtraEditors.SimpleButton();
			this.labelHeader = new System.Windows.Forms.Label();
			this.ProgressDeterm = new DevExpress.XtraEditors.ProgressBarControl();
			this.btn_cancel = new DevExpress.XtraEditors.SimpleButton();
			this.label_message = new System.Windows.Forms.Label();
			this.ProgressNotDeterm = new System.Windows.Forms.PictureBox();
			this.panelErr = new System.Windows.Forms.Panel();
			this.memoEditErr = new DevExpress.XtraEditors.MemoEdit();
			this.ilLogos = new System.Windows.Forms.ImageList(this.components);
			this.panelMain.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.ProgressDeterm.Properties)).BeginInit();
			this.panelErr.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.memoEditErr.Properties)).BeginInit();
			this.SuspendLayout();
			// 
			// panelMain
			// 
			this.panelMain.Controls.Add(this.pictureBox_logo);
			this.panelMain.Controls.Add(this.btn_View);
			this.panelMain.Controls.Add(this.labelHeader);
			this.panelMain.Controls.Add(this.ProgressDeterm);
			this.panelMain.Controls.Add(this.btn_cancel);
			this.panelMain.Controls.Add(this.label_message);
			this.panelMain.Controls.Add(this.ProgressNotDeterm);
			this.panelMain.Dock = System.Windows.Forms.DockStyle.Top;
			this.panelMain.Location = new System.Drawing.Point(0, 0);
			this.panelMain.Name = "panelMain";
			this.panelMain.Size = new System.Drawing.Size(392, 90);
			this.panelMain.TabIndex = 10;
			// 
			// pictureBox_logo
			// 
			this.pictureBox_logo.BackColor = System.Drawing.Color.Transparent;
			this.pictureBox_logo.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pictureBox_logo.BackgroundImage")));
			this.pictureBox_logo.Location = new System.Drawing.Point(12, 20);
			this.pictureBox_logo.Name = "pictureBox_logo";
			this.pictureBox_logo.Size = new System.Drawing.Size(16, 16);
			this.pictureBox_logo.TabIndex = 7;
			this.pictureBox_logo.TabStop = false;
			// 
			// btn_View
			// 
			this.btn_View.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btn_View.Location = new System.Drawing.Point(216, 64);
			this.btn_View.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Office2003;
			this.btn_View.LookAndFeel.UseDefaultLookAndFeel = false;
			this.btn_View.Name = "btn_View";
			this.btn_View.Size = new System.Drawing.Size(78, 22);
			this.btn_View.TabIndex = 13;
			this.btn_View.Text = "&View details";
			this.btn_View.Click += new System.EventHandler(this.btn_View_Click);
			// 
			// labelHeader
			// 
			this.labelHeader.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.labelHeader.BackColor = System.Drawing.Color.Transparent;
			this.labelHeader.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.labelHeader.Location = new System.Drawing.Point(28, 8);
			this.labelHeader.Name = "labelHeader";
			this.labelHeader.Size = new System.Drawing.Size(360, 13);
			this.labelHeader.TabIndex = 12;
			this.labelHeader.Text = "Initializing";
			// 
			// ProgressDeterm
			// 
			this.ProgressDeterm.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.ProgressDeterm.Location = new System.Drawing.Point(8, 64);
			this.ProgressDeterm.Name = "ProgressDeterm";
			this.ProgressDeterm.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Simple;
			this.ProgressDeterm.Size = new System.Drawing.Size(72, 16);
			this.ProgressDeterm.TabIndex = 11;
			this.ProgressDeterm.TabStop = false;
			// 
			// btn_cancel
			// 
			this.btn_cancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btn_cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btn_cancel.Location = new System.Drawing.Point(304, 64);
			this.btn_cancel.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Office2003;
			this.btn_cancel.LookAndFeel.UseDefaultLookAndFeel = false;
			this.btn_cancel.Name = "btn_cancel";
			this.btn_cancel.Size = new System.Drawing.Size(78, 22);
			this.btn_cancel.TabIndex = 10;
			this.btn_cancel.Click += new System.EventHandler(this.btn_cancel_Click);
			// 
			// label_message
			// 
			this.label_message.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.label_message.BackColor = System.Drawing.Color.Transparent;
			this.label_message.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.label_message.Location = new System.Drawing.Point(28, 24);
			this.label_message.Name = "label_message";
			this.label_message.Size = new System.Drawing.Size(360, 13);
			this.label_message.TabIndex = 9;
			// 
			// ProgressNotDeterm
			// 
			this.ProgressNotDeterm.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.ProgressNotDeterm.Image = ((System.Drawing.Image)(resources.GetObject("ProgressNotDeterm.Image")));
			this.ProgressNotDeterm.Location = new System.Drawing.Point(8, 44);
			this.ProgressNotDeterm.Name = "ProgressNotDeterm";
			this.ProgressNotDeterm.Size = new System.Drawing.Size(375, 14);
			this.ProgressNotDeterm.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.ProgressNotDeterm.TabIndex = 8;
			this.ProgressNotDeterm.TabStop = false;
			// 
			// panelErr
			// 
			this.panelErr.Controls.Add(this.memoEditErr);
			this.panelErr.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelErr.Location = new System.Drawing.Point(0, 90);
			this.panelErr.Name = "panelErr";
			this.panelErr.Size = new System.Drawing.Size(392, 128);
			this.panelErr.TabIndex = 11;
			// 
			// memoEditErr
			// 
			this.memoEditErr.Dock = System.Windows.Forms.DockStyle.Fill;
			this.memoEditErr.EditValue = "";
			this.memoEditErr.Location = new System.Drawing.Point(0, 0);
			this.memoEditErr.Name = "memoEditErr";
			this.memoEditErr.Properties.ReadOnly = true;
			this.memoEditErr.Size = new System.Drawing.Size(392, 128);
			this.memoEditErr.TabIndex = 0;
			// 
			// ilLogos
			// 
			this.ilLogos.ColorDepth = System.Windows.Forms.ColorDepth.Depth16Bit;
			this.ilLogos.ImageSize = new System.Drawing.Size(16, 16);
			this.ilLogos.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilLogos.ImageStream")));
			this.ilLogos.TransparentColor = System.Drawing.Color.Teal;
			// 
			// ProgressExControl
			// 
			this.Controls.Add(this.panelErr);
			this.Controls.Add(this.panelMain);
			this.Name = "ProgressExControl";
			this.Size = new System.Drawing.Size(392, 218);
			this.panelMain.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.ProgressDeterm.Properties)).EndInit();
			this.panelErr.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.memoEditErr.Properties)).EndInit();
			this.ResumeLayout(false);
		}

		#endregion


		private Panel panelMain;
		public Label labelHeader;
		public ProgressBarControl ProgressDeterm;
		public SimpleButton btn_cancel;
		public Label label_message;
		public PictureBox ProgressNotDeterm;
		public PictureBox pictureBox_logo;
		private Panel panelErr;
		/// <summary>
		/// Here we show all errors
		/// </summary>
		public MemoEdit memoEditErr;
		private bool isDetermined;
		private SimpleButton btn_View;
		private ImageList ilLogos;
		private bool isMessageWindowOpened;
		private Quest.Compare.General.SysInterfaces.Progress.IProgressHelper m_ImageHelper;
	}
}
