using System.Collections.Generic;
using System.Windows.Forms;
using Quest.Toad.Db;
using Quest.Toad.Gui;
using Quest.Toad.Util;

namespace Quest.Toad.Editor
{
	/// <summary>
	/// Asks which editor a script goes to: one of the open editors on the connection (database
	/// scripts left out) or a new editor.
	/// </summary>
	public class SelectEditorForm : BaseDialogForm
	{
		private readonly ListBox list = new ListBox();
		private readonly List<EditorForm> editors = new List<EditorForm>();

		private SelectEditorForm(IConnection connection)
		{
			Text = Global.GetString(typeof(SelectEditorForm), "Select Editor");
			list.Dock = DockStyle.Fill;
			list.Items.Add(Global.GetString(typeof(SelectEditorForm), "(New editor)"));
			foreach (DocumentForm document in Global.MainForm.Documents)
			{
				EditorForm editor = document as EditorForm;
				if (editor != null && editor.Connection == connection && !editor.DatabaseScript)
				{
					editors.Add(editor);
					list.Items.Add(editor.DocumentCaption());
				}
			}
			list.SelectedIndex = 0;
			list.DoubleClick += delegate { DialogResult = DialogResult.OK; };
			FlowLayoutPanel buttons = new FlowLayoutPanel();
			buttons.Dock = DockStyle.Bottom;
			buttons.FlowDirection = FlowDirection.RightToLeft;
			buttons.Height = 36;
			Button cancel = new Button();
			cancel.Text = Global.GetString(typeof(SelectEditorForm), "Cancel");
			cancel.DialogResult = DialogResult.Cancel;
			Button ok = new Button();
			ok.Text = Global.GetString(typeof(SelectEditorForm), "OK");
			ok.DialogResult = DialogResult.OK;
			buttons.Controls.Add(cancel);
			buttons.Controls.Add(ok);
			AcceptButton = ok;
			CancelButton = cancel;
			Controls.Add(list);
			Controls.Add(buttons);
			ClientSize = new System.Drawing.Size(320, 220);
		}

		public static EditorForm SelectEditor(IConnection connection)
		{
			return SelectEditor(connection, false);
		}

		/// <summary>
		/// The editor chosen (a new one on the connection for "(New editor)"), or null when the
		/// user cancels. With askAlways false and no editor open on the connection, a new editor
		/// is made without asking.
		/// </summary>
		public static EditorForm SelectEditor(IConnection connection, bool askAlways)
		{
			using (SelectEditorForm form = new SelectEditorForm(connection))
			{
				if (form.editors.Count > 0 || askAlways)
				{
					if (form.ShowDialog(Global.MainForm) != DialogResult.OK)
						return null;
					if (form.list.SelectedIndex > 0)
						return form.editors[form.list.SelectedIndex - 1];
				}
			}
			EditorForm editorForm = EditorForm.NewEditorForm();
			editorForm.Connection = connection;
			return editorForm;
		}
	}
}
