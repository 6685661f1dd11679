using System;

namespace Quest.Toad.Db
{
	/// <summary>
	/// Something that runs a script in the background and can be cancelled.
	/// </summary>
	public interface IScriptExecuteEngine
	{
		bool IsCancelled { get; }

		void Cancel();
	}
}
