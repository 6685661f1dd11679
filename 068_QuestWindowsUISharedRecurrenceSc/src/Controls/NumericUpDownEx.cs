/*
 * Extends NumericUpDown so that values outside Minimum..Maximum are clamped rather than rejected.
 * Key presses with modifier keys are swallowed, and the background switches to the control colour
 * while disabled.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Quest.Windows.UI.Shared.RecurrenceScheduler.Controls
{
	/// <summary>
	/// Summary description for NumericUpDownEx.
	/// </summary>
	[DefaultEvent("ValueChanged")]
	public class NumericUpDownEx : NumericUpDown
	{
		FullCtrlDisabler m_ctrlDisabler;
		/// <summary>
		/// Default constructor
		/// </summary>
		public NumericUpDownEx()
		{
			ContextMenu = new ContextMenu();
			m_ctrlDisabler = new FullCtrlDisabler(this);
			ValueChanged +=new EventHandler(NumericUpDownEx_ValueChanged);
			EnabledChanged +=new EventHandler(NumericUpDownEx_EnabledChanged);
		}

		/// <summary>
		/// Gets or sets the value
		/// </summary>
		new public decimal Value
		{
			get 
			{
				return base.Value;
			}
			set 
			{
				// Example: with Maximum 31, assigning 40 stores 31 instead of letting the base
				// setter throw.
				if(value >= Maximum)
				{
					base.Value = Maximum;
				}
				else if(value <= Minimum)
				{
					base.Value = Minimum;
				}
				else
				{
					base.Value = value;
				}
			}
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			// Any Shift, Ctrl or Alt combination is marked handled and never reaches the base
			// handler.
			if(e.Modifiers == Keys.None)
				base.OnKeyDown(e);
			else
				e.Handled = true;
		}

		private void NumericUpDownEx_ValueChanged(object sender, EventArgs e)
		{
			if(base.Value > Maximum)
			{
				base.Value = Maximum;
			}
			else if(base.Value < Minimum)
			{
				base.Value = Minimum;
			}
		}


		protected override void OnTextChanged(EventArgs e)
		{
			base.OnTextChanged (e);
			// Re-clamps after typed text changes the value.
			NumericUpDownEx_ValueChanged(this, e);
		}



		private void NumericUpDownEx_EnabledChanged(object sender, EventArgs e)
		{
			BackColor = Enabled ? SystemColors.Window : SystemColors.Control;
		}
	}
}
