using System;
using System.Windows.Forms;

namespace Quest.Toad.Doe
{
	/// <summary>
	/// A reason an editor's script cannot run yet, with the places in the editor to fix it.
	/// </summary>
	public class ScriptError
	{
		private readonly string title;
		private readonly string description;
		private readonly ErrorContextCollection context = new ErrorContextCollection();

		public ScriptError(string title, string description)
		{
			this.title = title;
			this.description = description;
		}

		public ScriptError(string title, string description, Control page, Control control)
			: this(title, description, page, control, null)
		{
		}

		/// <summary>
		/// An error on a control of a page; extraContext narrows it (a property name, a node, a
		/// list index).
		/// </summary>
		public ScriptError(string title, string description, Control page, Control control, object extraContext)
			: this(title, description)
		{
			if (page != null)
				context.Add(new ErrorContext(page, null));
			if (control != null)
				context.Add(new ErrorContext(control, extraContext));
		}

		public string Title
		{
			get { return title; }
		}

		public string Description
		{
			get { return description; }
		}

		public ErrorContextCollection Context
		{
			get { return context; }
		}

		public override string ToString()
		{
			return title;
		}
	}
}
