using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using Quest.Toad.Gui;
using Quest.Toad.Util;

namespace Quest.Toad.QueryBuilder
{
	/// <summary>
	/// Edits the note kept on an object (a diagram object, a database object). The note travels as
	/// XML, &lt;Notes&gt;text&lt;/Notes&gt;; an empty note is empty text, which removes it. It opens as
	/// a small tool window at the mouse unless switched to a normal window.
	/// </summary>
	public sealed class NotesForm : BaseDialogForm
	{
		private readonly TextBox editor = new TextBox();

		public NotesForm()
		{
			Text = Global.GetString(typeof(NotesForm), "Notes");
			FormBorderStyle = FormBorderStyle.SizableToolWindow;
			StartPosition = FormStartPosition.Manual;
			ClientSize = new Size(320, 180);
			editor.Multiline = true;
			editor.ScrollBars = ScrollBars.Vertical;
			editor.AcceptsReturn = true;
			editor.SetBounds(8, 8, 304, 132);
			Button ok = new Button();
			ok.Text = Global.GetString(typeof(NotesForm), "OK");
			ok.DialogResult = DialogResult.OK;
			ok.SetBounds(156, 148, 75, 24);
			Button cancel = new Button();
			cancel.Text = Global.GetString(typeof(NotesForm), "Cancel");
			cancel.DialogResult = DialogResult.Cancel;
			cancel.SetBounds(237, 148, 75, 24);
			CancelButton = cancel;
			Controls.AddRange(new Control[] { editor, ok, cancel });
		}

		/// <summary>
		/// The location of the object the note is about.
		/// </summary>
		public string TrlPath { get; set; }

		/// <summary>
		/// The note's text.
		/// </summary>
		public string Note
		{
			get { return editor.Text; }
		}

		public void SetCaption(string caption)
		{
			Text = caption;
		}

		public void SwitchToNormalWindow()
		{
			FormBorderStyle = FormBorderStyle.Sizable;
		}

		/// <summary>
		/// The XML of a note's text; empty text for no note.
		/// </summary>
		public static string CreateXml(string note)
		{
			if (string.IsNullOrEmpty(note) || note.Trim().Length == 0)
				return string.Empty;
			XmlDocument doc = new XmlDocument();
			doc.AppendChild(doc.CreateElement("Notes")).InnerText = note;
			return doc.OuterXml;
		}

		public string Xml
		{
			get { return CreateXml(editor.Text); }
			set
			{
				editor.Text = string.Empty;
				if (string.IsNullOrEmpty(value))
					return;
				XmlDocument doc = new XmlDocument();
				doc.LoadXml(value);
				editor.Text = doc.DocumentElement.InnerText;
			}
		}
	}
}
