/*
 * Implements the PRINT script command. It evaluates the expression and sends the text to the
 * notification output under an "Output" category tied to the current connection. It then marks the
 * statement as ignored, so it does not continue as ordinary SQL.
 */
using System.Data;
using Quest.Toad.Util;
using Quest.Toad.Notification;
using static Quest.Toad.Notification.OutputEventArgs;

namespace Quest.Toad.Db.ScriptFunctions
{
	public sealed class PrintFunction : ScriptFunction
	{
		private PrintFunction()
			:
			base("PRINT")
		{

		}

		public override string DescribeCall(string function)
		{
			return Global.GetString(typeof(PrintFunction), "PRINT {expression} - Prints a message specified by an expression to the messages of the script execution");
		}

		public override void ImplementCall(string name, string parameters, SpecialExecuteContext context)
		{
			object obj = ScriptFunction.Evaluate(context, parameters);
			// A null value is printed as "{null}".
			NotificationManager.SendOutput(this, context.Connection.Provider.ImageIndex, new OutputCategory(Global.GetString(typeof(PrintFunction), "Output"), context.Connection, context.DbConnection), (obj == null ? "{null}" : obj.ToString()));
			// The result records the raw parameter text, not the evaluated value.
			context.Result = parameters;
			context.Processing = SpecialExecuteContext.SpecialExecuteProcessing.Ignore;
		}

		public static void Init()
		{
			new PrintFunction();
		}
	}
}
