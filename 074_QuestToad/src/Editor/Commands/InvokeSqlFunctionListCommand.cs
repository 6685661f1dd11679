using System.Collections.Generic;
using ActiproSoftware.SyntaxEditor;
using ActiproSoftware.SyntaxEditor.Commands;
using Quest.Toad.Db;

namespace Quest.Toad.Editor.Commands
{
	/// <summary>
	/// Lists the SQL functions (Db.SqlFunction) under the caret; choosing one puts its name in place of the word being
	/// typed.
	/// </summary>
	public sealed class InvokeSqlFunctionListCommand : EditCommand
	{
		public override void Execute(EditCommandContext context)
		{
			IntelliPromptMemberList memberList = context.SyntaxEditor.IntelliPrompt.MemberList;
			memberList.Abort();
			memberList.Clear();
			List<string> names = new List<string>(SqlFunction.AvailableFunctions);
			names.Sort();
			foreach (string name in names)
			{
				memberList.Add(new IntelliPromptMemberListItem(name, 0));
			}
			memberList.Show();
		}
	}
}
