using System.Collections.Generic;

namespace Quest.Toad.Doe
{
	/// <summary>
	/// The places (page, control, property) an error points at.
	/// </summary>
	public class ErrorContextCollection : List<ErrorContext>
	{
	}
}
