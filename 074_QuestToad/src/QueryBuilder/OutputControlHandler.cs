using System.Collections.Generic;

namespace Quest.Toad.QueryBuilder
{
	/// <summary>
	/// Shows a list of query messages in the output window.
	/// </summary>
	internal delegate void OutputControlHandler(object sender, List<object> errorList);
}
