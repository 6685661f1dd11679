/*
 * A modal dialog that shows an error subtitle and message and, on request, a read-only details
 * box, a capture time and a copy button. The public properties read and write control texts
 * directly. ShowDetails shows or hides the three detail controls and resizes the form so that it
 * ends just below the copy button or the close button. The link label flips ShowDetails, and the
 * copy button puts the message, details and time on the clipboard. Until ShowDetails is assigned,
 * the form keeps its designer size with the detail controls visible.
 */
using System;
using System.Windows.Forms;

namespace LorleFen.Spotlight.Reporting
{
	/// <summary>
	/// Dialog that shows an unexpected error and, on request, its details.
	/// </summary>
	public class GlobalExceptionForm : System.Windows.Forms.Form
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Pixels left below the lowest visible button when ShowDetails recomputes the form height.
		/// </summary>
		private static int EdgeGap = 6;

		private static string ShowDetailsTxt = "Show details...";
		private static string HideDetailsTxt = "Hide details";

		#region GlobalExceptionForm

		public GlobalExceptionForm()
		{
			InitializeComponent();
			// The time is taken when the dialog is constructed, not when it is shown, and it is
			// part of the copied text.
			this.lblTime.Text = DateTime.Now.ToString();
			this.btnClose.Focus();
        }

        private System.Windows.Forms.Label lblSubTitle;
		private System.Windows.Forms.Label lblErrorMessage;
		private System.Windows.Forms.TextBox tbDetails;
		private System.Windows.Forms.LinkLabel lblShowDetails;
		/// <summary>
		/// The designer gives this button DialogResult.OK, so clicking it ends ShowDialog without a
		/// click handler.
		/// </summary>
		private System.Windows.Forms.Button btnClose;
		private System.Windows.Forms.Button btnCopy;
		private System.Windows.Forms.Label lblTime;

		#endregion

        #region Public properties

        /// <summary>
        /// This property defines the subtitle shown above the error message.
        /// </summary>
        public string DialogSubTitle
        {
            get
            {
                return this.lblSubTitle.Text;
            }
            set
            {
                this.lblSubTitle.Text = value;
            }
        }

        /// <summary>
        /// This property defines the error message itself.
        /// </summary>
        public string Message
        {
            get
            {
                return lblErrorMessage.Text;
            }
            set
            {
                lblErrorMessage.Text = value;
            }
        }

        /// <summary>
        /// This property defines the exception details (the trace of the message).
        /// </summary>
        public string Details
        {
            get
            {
                return tbDetails.Text;
            }
            set
            {
                tbDetails.Text = value;
            }
        }

        /// <summary>
        /// This property is responsible for showing up additional details of the
        /// exception (stacktrace, etc...).
        /// </summary>
        public bool ShowDetails
        {
            get
            {
                return this.tbDetails.Visible;
            }
            set
            {
                tbDetails.Visible = value;
                this.btnCopy.Visible = value;
                this.lblTime.Visible = value;

                // The details controls lie below the close button, so the height is measured to
                // whichever button is the lowest one still visible.
                if (value)
                {
                    lblShowDetails.Text = HideDetailsTxt;
                    // The form height is measured from the copy button. For example, copy button
                    // top 339 plus height 23 plus EdgeGap 6 is 368, and the caption height and
                    // twice the vertical default margin are added to that.
                    this.Height = SystemInformation.CaptionHeight + this.btnCopy.Top + this.btnCopy.Height + EdgeGap + this.DefaultMargin.Vertical * 2;
                }
                else
                {
                    lblShowDetails.Text = ShowDetailsTxt;
                    // The collapsed height is measured the same way from the close button: 128
                    // plus 23 plus 6 is 157, before the caption and margins are added.
                    this.Height = SystemInformation.CaptionHeight + btnClose.Top + btnClose.Height + EdgeGap + this.DefaultMargin.Vertical * 2;
                }
            }
        }

        #endregion

        private void btnCopy_Click(object sender, EventArgs e)
        {
            // gathering data from the control
            string strToClip = this.Message + "\n\n" + this.Details + "\n\n" + this.lblTime.Text;
            // The "\n\n" separators are always present, so the clipboard text is never empty, even
            // when every part is blank.
            Clipboard.SetText(strToClip);            
        }

