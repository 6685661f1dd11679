/*
 * A dialog that collects the target file, a text encoding and a flag for the XML declaration. The
 * caller reads the choices through FileDlgFileName, Encoding and AddXmlDeclaration once the dialog
 * returns OK. OK only closes the dialog once a file name is present, and opens the Browse dialog
 * first if the name is empty.
 */
using System;
using System.Text;
using System.Windows.Forms;
using Quest.Toad.Gui;
using Quest.Toad.Util;

namespace Quest.Toad.ScriptResults
{
	/// <summary>
	/// Asks for the file an XML value is saved to, its encoding and whether an XML declaration
	/// naming that encoding goes first.
	/// </summary>
	public class SaveXmlFileWithEncodingTagDialog : BaseDialogForm
	{
		private readonly TextBox fileName = new TextBox();
		private readonly ComboBox encodings = new ComboBox();
		private readonly CheckBox addXmlDeclaration = new CheckBox();

		public SaveXmlFileWithEncodingTagDialog()
		{
			Text = Global.GetString(typeof(SaveXmlFileWithEncodingTagDialog), "Save XML");
			TableLayoutPanel table = new TableLayoutPanel();
			table.Dock = DockStyle.Fill;
			// Three columns per row: a label, the input, and the Browse button. The encoding list
			// spans the last two columns.
			table.ColumnCount = 3;
			Button browse = new Button();
			browse.Text = "...";
			browse.Width = 30;
			browse.Click += new EventHandler(browse_Click);
			table.Controls.Add(new Label { Text = Global.GetString(typeof(SaveXmlFileWithEncodingTagDialog), "File"), AutoSize = true });
			fileName.Dock = DockStyle.Fill;
			table.Controls.Add(fileName);
			table.Controls.Add(browse);
			table.Controls.Add(new Label { Text = Global.GetString(typeof(SaveXmlFileWithEncodingTagDialog), "Encoding"), AutoSize = true });
			encodings.DropDownStyle = ComboBoxStyle.DropDownList;
			encodings.Dock = DockStyle.Fill;
			foreach (EncodingInfo info in Encoding.GetEncodings())
			{
				// EncodingInfo.Name values are the names that Encoding.GetEncoding accepts, so the
				// Encoding property can resolve any entry in the list.
				encodings.Items.Add(info.Name);
			}
			// Selects UTF-8 by default, because its WebName appears among the names listed above.
			encodings.SelectedItem = Encoding.UTF8.WebName;
			table.Controls.Add(encodings);
			table.SetColumnSpan(encodings, 2);
			addXmlDeclaration.Text = Global.GetString(typeof(SaveXmlFileWithEncodingTagDialog), "Add XML declaration");
			addXmlDeclaration.Checked = true;
			addXmlDeclaration.AutoSize = true;
			// An empty label fills the first column, which places the check box under the inputs.
			table.Controls.Add(new Label());
			table.Controls.Add(addXmlDeclaration);

			FlowLayoutPanel buttons = new FlowLayoutPanel();
			buttons.Dock = DockStyle.Bottom;
			buttons.FlowDirection = FlowDirection.RightToLeft;
			buttons.Height = 36;
			Button cancel = new Button();
			cancel.Text = Global.GetString(typeof(SaveXmlFileWithEncodingTagDialog), "Cancel");
			cancel.DialogResult = DialogResult.Cancel;
			Button ok = new Button();
			ok.Text = Global.GetString(typeof(SaveXmlFileWithEncodingTagDialog), "OK");
			ok.Click += new EventHandler(ok_Click);
			buttons.Controls.Add(cancel);
			buttons.Controls.Add(ok);
			AcceptButton = ok;
			CancelButton = cancel;
			// The table is added before the button panel so it is docked last and fills the space
			// above the buttons.
			Controls.Add(table);
			Controls.Add(buttons);
			ClientSize = new System.Drawing.Size(420, 130);
		}

		public string FileDlgInitialDirectory { get; set; }

		public string FileDlgFileName
		{
			get { return fileName.Text; }
			set { fileName.Text = value; }
		}

		public Encoding Encoding
		{
			// Falls back to UTF-8 when nothing is selected.
			get { return encodings.SelectedItem != null ? Encoding.GetEncoding((string)encodings.SelectedItem) : Encoding.UTF8; }
		}

		public bool AddXmlDeclaration
		{
			get { return addXmlDeclaration.Checked; }
			set { addXmlDeclaration.Checked = value; }
		}

		private void browse_Click(object sender, EventArgs e)
		{
			using (SaveFileDialog dialog = new SaveFileDialog())
			{
				dialog.Filter = Global.GetString(typeof(SaveXmlFileWithEncodingTagDialog), "XML files (*.xml)|*.xml|All files (*.*)|*.*");
				// The starting folder comes from FileDlgInitialDirectory, and the current text is
				// used as the suggested file name.
				dialog.InitialDirectory = FileDlgInitialDirectory;
				dialog.FileName = fileName.Text;
				if (dialog.ShowDialog(this) == DialogResult.OK)
				{
					fileName.Text = dialog.FileName;
				}
			}
		}

		private void ok_Click(object sender, EventArgs e)
		{
			// An empty name opens the Browse dialog first. If the user cancels it, the name stays
			// empty and the dialog stays open.
			if (fileName.Text.Length == 0)
			{
				browse_Click(sender, e);
			}
			if (fileName.Text.Length > 0)
			{
				DialogResult = DialogResult.OK;
			}
		}
	}
}
