/*
 * Label that shortens its displayed text with a trailing "..." until it fits the control's width,
 * and puts the full text in a tooltip when it was shortened. The full string is kept in m_text.
 * Setting Text or Font, or resizing, calls correctText to recompute the text shown through
 * base.Text.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.Utils;

namespace Quest.Windows.UI.Shared
{
	public class ExLabel: DevExpress.XtraEditors.LabelControl
	{
		private System.ComponentModel.Container components;
		private DevExpress.Utils.ToolTipController m_toolTip;

		private string m_text;

		public string Text
		{
			get
			{
				return m_text;
			}
			set
			{
				m_text = value;
				correctText();
			}
		}

		public new System.Drawing.Font Font
		{
			get
			{
				return base.Font;
			}
			set
			{
				base.Font = value;
				correctText();
			}
		}

		private bool m_internalChange;

		public ExLabel()
		{
			InitializeComponent();
			((DevExpress.XtraEditors.LabelControl)this).AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
			this.SizeChanged += new EventHandler(ExLabel_SizeChanged);
			m_toolTip = new DevExpress.Utils.ToolTipController();
		}

		protected override void Dispose( bool disposing )
		{
			if(disposing)
			{
				if(components != null)
				{
					components.Dispose();
					m_toolTip.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}

		private void ExLabel_SizeChanged(object sender, EventArgs e)
		{
			correctText();
		}

		private void correctText()
		{
			// Unhooked while base.Text is rewritten, so a size change raised during the rewrite
			// cannot call back into this method.
			this.SizeChanged -= new EventHandler(ExLabel_SizeChanged);
			
			base.Text = m_text;

			if (m_text == null || String.Compare(String.Empty, m_text, true)==0)
			{
				return;
			}

			string sText = m_text;
			using (System.Drawing.Graphics gr = this.CreateGraphics())
			{
				System.Drawing.SizeF fSize;
				bool bEllipsis = false;

				for ( int i=0 ; i< m_text.Length ; i++ )
				{
					fSize = gr.MeasureString(sText, this.Font);
					if (fSize.Width <= this.Width)
						break;
					else if (!bEllipsis)
						bEllipsis = true;
					// For "Report" too wide at every length: pass 0 measures "Report" and sets
					// "Report...", pass 1 measures that and sets "Repor...", and each later pass
					// drops one more character.
					sText = m_text.Substring(0, (m_text.Length - i)) + "...";
				}

				base.Text = sText;

				if (bEllipsis)
				{
					// change the text for the toolTipController
					m_toolTip.SetToolTip(this, m_text);
				}
				else
					m_toolTip.SetToolTip(this, String.Empty);
			}

			this.SizeChanged += new EventHandler(ExLabel_SizeChanged);
		}
	}
}
