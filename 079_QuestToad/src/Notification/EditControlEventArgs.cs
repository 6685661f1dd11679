using System;
using System.Windows.Forms;
using Quest.Toad.Gui;

namespace Quest.Toad.Notification
{
	///<summary>
	/// A focus event: the control (or document) that became current and its editing services
	///</summary>
	public sealed class EditControlEventArgs : EventArgs
	{
		///<summary>
		/// The control that has focus
		///</summary>
		public readonly Control Control;
		///<summary>
		/// Object providing editing services for the control, may be null
		///</summary>
		public readonly IEditControl EditControl;
		///<summary>
		/// Constructor
		///</summary>
		public EditControlEventArgs(Control control, IEditControl editControl)
		{
			Control = control;
			EditControl = editControl;
		}
	}
}
