using Quest.Toad.Editor;

namespace Quest.Toad.Util
{
	/// <summary>
	/// Finds the document that SQL is sent to: a new SQL editor, or the active SQL document (else
	/// the last opened editor, else a new one).
	/// </summary>
	public static class SqlDocument
	{
		public static ISqlDocument NewSqlDocument()
		{
			return EditorForm.NewEditorForm();
		}

		public static ISqlDocument GetSqlDocument()
		{
			ISqlDocument active = Global.MainForm.ActiveDocument as ISqlDocument;
			if (active != null)
			{
				return active;
			}
			EditorForm editor = null;
			foreach (object document in Global.MainForm.Documents)
			{
				if (document is EditorForm)
				{
					editor = (EditorForm)document;
				}
			}
			if (editor == null)
			{
				return NewSqlDocument();
			}
			Global.MainForm.ActiveDocument = editor;
			return editor;
		}
	}
}
