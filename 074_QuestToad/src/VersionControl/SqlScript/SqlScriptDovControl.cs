using System.Windows.Forms;
using Quest.Toad.Controls;
using Quest.Toad.Editor;
using Quest.Toad.Trl;
using Quest.Toad.Util;

namespace Quest.Toad.VersionControl.SqlScript
{
	/// <summary>
	/// The "Script" view of a version-controlled SQL script: its text, read only.
	/// </summary>
	public sealed class SqlScriptDovControl : BaseUserControl
	{
		private readonly EditorControl editorControl = new EditorControl();

		public SqlScriptDovControl()
		{
			editorControl.Dock = DockStyle.Fill;
			Controls.Add(editorControl);
		}

		/// <summary>The view's trl, one level below the script, shows the script's source.</summary>
		public static ITrl CreateTrl(SqlScriptTrl script)
		{
			ShowTrl trl = new ShowTrl(script.Location + "/Script", script.Connection, (showTrl, oldControl) => CreateControl(script, oldControl));
			trl.Name = Global.GetString(typeof(SqlScriptDovControl), "Script");
			return trl;
		}

		private static Control CreateControl(SqlScriptTrl script, Control oldControl)
		{
			SqlScriptDovControl control = oldControl as SqlScriptDovControl ?? new SqlScriptDovControl();
			control.editorControl.Connection = script.Connection;
			control.editorControl.LoadString(script.Source ?? string.Empty);
			control.editorControl.ReadOnly = true;
			return control;
		}
	}
}