        private void lblShowDetails_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            this.ShowDetails = !this.ShowDetails;
        }

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if (disposing && (components != null) )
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GlobalExceptionForm));
			this.lblSubTitle = new System.Windows.Forms.Label();
			this.lblErrorMessage = new System.Windows.Forms.Label();
			this.tbDetails = new System.Windows.Forms.TextBox();
			this.lblShowDetails = new System.Windows.Forms.LinkLabel();
			this.btnClose = new System.Windows.Forms.Button();
			this.btnCopy = new System.Windows.Forms.Button();
			this.lblTime = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// lblSubTitle
			// 
			this.lblSubTitle.AutoSize = true;
			this.lblSubTitle.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblSubTitle.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblSubTitle.Location = new System.Drawing.Point(12, 9);
			this.lblSubTitle.Name = "lblSubTitle";
			this.lblSubTitle.Size = new System.Drawing.Size(228, 17);
			this.lblSubTitle.TabIndex = 0;
			this.lblSubTitle.Text = "An unexpected problem has occurred";
			// 
			// lblErrorMessage
			// 
			this.lblErrorMessage.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblErrorMessage.Location = new System.Drawing.Point(12, 35);
			this.lblErrorMessage.Name = "lblErrorMessage";
			this.lblErrorMessage.Size = new System.Drawing.Size(365, 79);
			this.lblErrorMessage.TabIndex = 1;
			this.lblErrorMessage.Text = "ErrorMessage";
			// 
			// tbDetails
			// 
			this.tbDetails.Location = new System.Drawing.Point(15, 169);
			this.tbDetails.Multiline = true;
			this.tbDetails.Name = "tbDetails";
			this.tbDetails.ReadOnly = true;
			this.tbDetails.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this.tbDetails.Size = new System.Drawing.Size(362, 152);
			this.tbDetails.TabIndex = 2;
			// 
			// lblShowDetails
			// 
			this.lblShowDetails.AutoSize = true;
			this.lblShowDetails.Location = new System.Drawing.Point(12, 133);
			this.lblShowDetails.Name = "lblShowDetails";
			this.lblShowDetails.Size = new System.Drawing.Size(78, 13);
			this.lblShowDetails.TabIndex = 1;
			this.lblShowDetails.TabStop = true;
			this.lblShowDetails.Text = "Show Details...";
			this.lblShowDetails.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lblShowDetails_LinkClicked);
			// 
			// btnClose
			// 
			this.btnClose.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnClose.Location = new System.Drawing.Point(302, 128);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(75, 23);
			this.btnClose.TabIndex = 0;
			this.btnClose.Text = "Close";
			this.btnClose.UseVisualStyleBackColor = true;
			// 
			// btnCopy
			// 
			this.btnCopy.Location = new System.Drawing.Point(253, 339);
			this.btnCopy.Name = "btnCopy";
			this.btnCopy.Size = new System.Drawing.Size(124, 23);
			this.btnCopy.TabIndex = 3;
			this.btnCopy.Text = "&Copy to Clipboard";
			this.btnCopy.UseVisualStyleBackColor = true;
			this.btnCopy.Click += new System.EventHandler(this.btnCopy_Click);
			// 
			// lblTime
			// 
			this.lblTime.Location = new System.Drawing.Point(12, 344);
			this.lblTime.Name = "lblTime";
			this.lblTime.Size = new System.Drawing.Size(235, 14);
			this.lblTime.TabIndex = 6;
			this.lblTime.Text = "Time/Date";
			// 
			// GlobalExceptionForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(394, 374);
			this.ControlBox = false;
			this.Controls.Add(this.lblTime);
			this.Controls.Add(this.btnCopy);
			this.Controls.Add(this.btnClose);
			this.Controls.Add(this.lblShowDetails);
			this.Controls.Add(this.tbDetails);
			this.Controls.Add(this.lblErrorMessage);
			this.Controls.Add(this.lblSubTitle);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "GlobalExceptionForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Spotlight Reports";
			this.ResumeLayout(false);
			this.PerformLayout();

        }
		#endregion
	}
}
