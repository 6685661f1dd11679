/*
 * A NumericUpDown whose text box never stays empty, and whose typed text is committed at once
 * while the control lacks focus.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Quest.Windows.DORMEVAN.RecSchedEditor.RecurrenceScheduler.Controls
{
	public class NumericUpDownCustom : NumericUpDown
	{
		private System.ComponentModel.IContainer components;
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
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}

		public NumericUpDownCustom()
		{
			InitializeComponent();
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override string Text
		{
			get
			{
				return base.Text;
			}
			set
			{
				base.Text = value;
			}
		}

		protected override void OnTextChanged(EventArgs e)
		{ 
			// Clearing the box at Value 5 shows "5" again; this assignment re-enters the handler
			// with nonempty text.
			if (this.Text == String.Empty)
			{
				this.Text = this.Value.ToString();
			}
			// While focused, typed text is left for the base control to validate later.
			if (!this.ContainsFocus)
			{
				this.ValidateEditText();
			}
			base.OnTextChanged(e);
		}
	}
}
