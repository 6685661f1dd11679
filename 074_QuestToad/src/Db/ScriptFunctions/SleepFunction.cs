using System.Data;
using System.Text;
using System.Threading;
using Quest.Toad.Util;

namespace Quest.Toad.Db.ScriptFunctions
{
	/// <summary>
	/// Script command SLEEP, which blocks the script thread for whole seconds.
	/// </summary>
	public sealed class SleepFunction: ScriptFunction
	{
		private SleepFunction(): base("SLEEP")
		{}

		/// <summary>
		/// Describes how the function works.
		/// </summary>
		/// <param name="function">The function that was passed in</param>
		/// <returns>The description</returns>
		public override string DescribeCall(string function)
		{
			return Global.GetString(this.GetType(), "Sleep {expression} - Sleep for specified number of seconds");
		}

		/// <summary>
		/// Performs the specified function.
		/// </summary>
		/// <param name="name"></param>
		/// <param name="parameters"></param>
		/// <param name="context"></param>
		public override void ImplementCall(string name, string parameters, SpecialExecuteContext context)
		{
			int result;
			// A value that is not an integer is ignored without sleeping; negative values other
			// than -1 make Thread.Sleep throw, and -1 second becomes -1000 ms.
			if (int.TryParse(ScriptFunction.Evaluate(context, parameters) + "", out result))
			{
				Thread.Sleep(1000*result);
			}
			// Set only if no exception occurs, marking the command as handled.
			context.Processing = SpecialExecuteContext.SpecialExecuteProcessing.Ignore;
		}

		public static void Init()
		{
			// The constructor is private, so it is called only here; the instance is dropped, so
			// registration presumably happens in the ScriptFunction base constructor.
			new SleepFunction();
		}
	}
}
