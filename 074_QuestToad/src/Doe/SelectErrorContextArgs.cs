using System;

namespace Quest.Toad.Doe
{
	/// <summary>
	/// One place of an error the user chose; a handler that shows it itself sets Handled.
	/// </summary>
	public class SelectErrorContextArgs : EventArgs
	{
		private readonly ErrorContext context;
		private readonly ScriptError error;

		public SelectErrorContextArgs(ErrorContext context, ScriptError error)
		{
			this.context = context;
			this.error = error;
		}

		public ErrorContext Context
		{
			get { return context; }
		}

		public ScriptError Error
		{
			get { return error; }
		}

		public bool Handled { get; set; }
	}
}
