using System;
using System.Drawing;
using System.Windows.Forms;

using Quest.Toad.Notification;

namespace Quest.Toad.Dov
{
	/// <summary>
	/// Shown in place of a view that could not be shown: the error's message, or a note such as
	/// "no object selected".
	/// </summary>
	public class ExceptionControl : Quest.Toad.Controls.BaseUserControl
	{
		private readonly Label label = new Label();

		public ExceptionControl(string message)
		{
			label.Dock = DockStyle.Fill;
			label.TextAlign = ContentAlignment.MiddleCenter;
			Controls.Add(label);
			Dock = DockStyle.Fill;
			Message = message;
		}

		public ExceptionControl(Exception exception)
			: this(NotificationManager.PreProcessException(exception).Message)
		{
		}

		public string Message
		{
			get { return label.Text; }
			set { label.Text = value; }
		}
	}
}
