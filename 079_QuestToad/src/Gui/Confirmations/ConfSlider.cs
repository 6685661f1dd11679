using System;
using System.Diagnostics;
using System.Windows.Forms;

namespace Quest.Toad.Gui.Confirmations
{
	/// <summary>
	/// Confirmation parameter that shows a control and reports the dialog result afterwards.
	/// </summary>
	public class ConfSlider : ConfParam
	{
		/// <summary>
		/// The control is fixed at construction; only AfterShow can be replaced later.
		/// </summary>
		private readonly Control control;

		/// <summary>
		/// Called after the confirmation was shown.
		/// </summary>
		public Action<DialogResult> AfterShow;

		/// <summary>
		/// Initializes a new instance of the <see cref="ConfSlider"/> class.
		/// </summary>
		/// <param name="control">The control.</param>
		/// <param name="afterShow">The action called after showing.</param>
		public ConfSlider(Control control, Action<DialogResult> afterShow)
		{
			// Neither argument is checked for null. AfterShow is a public field, so whoever
			// invokes it must check for null.
			AfterShow = afterShow;
			this.control = control;
		}

		/// <summary>
		/// Gets the control.
		/// </summary>
		public Control Control
		{
			[DebuggerStepThrough]
			get { return control; }
		}
	}
}
