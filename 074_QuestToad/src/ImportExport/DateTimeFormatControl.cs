using System;
using System.Windows.Forms;
using Quest.Toad.Util;

namespace Quest.Toad.ImportExport
{
	/// <summary>A .NET date and time format for exported values, with the current time shown in it.</summary>
	public class DateTimeFormatControl : UserControl
	{
		private readonly TextBox formatBox = new TextBox();
		private readonly Label example = new Label();

		public DateTimeFormatControl()
		{
			formatBox.Dock = DockStyle.Top;
			example.Dock = DockStyle.Top;
			Controls.Add(example);
			Controls.Add(formatBox);
			Height = 50;
			formatBox.TextChanged += delegate
			{
				try
				{
					example.Text = DateTime.Now.ToString(formatBox.Text);
				}
				catch (FormatException ex)
				{
					example.Text = Global.GetString(typeof(DateTimeFormatControl), "Wrong format - {0}", ex.Message);
				}
			};
		}

		/// <summary>Empty for the default format.</summary>
		public string FormatString
		{
			get { return formatBox.Text; }
			set { formatBox.Text = value ?? string.Empty; }
		}
	}
}
