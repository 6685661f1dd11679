using System.Collections.Generic;
using ActiproSoftware.SyntaxEditor;
using ActiproSoftware.SyntaxEditor.Commands;
using Quest.Toad.Db;

namespace Quest.Toad.Editor.Commands
{
	/// <summary>
	/// Lists the script functions (Db.ScriptFunction) under the caret; choosing one puts its name in place of the word being
	/// typed.
	/// </summary>
	public sealed class InvokeScriptFunctionListCommand : EditCommand
	{
		public override void Execute(EditCommandContext context)
		{
			IntelliPromptMemberList memberList = context.SyntaxEditor.IntelliPrompt.MemberList;
			memberList.Abort();
			memberList.Clear();
			List<string> names = new List<string>(ScriptFunction.AvailableFunctions);
			names.Sort();
			foreach (string name in names)
			{
				memberList.Add(new IntelliPromptMemberListItem(name, 0));
			}
			memberList.Show();
		}
	}
}
