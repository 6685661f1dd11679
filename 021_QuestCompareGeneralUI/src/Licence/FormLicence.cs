/*
 * Registration dialog that collects a licence key and a site message in two DevExpress text
 * editors. The OK and Cancel buttons carry DialogResult values, so ShowDialog returns OK or Cancel
 * without any click handlers. The caller may set VersionInfo before showing the dialog and reads
 * Key and Message afterwards. ValuesChanged is raised after each edit in either editor and once
 * when the form loads. A subscriber therefore sees the starting state before any typing happens.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using DevExpress.XtraEditors;
using DevExpress.Data;
using DevExpress;

namespace Quest.Compare.General.UI.Licence
{
	public class FormLicence : FormStyled
	{
		private System.Windows.Forms.Button button1;
		private System.Windows.Forms.Label label1;
		private System.ComponentModel.IContainer components;
		private DevExpress.XtraEditors.TextEdit teKey;
		private DevExpress.XtraEditors.TextEdit teMessage;
		private System.Windows.Forms.Button button2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label lblVersionInfo;
		private System.Windows.Forms.Label label2;

		public FormLicence()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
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

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.teKey = new DevExpress.XtraEditors.TextEdit();
			this.button1 = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.teMessage = new DevExpress.XtraEditors.TextEdit();
			this.button2 = new System.Windows.Forms.Button();
			this.label3 = new System.Windows.Forms.Label();
			this.lblVersionInfo = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.teKey.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.teMessage.Properties)).BeginInit();
			this.SuspendLayout();
			// 
			// teKey
			// 
			this.teKey.EditValue = "";
			this.teKey.Location = new System.Drawing.Point(88, 32);
			this.teKey.Name = "teKey";
			this.teKey.Size = new System.Drawing.Size(264, 22);
			this.teKey.TabIndex = 0;
			this.teKey.EditValueChanged += new System.EventHandler(this.teKey_EditValueChanged);
			// 
			// button1
			// 
			this.button1.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.button1.Location = new System.Drawing.Point(198, 120);
			this.button1.Name = "button1";
			this.button1.TabIndex = 5;
			this.button1.Text = "OK";
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(280, 16);
			this.label1.TabIndex = 2;
			this.label1.Text = "Please enter your License key and Site message:";
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(8, 68);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(88, 16);
			this.label2.TabIndex = 3;
			this.label2.Text = "Site message:";
			// 
			// teMessage
			// 
			this.teMessage.EditValue = "";
			this.teMessage.Location = new System.Drawing.Point(88, 64);
			this.teMessage.Name = "teMessage";
			this.teMessage.Size = new System.Drawing.Size(264, 22);
			this.teMessage.TabIndex = 4;
			this.teMessage.EditValueChanged += new System.EventHandler(this.teMessage_EditValueChanged);
			// 
			// button2
			// 
			this.button2.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.button2.Location = new System.Drawing.Point(280, 120);
			this.button2.Name = "button2";
			this.button2.TabIndex = 6;
			this.button2.Text = "Cancel";
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(8, 36);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(88, 16);
			this.label3.TabIndex = 7;
			this.label3.Text = "License key:";
			// 
			// lblVersionInfo
			// 
			this.lblVersionInfo.Location = new System.Drawing.Point(8, 96);
			this.lblVersionInfo.Name = "lblVersionInfo";
			this.lblVersionInfo.Size = new System.Drawing.Size(344, 16);
			this.lblVersionInfo.TabIndex = 8;
			this.lblVersionInfo.Text = "Version Info";
			// 
			// FormLicence
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(362, 151);
			this.Controls.Add(this.lblVersionInfo);
			this.Controls.Add(this.button2);
			this.Controls.Add(this.teMessage);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.button1);
			this.Controls.Add(this.teKey);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.label2);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormLicence";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Registration ";
			((System.ComponentModel.ISupportInitialize)(this.teKey.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.teMessage.Properties)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
		/// <summary>
		/// The two editors raise ValuesChanged in the same way; only the form is passed as sender,
		/// so a subscriber re-reads both Key and Message.
		/// </summary>
		private void teMessage_EditValueChanged(object sender, System.EventArgs e)
		{
			if(valuesChanged!=null)
			{
				System.EventArgs eee = new System.EventArgs();
				valuesChanged(this, eee);
			}
		}

		private void teKey_EditValueChanged(object sender, System.EventArgs e)
		{
			if(valuesChanged!=null)
			{
				System.EventArgs eee = new System.EventArgs();
				valuesChanged(this, eee);
			}
		}

		/// <summary>
		/// Both editors start with an EditValue of "", so Key and Message are empty strings until
		/// the user types.
		/// </summary>
		public string Key
		{
			get
			{
				return teKey.Text;
			}
		}

		public string Message
		{
			get
			{
				return teMessage.Text;
			}

		}

		public string VersionInfo
		{
			get
			{
				return lblVersionInfo.Text;
			}
			set
			{
				lblVersionInfo.Text = value;
			}
		}

		/// <summary>
		/// For an instance member, Synchronized locks on the form itself, so adding and removing
		/// handlers are serialized against each other.
		/// </summary>
		public event System.EventHandler ValuesChanged
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add
			{
				valuesChanged += value;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove
			{
				valuesChanged -= value;
			}
		}
		private System.EventHandler valuesChanged;

		/// <summary>
		/// Raised after base.OnLoad, so subscribers are notified once while both fields still hold
		/// their starting values.
		/// </summary>
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			if(valuesChanged!=null)
			{
				System.EventArgs eee = new System.EventArgs();
				valuesChanged(this, eee);
			}
		}

	}
}
