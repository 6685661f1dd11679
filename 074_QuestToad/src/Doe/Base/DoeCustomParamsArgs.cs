using Quest.Toad.Trl;

namespace Quest.Toad.Doe.Base
{
	/// <summary>
	/// Custom arguments of an object editor that carry a value for it: the statement handed to
	/// the create-procedure editor.
	/// </summary>
	public class DoeCustomParamsArgs<T> : DoeCustomTagArgs
	{
		public T Parameters { get; set; }
	}
}
