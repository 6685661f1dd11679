/*
 * Collects a password typed twice and reports OK only when both entries match. ShowDialog clears
 * m_IsResultOK, runs the modal loop, and returns OK if the OK click handler set that flag;
 * otherwise it returns the base result. Password reads the first box but writes both, so a preset
 * value already matches its confirmation.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Quest.Windows.UI.Shared.RecurrenceScheduler.Controls
{
	/// <summary>
	/// Dialog that asks for a password and its confirmation.
	/// </summary>
	public class SetPwdDialog : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label m_lblPwd;
		private System.Windows.Forms.Label m_lblConfirmPwd;
		private System.Windows.Forms.TextBox  m_txtPwd;
		private System.Windows.Forms.Button mb_btnCancel;
		private System.Windows.Forms.Button m_btnOK;
		private System.Windows.Forms.TextBox m_txtConfPwd;
		/// <summary>
		/// Set only by the OK handler on a match; ShowDialog resets it before each showing so an
		/// earlier run cannot leak OK.
		/// </summary>
		bool m_IsResultOK = false;
	
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public SetPwdDialog()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}
	
		public string  Password
		{
			get
			{
				return m_txtPwd.Text;
			}
			set
			{
				m_txtPwd.Text = value;
				m_txtConfPwd.Text = value;
			}
		}
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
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

		/// <summary>
		/// Declared with new rather than override, so a caller holding a plain Form reference gets
		/// the base result without this OK mapping.
		/// </summary>
		public new DialogResult ShowDialog()
		{
			this.m_IsResultOK = false;
			DialogResult rslt = base.ShowDialog();
			if(!this.m_IsResultOK)
			{
				return rslt;
			}
			else
			{
				return DialogResult.OK;
			}
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.Resources.ResourceManager resources
			= new System.Resources.ResourceManager(typeof(SetPwdDialog));
            this.m_lblPwd = new System.Windows.Forms.Label();
            this.m_lblConfirmPwd = new System.Windows.Forms.Label();
            this.m_txtPwd = new System.Windows.Forms.TextBox();
			this.m_txtConfPwd = new System.Windows.Forms.TextBox();
            this.mb_btnCancel = new System.Windows.Forms.Button();
            this.m_btnOK = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // m_lblPwd
            // 
            	this.m_lblPwd.AccessibleDescription
				= ((string)(resources.GetObject("m_lblPwd.AccessibleDescription")));
            	this.m_lblPwd.AccessibleName
				= ((string)(resources.GetObject("m_lblPwd.AccessibleName")));
            	this.m_lblPwd.Anchor
				= ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_lblPwd.Anchor")));
            	this.m_lblPwd.AutoSize
				= ((bool)(resources.GetObject("m_lblPwd.AutoSize")));
            	this.m_lblPwd.Dock
				= ((System.Windows.Forms.DockStyle)(resources.GetObject("m_lblPwd.Dock")));
            	this.m_lblPwd.Enabled
				= ((bool)(resources.GetObject("m_lblPwd.Enabled")));
            	this.m_lblPwd.Font
				= ((System.Drawing.Font)(resources.GetObject("m_lblPwd.Font")));
            	this.m_lblPwd.Image
				= ((System.Drawing.Image)(resources.GetObject("m_lblPwd.Image")));
            	this.m_lblPwd.ImageAlign
				= ((System.Drawing.ContentAlignment)(resources.GetObject("m_lblPwd.ImageAlign")));
            	this.m_lblPwd.ImageIndex
				= ((int)(resources.GetObject("m_lblPwd.ImageIndex")));
            	this.m_lblPwd.ImeMode
				= ((System.Windows.Forms.ImeMode)(resources.GetObject("m_lblPwd.ImeMode")));
            	this.m_lblPwd.Location
				= ((System.Drawing.Point)
					(resources.GetObject("m_lblPwd.Location")
					)
				);
            	this.m_lblPwd.Name
				= "m_lblPwd";
            	this.m_lblPwd.RightToLeft
				= ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_lblPwd.RightToLeft")));
            	this.m_lblPwd.Size
				= ((System.Drawing.Size)(resources.GetObject("m_lblPwd.Size")));
            	this.m_lblPwd.TabIndex
				= ((int)(resources.GetObject("m_lblPwd.TabIndex")));
            	this.m_lblPwd.Text
				= resources.GetString("m_lblPwd.Text");
            	this.m_lblPwd.TextAlign
				= ((System.Drawing.ContentAlignment)(resources.GetObject("m_lblPwd.TextAlign")));
            	this.m_lblPwd.Visible
				= ((bool)(resources.GetObject("m_lblPwd.Visible")));
            // 
            // m_lblConfirmPwd
            // 
            	this.m_lblConfirmPwd.AccessibleDescription
				= ((string)(resources.GetObject("m_lblConfirmPwd.AccessibleDescription")));
            	this.m_lblConfirmPwd.AccessibleName
				= ((string)(resources.GetObject("m_lblConfirmPwd.AccessibleName")));
            	this.m_lblConfirmPwd.Anchor
				= ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_lblConfirmPwd.Anchor")));
            	this.m_lblConfirmPwd.AutoSize
				= ((bool)(resources.GetObject("m_lblConfirmPwd.AutoSize")));
            	this.m_lblConfirmPwd.Dock
				= ((System.Windows.Forms.DockStyle)(resources.GetObject("m_lblConfirmPwd.Dock")));
            	this.m_lblConfirmPwd.Enabled
				= ((bool)(resources.GetObject("m_lblConfirmPwd.Enabled")));
            	this.m_lblConfirmPwd.Font
				= ((System.Drawing.Font)(resources.GetObject("m_lblConfirmPwd.Font")));
            	this.m_lblConfirmPwd.Image
				= ((System.Drawing.Image)(resources.GetObject("m_lblConfirmPwd.Image")));
            	this.m_lblConfirmPwd.ImageAlign
				= ((System.Drawing.ContentAlignment)(resources.GetObject("m_lblConfirmPwd.ImageAlign")));
            	this.m_lblConfirmPwd.ImageIndex
				= ((int)(resources.GetObject("m_lblConfirmPwd.ImageIndex")));
            	this.m_lblConfirmPwd.ImeMode
				= ((System.Windows.Forms.ImeMode)(resources.GetObject("m_lblConfirmPwd.ImeMode")));
            	this.m_lblConfirmPwd.Location
				= ((System.Drawing.Point)(resources.GetObject("m_lblConfirmPwd.Location")));
            	this.m_lblConfirmPwd.Name
				= "m_lblConfirmPwd";
            	this.m_lblConfirmPwd.RightToLeft
				= ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_lblConfirmPwd.RightToLeft")));
            	this.m_lblConfirmPwd.Size
				= ((System.Drawing.Size)(resources.GetObject("m_lblConfirmPwd.Size")));
            	this.m_lblConfirmPwd.TabIndex
				= ((int)(resources.GetObject("m_lblConfirmPwd.TabIndex")));
            	this.m_lblConfirmPwd.Text
				= resources.GetString("m_lblConfirmPwd.Text");
            	this.m_lblConfirmPwd.TextAlign
				= ((System.Drawing.ContentAlignment)(resources.GetObject("m_lblConfirmPwd.TextAlign")));
            	this.m_lblConfirmPwd.Visible
				= ((bool)(resources.GetObject("m_lblConfirmPwd.Visible")));
            // 
            // m_txtPwd
            // 
            	this.m_txtPwd.AccessibleDescription
				= ((string)(resources.GetObject("m_txtPwd.AccessibleDescription")));
            	this.m_txtPwd.AccessibleName
				= ((string)(resources.GetObject("m_txtPwd.AccessibleName")));
            	this.m_txtPwd.Anchor
				= ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_txtPwd.Anchor")));
            	this.m_txtPwd.AutoSize
				= ((bool)(resources.GetObject("m_txtPwd.AutoSize")));
            	this.m_txtPwd.BackgroundImage
				= ((System.Drawing.Image)(resources.GetObject("m_txtPwd.BackgroundImage")));
            	this.m_txtPwd.Dock
				= ((System.Windows.Forms.DockStyle)(resources.GetObject("m_txtPwd.Dock")));
            	this.m_txtPwd.Enabled
				= ((bool)(resources.GetObject("m_txtPwd.Enabled")));
            	this.m_txtPwd.Font
				= ((System.Drawing.Font)(resources.GetObject("m_txtPwd.Font")));
            	this.m_txtPwd.ImeMode
				= ((System.Windows.Forms.ImeMode)(resources.GetObject("m_txtPwd.ImeMode")));
            	this.m_txtPwd.Location
				= ((System.Drawing.Point)
					(resources.GetObject("m_txtPwd.Location")
					)
				);
            	this.m_txtPwd.MaxLength
				= ((int)(resources.GetObject("m_txtPwd.MaxLength")));
            	this.m_txtPwd.Multiline
				= ((bool)(resources.GetObject("m_txtPwd.Multiline")));
            	this.m_txtPwd.Name
				= "m_txtPwd";
            	this.m_txtPwd.PasswordChar
				= ((char)(resources.GetObject("m_txtPwd.PasswordChar")));
            	this.m_txtPwd.RightToLeft
				= ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_txtPwd.RightToLeft")));
            	this.m_txtPwd.ScrollBars
				= ((System.Windows.Forms.ScrollBars)(resources.GetObject("m_txtPwd.ScrollBars")));
            	this.m_txtPwd.Size
				= ((System.Drawing.Size)(resources.GetObject("m_txtPwd.Size")));
            	this.m_txtPwd.TabIndex
				= ((int)(resources.GetObject("m_txtPwd.TabIndex")));
            	this.m_txtPwd.Text
				= resources.GetString("m_txtPwd.Text");
            	this.m_txtPwd.TextAlign
				= ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("m_txtPwd.TextAlign")));
            	this.m_txtPwd.Visible
				= ((bool)(resources.GetObject("m_txtPwd.Visible")));
            	this.m_txtPwd.WordWrap
				= ((bool)(resources.GetObject("m_txtPwd.WordWrap")));
            // 
            // m_txtConfPwd
            // 
            	this.m_txtConfPwd.AccessibleDescription
					= ((string)(resources.GetObject("m_txtConfPwd.AccessibleDescription")));
            	this.m_txtConfPwd.AccessibleName
					= ((string)(resources.GetObject("m_txtConfPwd.AccessibleName")));
            	this.m_txtConfPwd.Anchor
					= ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_txtConfPwd.Anchor")));
            	this.m_txtConfPwd.AutoSize
					= ((bool)(resources.GetObject("m_txtConfPwd.AutoSize")));
            	this.m_txtConfPwd.BackgroundImage
					= ((System.Drawing.Image)(resources.GetObject("m_txtConfPwd.BackgroundImage")));
            	this.m_txtConfPwd.Dock
					= ((System.Windows.Forms.DockStyle)(resources.GetObject("m_txtConfPwd.Dock")));
            	this.m_txtConfPwd.Enabled
					= ((bool)(resources.GetObject("m_txtConfPwd.Enabled")));
            	this.m_txtConfPwd.Font
					= ((System.Drawing.Font)(resources.GetObject("m_txtConfPwd.Font")));
            	this.m_txtConfPwd.ImeMode
					= ((System.Windows.Forms.ImeMode)(resources.GetObject("m_txtConfPwd.ImeMode")));
            	this.m_txtConfPwd.Location
					= ((System.Drawing.Point)(resources.GetObject("m_txtConfPwd.Location")));
            	this.m_txtConfPwd.MaxLength
					= ((int)(resources.GetObject("m_txtConfPwd.MaxLength")));
            	this.m_txtConfPwd.Multiline
					= ((bool)(resources.GetObject("m_txtConfPwd.Multiline")));
            	this.m_txtConfPwd.Name
					= "m_txtConfPwd";
            	this.m_txtConfPwd.PasswordChar
					= ((char)(resources.GetObject("m_txtConfPwd.PasswordChar")));
            	this.m_txtConfPwd.RightToLeft
					= ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_txtConfPwd.RightToLeft")));
            	this.m_txtConfPwd.ScrollBars
					= ((System.Windows.Forms.ScrollBars)(resources.GetObject("m_txtConfPwd.ScrollBars")));
            	this.m_txtConfPwd.Size
					= ((System.Drawing.Size)(resources.GetObject("m_txtConfPwd.Size")));
            	this.m_txtConfPwd.TabIndex
					= ((int)(resources.GetObject("m_txtConfPwd.TabIndex")));
            	this.m_txtConfPwd.Text
					= resources.GetString("m_txtConfPwd.Text");
            	this.m_txtConfPwd.TextAlign
					= ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("m_txtConfPwd.TextAlign")));
            	this.m_txtConfPwd.Visible
					= ((bool)(resources.GetObject("m_txtConfPwd.Visible")));
            	this.m_txtConfPwd.WordWrap
					= ((bool)(resources.GetObject("m_txtConfPwd.WordWrap")));
            // 
            // mb_btnCancel
            // 
            	this.mb_btnCancel.AccessibleDescription
					= ((string)(resources.GetObject("mb_btnCancel.AccessibleDescription")));
            	this.mb_btnCancel.AccessibleName
					= ((string)(resources.GetObject("mb_btnCancel.AccessibleName")));
            	this.mb_btnCancel.Anchor
					= ((System.Windows.Forms.AnchorStyles)(resources.GetObject("mb_btnCancel.Anchor")));
            	this.mb_btnCancel.BackgroundImage
					= ((System.Drawing.Image)(resources.GetObject("mb_btnCancel.BackgroundImage")));
            	this.mb_btnCancel.DialogResult
					= System.Windows.Forms.DialogResult.Cancel;
            	this.mb_btnCancel.Dock
					= ((System.Windows.Forms.DockStyle)(resources.GetObject("mb_btnCancel.Dock")));
            	this.mb_btnCancel.Enabled
					= ((bool)(resources.GetObject("mb_btnCancel.Enabled")));
            	this.mb_btnCancel.FlatStyle
					= ((System.Windows.Forms.FlatStyle)(resources.GetObject("mb_btnCancel.FlatStyle")));
            	this.mb_btnCancel.Font
					= ((System.Drawing.Font)(resources.GetObject("mb_btnCancel.Font")));
            	this.mb_btnCancel.Image
					= ((System.Drawing.Image)(resources.GetObject("mb_btnCancel.Image")));
            	this.mb_btnCancel.ImageAlign
					= ((System.Drawing.ContentAlignment)(resources.GetObject("mb_btnCancel.ImageAlign")));
            	this.mb_btnCancel.ImageIndex
					= ((int)(resources.GetObject("mb_btnCancel.ImageIndex")));
            	this.mb_btnCancel.ImeMode
					= ((System.Windows.Forms.ImeMode)(resources.GetObject("mb_btnCancel.ImeMode")));
            	this.mb_btnCancel.Location
					= ((System.Drawing.Point)(resources.GetObject("mb_btnCancel.Location")));
            	this.mb_btnCancel.Name
					= "mb_btnCancel";
            	this.mb_btnCancel.RightToLeft
					= ((System.Windows.Forms.RightToLeft)(resources.GetObject("mb_btnCancel.RightToLeft")));
            	this.mb_btnCancel.Size
					= ((System.Drawing.Size)(resources.GetObject("mb_btnCancel.Size")));
            	this.mb_btnCancel.TabIndex
					= ((int)(resources.GetObject("mb_btnCancel.TabIndex")));
            	this.mb_btnCancel.Text
					= resources.GetString("mb_btnCancel.Text");
            	this.mb_btnCancel.TextAlign
					= ((System.Drawing.ContentAlignment)(resources.GetObject("mb_btnCancel.TextAlign")));
            	this.mb_btnCancel.Visible
					= ((bool)(resources.GetObject("mb_btnCancel.Visible")));
            // 
            // m_btnOK
            // 
            	this.m_btnOK.AccessibleDescription
					= ((string)(resources.GetObject("m_btnOK.AccessibleDescription")));
            	this.m_btnOK.AccessibleName
					= ((string)(resources.GetObject("m_btnOK.AccessibleName")));
            	this.m_btnOK.Anchor
					= ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_btnOK.Anchor")));
            	this.m_btnOK.BackgroundImage
					= ((System.Drawing.Image)(resources.GetObject("m_btnOK.BackgroundImage")));
            	this.m_btnOK.Dock
					= ((System.Windows.Forms.DockStyle)(resources.GetObject("m_btnOK.Dock")));
           	 	this.m_btnOK.Enabled
					= ((bool)(resources.GetObject("m_btnOK.Enabled")));
            	this.m_btnOK.FlatStyle
					= ((System.Windows.Forms.FlatStyle)(resources.GetObject("m_btnOK.FlatStyle")));
            	this.m_btnOK.Font
					= ((System.Drawing.Font)(resources.GetObject("m_btnOK.Font")));
            	this.m_btnOK.Image
					= ((System.Drawing.Image)(resources.GetObject("m_btnOK.Image")));
            	this.m_btnOK.ImageAlign
					= ((System.Drawing.ContentAlignment)(resources.GetObject("m_btnOK.ImageAlign")));
            	this.m_btnOK.ImageIndex
					= ((int)(resources.GetObject("m_btnOK.ImageIndex")));
            	this.m_btnOK.ImeMode
					= ((System.Windows.Forms.ImeMode)(resources.GetObject("m_btnOK.ImeMode")));
            	this.m_btnOK.Location
					= ((System.Drawing.Point)(resources.GetObject("m_btnOK.Location")));
            	this.m_btnOK.Name
					= "m_btnOK";
            	this.m_btnOK.RightToLeft
					= ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_btnOK.RightToLeft")));
            	this.m_btnOK.Size
					= ((System.Drawing.Size)(resources.GetObject("m_btnOK.Size")));
            	this.m_btnOK.TabIndex
					= ((int)(resources.GetObject("m_btnOK.TabIndex")));
           	 	this.m_btnOK.Text
					= resources.GetString("m_btnOK.Text");
            	this.m_btnOK.TextAlign
					= ((System.Drawing.ContentAlignment)(resources.GetObject("m_btnOK.TextAlign")));
            	this.m_btnOK.Visible
					= ((bool)(resources.GetObject("m_btnOK.Visible")));
            	this.m_btnOK.Click
					+= new System.EventHandler(this.m_btnOK_Click);
            // 
            // SetPwdDialog
            // 
           		this.AcceptButton
				= (System.Windows.Forms.IButtonControl)this.m_btnOK;
            	this.AccessibleDescription
				= ((string)(resources.GetObject("$this.AccessibleDescription")));
            	this.AccessibleName
				= ((string)(resources.GetObject("$this.AccessibleName")));
            	this.AutoScaleBaseSize
				= ((System.Drawing.Size)(resources.GetObject("$this.AutoScaleBaseSize")));
            	this.AutoScroll
				= ((bool)(resources.GetObject("$this.AutoScroll")));
            	this.AutoScrollMargin
				= ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
            	this.AutoScrollMinSize
				= ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
            	this.BackgroundImage
				= ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            	this.CancelButton
				= (System.Windows.Forms.IButtonControl)this.mb_btnCancel;
            	this.ClientSize
				= ((System.Drawing.Size)(resources.GetObject("$this.ClientSize")));
            	this.Controls.Add((System.Windows.Forms.Control)this.m_btnOK);
            	this.Controls.Add((System.Windows.Forms.Control)this.mb_btnCancel);
				this.Controls.Add((System.Windows.Forms.Control)this.m_txtConfPwd);
            	this.Controls.Add((System.Windows.Forms.Control)this.m_txtPwd);
            	this.Controls.Add((System.Windows.Forms.Control)this.m_lblConfirmPwd);
            	this.Controls.Add((System.Windows.Forms.Control)this.m_lblPwd);
            	this.Enabled
				= ((bool)(resources.GetObject("$this.Enabled")));
            	this.Font
				= ((System.Drawing.Font)(resources.GetObject("$this.Font")));
            	this.FormBorderStyle
				= System.Windows.Forms.FormBorderStyle.FixedDialog;
            	this.Icon
				= ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            	this.ImeMode
				= ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
            	this.Location
				= ((System.Drawing.Point)(resources.GetObject("$this.Location")));
            	this.MaximizeBox
				= false;
            	this.MaximumSize
				= ((System.Drawing.Size)(resources.GetObject("$this.MaximumSize")));
            	this.MinimizeBox = false;
            	this.MinimumSize = ((System.Drawing.Size)(resources.GetObject("$this.MinimumSize")));
            	this.Name = "SetPwdDialog";
            	this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
            	this.ShowInTaskbar = false;
            	this.StartPosition = ((System.Windows.Forms.FormStartPosition)(resources.GetObject("$this.StartPosition")));
            	this.Text = resources.GetString("$this.Text");
            	this.ResumeLayout(false);
		}

		#endregion

		private void m_btnOK_Click(object sender, System.EventArgs e)
		{
			// Ordinal string comparison, so two empty boxes count as a match.
			if  (m_txtPwd.Text != m_txtConfPwd.Text)
			{ 
				MessageBox.Show("The password do not match.Please try again");
				// None keeps the modal dialog open (the OK button carries no result: under Mono a
				// button's result closes the modal form before its Click handler runs).
				this.DialogResult = DialogResult.None;
			}
			else
			{
				// Hiding the form lets the modal call return, and ShowDialog then reports OK
				// because of the flag set next.
				this.Visible = false;
				m_IsResultOK= true;
			}
		}
	}
}
