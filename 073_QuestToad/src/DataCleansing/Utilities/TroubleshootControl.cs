/*
 * A small panel with a bold, word-wrapping heading above a read-only, non-focusable memo box
 * without scroll bars. Callers fill it through the write-only LabelText and DisplayText
 * properties.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Quest.Toad.DataCleansing.Utilities
{
	public class TroubleshootControl : System.Windows.Forms.UserControl
	{
	    private System.ComponentModel.IContainer components;
	    private DevExpress.XtraEditors.LabelControl labelControl1;

        public TroubleshootControl()
		{
			InitializeComponent();
		}

		public string DisplayText
		{
			// Replaces the whole memo text rather than adding to it.
			set{memoEdit1.Text = value;}
		}

		public string LabelText
		{
			set{labelControl1.Text = value;}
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
		    this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
		    this.memoEdit1 = new DevExpress.XtraEditors.MemoEdit();
		    ((System.ComponentModel.ISupportInitialize) (this.memoEdit1.Properties)).BeginInit();
		    this.SuspendLayout();
		    // 
		    // labelControl1
		    // 
		    this.labelControl1.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
		    this.labelControl1.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
		    this.labelControl1.Location = new System.Drawing.Point(59, 0);
		    this.labelControl1.Name = "labelControl1";
		    this.labelControl1.Size = new System.Drawing.Size(75, 13);
		    this.labelControl1.TabIndex = 0;
		    this.labelControl1.Text = "labelControl1";
		    // 
		    // memoEdit1
		    // 
		    this.memoEdit1.Dock = System.Windows.Forms.DockStyle.Bottom;
		    this.memoEdit1.Location = new System.Drawing.Point(0, 19);
		    this.memoEdit1.Name = "memoEdit1";
		    this.memoEdit1.Properties.AllowFocused = false;
		    this.memoEdit1.Properties.Appearance.BackColor = System.Drawing.Color.White;
		    this.memoEdit1.Properties.Appearance.Options.UseBackColor = true;
		    this.memoEdit1.Properties.ReadOnly = true;
		    this.memoEdit1.Properties.ScrollBars = System.Windows.Forms.ScrollBars.None;
		    this.memoEdit1.Size = new System.Drawing.Size(207, 157);
		    this.memoEdit1.TabIndex = 1;
		    // 
		    // TroubleshootControl
		    // 
		    this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
		    this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		    this.Controls.Add(this.memoEdit1);
		    this.Controls.Add(this.labelControl1);
		    this.Name = "TroubleshootControl";
		    this.Size = new System.Drawing.Size(207, 176);
		    ((System.ComponentModel.ISupportInitialize) (this.memoEdit1.Properties)).EndInit();
		    this.ResumeLayout(false);
		    this.PerformLayout();

		}
		#endregion
	    /// <summary>
	    /// Public, so callers can also reach the memo directly instead of going through
	    /// DisplayText.
	    /// </summary>
	    public DevExpress.XtraEditors.MemoEdit memoEdit1;
	}
}
