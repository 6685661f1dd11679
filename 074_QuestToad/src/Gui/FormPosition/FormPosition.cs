using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Quest.Toad.Util;

namespace Quest.Toad.Gui.FormPosition
{
	/// <summary>
	/// Remembers where its form was: the bounds and state at closing are kept in the settings
	/// (under SettingsName, or the form's type name) and given back when the form loads.
	/// </summary>
	[Designer(typeof(FormPositionDesigner))]
	public class FormPosition : Component, ISupportInitialize
	{
		private Form form;
		private string settingsName;

		public FormPosition()
		{
		}

		public FormPosition(IContainer container)
		{
			if (container != null)
				container.Add(this);
		}

		public Form Form
		{
			get { return form; }
			set
			{
				if (form != null)
				{
					form.Load -= new EventHandler(Form_Load);
					form.FormClosing -= new FormClosingEventHandler(Form_FormClosing);
				}
				form = value;
				if (form != null)
				{
					form.Load += new EventHandler(Form_Load);
					form.FormClosing += new FormClosingEventHandler(Form_FormClosing);
				}
			}
		}

		/// <summary>Key in the settings; the form's type name when null.</summary>
		public string SettingsName
		{
			get { return settingsName; }
			set { settingsName = value; }
		}

		private string Key
		{
			get { return "FormPosition:" + (settingsName ?? form.GetType().FullName); }
		}

		private void Form_Load(object sender, EventArgs e)
		{
			if (Global.Settings == null || !(Global.Settings.FormBounds[Key] is Rectangle))
				return;
			Rectangle bounds = (Rectangle)Global.Settings.FormBounds[Key];
			// Only bounds that are still on a screen are restored.
			if (Screen.FromRectangle(bounds).WorkingArea.IntersectsWith(bounds))
			{
				form.StartPosition = FormStartPosition.Manual;
				form.Bounds = bounds;
			}
		}

		private void Form_FormClosing(object sender, FormClosingEventArgs e)
		{
			if (Global.Settings != null && form.WindowState == FormWindowState.Normal)
				Global.Settings.FormBounds[Key] = form.Bounds;
		}

		public void BeginInit()
		{
		}

		public void EndInit()
		{
		}
	}
}
