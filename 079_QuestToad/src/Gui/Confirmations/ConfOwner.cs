namespace Quest.Toad.Gui.Confirmations
{
	using System.Windows.Forms;

	/// <summary>
	/// The control used as owner.
	/// </summary>
	public class ConfOwner : ConfParam
	{
		private Control control = null;
		/// <summary>
		/// The owner control given at construction. Nothing here checks it for null.
		/// </summary>
		public Control Control
		{
			get { return control; }
		}

		/// <summary>
		/// Initialize new instance of ConfOwner class.
		/// </summary>
		public ConfOwner(System.Windows.Forms.Control control)
		{
			this.control = control;
		}
	}
}
