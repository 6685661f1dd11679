/*
 * A progress panel with a logo, a message label, a cancel button and two progress indicators
 * placed on the same spot. A stretched image shows progress of unknown length, and a progress bar
 * shows measured progress. IsDetermined chooses which of the two is visible.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;


namespace Quest.Compare.General.UI
{
	public class ProgressControl : UserControlStyled
	{
		public System.Windows.Forms.PictureBox pictureBox_logo;
		public System.Windows.Forms.PictureBox ProgressNotDeterm;
		public System.Windows.Forms.Label label_message;
		public System.Windows.Forms.Button btn_cancel;
		public DevExpress.XtraEditors.ProgressBarControl ProgressDeterm;

		private System.ComponentModel.IContainer components;
		private bool isDetermined = false;


		public ProgressControl()
		{
			InitializeComponent();
			MyInitialize();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ProgressControl));
			this.pictureBox_logo = new System.Windows.Forms.PictureBox();
			this.ProgressNotDeterm = new System.Windows.Forms.PictureBox();
			this.label_message = new System.Windows.Forms.Label();
			this.btn_cancel = new System.Windows.Forms.Button();
			this.ProgressDeterm = new DevExpress.XtraEditors.ProgressBarControl();
			((System.ComponentModel.ISupportInitialize)(this.ProgressDeterm.Properties)).BeginInit();
			this.SuspendLayout();
			// 
			// pictureBox_logo
			// 
			this.pictureBox_logo.Location = new System.Drawing.Point(11, 18);
			this.pictureBox_logo.Name = "pictureBox_logo";
			this.pictureBox_logo.Size = new System.Drawing.Size(16, 16);
			this.pictureBox_logo.TabIndex = 0;
			this.pictureBox_logo.TabStop = false;
			// 
			// ProgressNotDeterm
			// 
			this.ProgressNotDeterm.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.ProgressNotDeterm.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.ProgressNotDeterm.Image = ((System.Drawing.Image)(resources.GetObject("ProgressNotDeterm.Image")));
			this.ProgressNotDeterm.Location = new System.Drawing.Point(11, 39);
			this.ProgressNotDeterm.Name = "ProgressNotDeterm";
			this.ProgressNotDeterm.Size = new System.Drawing.Size(351, 14);
			this.ProgressNotDeterm.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.ProgressNotDeterm.TabIndex = 1;
			this.ProgressNotDeterm.TabStop = false;
			// 
			// label_message
			// 
			this.label_message.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.label_message.Location = new System.Drawing.Point(30, 20);
			this.label_message.Name = "label_message";
			this.label_message.Size = new System.Drawing.Size(330, 13);
			this.label_message.TabIndex = 2;
			// 
			// btn_cancel
			// 
            this.btn_cancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btn_cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btn_cancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btn_cancel.Location = new System.Drawing.Point(284, 59);
			this.btn_cancel.Name = "btn_cancel";
			this.btn_cancel.Size = new System.Drawing.Size(78, 22);
			this.btn_cancel.TabIndex = 3;
			this.btn_cancel.Text = "Cancel";
			// 
			// ProgressDeterm
			// 
			this.ProgressDeterm.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.ProgressDeterm.Location = new System.Drawing.Point(45, 66);
			this.ProgressDeterm.Name = "ProgressDeterm";
			this.ProgressDeterm.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Simple;
			this.ProgressDeterm.Size = new System.Drawing.Size(221, 10);
			this.ProgressDeterm.TabIndex = 4;
			this.ProgressDeterm.TabStop = false;
			// 
			// ProgressControl
			// 
			this.Controls.Add(this.ProgressDeterm);
			this.Controls.Add(this.btn_cancel);
			this.Controls.Add(this.label_message);
			this.Controls.Add(this.ProgressNotDeterm);
			this.Controls.Add(this.pictureBox_logo);
			this.Name = "ProgressControl";
			this.Size = new System.Drawing.Size(369, 89);
			((System.ComponentModel.ISupportInitialize)(this.ProgressDeterm.Properties)).EndInit();
			this.ResumeLayout(false);

		}


		/// <summary>
		/// Moves the bar onto the image's bounds so that switching modes swaps the two in place.
		/// Because isDetermined starts false, the image shows first.
		/// </summary>
		private void MyInitialize()
		{
			ProgressDeterm.Location = ProgressNotDeterm.Location;
			ProgressDeterm.Size = ProgressNotDeterm.Size;
			ProgressDeterm.Visible = isDetermined;
			ProgressNotDeterm.Visible = !isDetermined;

		}


		#endregion

		/// <summary>
		/// Setting true shows the bar and hides the image, and false does the reverse, so only one
		/// is visible at a time.
		/// </summary>
		public bool IsDetermined
		{
			get
			{
				return isDetermined;
			}
			set
			{
				isDetermined = value;
				ProgressDeterm.Visible = isDetermined;
				ProgressNotDeterm.Visible = !isDetermined;

			}
		}
	}
}
