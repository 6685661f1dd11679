using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using Quest.Toad.Gui;
using Quest.Toad.Util;

namespace Quest.Toad.QueryBuilder
{
	/// <summary>
	/// Edits the note kept on a diagram object. The note travels as XML, &lt;Notes&gt;text&lt;/Notes&gt;;
	/// an empty note is empty text, which removes it.
	/// </summary>
	public sealed class NotesForm : BaseDialogForm
	{
		private readonly TextBox editor = new TextBox();

		public NotesForm()
		{
			Text = Global.GetString(typeof(NotesForm), "Notes");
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

		public string Xml
		{
			get
			{
				if (editor.Text.Trim().Length == 0)
					return string.Empty;
				XmlDocument doc = new XmlDocument();
				doc.AppendChild(doc.CreateElement("Notes")).InnerText = editor.Text;
				return doc.OuterXml;
			}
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
