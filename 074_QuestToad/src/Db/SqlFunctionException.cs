/*
 * Message-only InformationException subtype; its base sets the information icon and generic
 * confirmation.
 */
using Quest.Toad.Exceptions;

namespace Quest.Toad.Db
{
	public class SqlFunctionException : InformationException
	{
		public SqlFunctionException(string message): base(message) { }
	}
}
