using System.Collections.Generic;

namespace Quest.Toad.Doe
{
	/// <summary>
	/// The errors that keep a script from being run.
	/// </summary>
	public class ScriptErrorCollection : List<ScriptError>
	{
	}
}
