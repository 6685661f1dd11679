/*
 * User control showing a banner: an image at the left edge, a header label and a body label beside
 * it, and a thin 3D line along the bottom. Its properties read and write the child controls
 * directly, so the control keeps no state of its own. Setting the body text also decides whether
 * the body label is shown.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Quest.Compare.General.UI
{
	/// <summary>
	/// Summary description for HeaderBanner
	/// </summary>
	public class HeaderBanner : UserControlBaseSC
	{
		#region Declarations

		private System.Windows.Forms.Panel panelMainBanner;
		private System.Windows.Forms.Label labelBody;
		private System.Windows.Forms.Label labelMain;
		protected internal System.Windows.Forms.PictureBox pictureBoxBanner;
		private System.Windows.Forms.Label lblBottomSpan;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		#endregion

		#region Constructors

		public HeaderBanner()
		{
			InitializeComponent();
		}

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

		#endregion

		#region Component Designer generated code

		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(HeaderBanner));
			this.panelMainBanner = new System.Windows.Forms.Panel();
			this.labelBody = new System.Windows.Forms.Label();
			this.lblBottomSpan = new System.Windows.Forms.Label();
			this.labelMain = new System.Windows.Forms.Label();
			this.pictureBoxBanner = new System.Windows.Forms.PictureBox();
			this.panelMainBanner.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelMainBanner
			// 
			this.panelMainBanner.BackColor = System.Drawing.SystemColors.Control;
			this.panelMainBanner.Controls.Add(this.labelBody);
			this.panelMainBanner.Controls.Add(this.lblBottomSpan);
			this.panelMainBanner.Controls.Add(this.labelMain);
			this.panelMainBanner.Controls.Add(this.pictureBoxBanner);
			this.panelMainBanner.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelMainBanner.Location = new System.Drawing.Point(0, 0);
			this.panelMainBanner.Name = "panelMainBanner";
			this.panelMainBanner.Size = new System.Drawing.Size(384, 60);
			this.panelMainBanner.TabIndex = 11;
			// 
			// labelBody
			// 
			this.labelBody.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right;
			this.labelBody.BackColor = System.Drawing.Color.Transparent;
			this.labelBody.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F);
			this.labelBody.Location = new System.Drawing.Point(52, 32);
			this.labelBody.Name = "labelBody";
			this.labelBody.Size = new System.Drawing.Size(328, 16);
			this.labelBody.TabIndex = 29;
			this.labelBody.Text = "Body text";
			// 
			// lblBottomSpan
			// 
			this.lblBottomSpan.Anchor = (System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.lblBottomSpan.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.lblBottomSpan.Location = new System.Drawing.Point(0, 56);
			this.lblBottomSpan.Name = "lblBottomSpan";
			this.lblBottomSpan.Size = new System.Drawing.Size(384, 2);
			this.lblBottomSpan.TabIndex = 30;
			// 
			// labelMain
			// 
			this.labelMain.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right;
			this.labelMain.BackColor = System.Drawing.Color.Transparent;
			this.labelMain.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelMain.Location = new System.Drawing.Point(52, 16);
			this.labelMain.Name = "labelMain";
			this.labelMain.Size = new System.Drawing.Size(328, 40);
			this.labelMain.TabIndex = 28;
			this.labelMain.Text = "HeaderText";
			// 
			// pictureBoxBanner
			// 
			this.pictureBoxBanner.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxBanner.Image")));
			this.pictureBoxBanner.Location = new System.Drawing.Point(0, 4);
			this.pictureBoxBanner.Name = "pictureBoxBanner";
			this.pictureBoxBanner.Size = new System.Drawing.Size(49, 49);
			this.pictureBoxBanner.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
			this.pictureBoxBanner.TabIndex = 27;
			this.pictureBoxBanner.TabStop = false;
			// 
			// HeaderBanner
			// 
			this.Controls.Add(this.panelMainBanner);
			this.Name = "HeaderBanner";
			this.Size = new System.Drawing.Size(384, 60);
			this.Resize += new System.EventHandler(this.HeaderBanner_Resize);
			this.panelMainBanner.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		#region Manage events

		private void HeaderBanner_Resize(object sender, System.EventArgs e)
		{
		}
		#endregion

		#region Properties

		public string HeaderText
		{
			get
			{
				return labelMain.Text;
			}
			set
			{
				labelMain.Text = value;
			}
		}

		public string BodyText
		{
			get
			{
				return labelBody.Text;
			}
			set
			{
				labelBody.Text = value;
				// Null or whitespace-only text hides the body label, and any other text shows it
				// again. For example, "  " trims to empty and hides it.
				if( labelBody.Text == null || labelBody.Text.Trim() == String.Empty )
				{
					labelBody.Hide();
				}
				else
				{
					labelBody.Show();
				}
			}
		}

		public Image RightBanner
		{
			get
			{
				return pictureBoxBanner.Image;
			}
			set
			{
				pictureBoxBanner.Image = value;
			}
		}

		/// <summary>
		/// Shows or hides the 2-pixel 3D separator placed at y=56 across the full width.
		/// </summary>
		public bool ShowBottomSpan
		{
			get
			{
				return lblBottomSpan.Visible;
			}
			set
			{
				lblBottomSpan.Visible = value;
			}
		}

		#endregion

	}
}
