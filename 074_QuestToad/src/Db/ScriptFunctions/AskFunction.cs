/*
 * Implements the ASK script command. It splits "variable = expression", evaluates the expression,
 * and shows its text in a Yes/No confirmation. It then stores the answer as a Boolean parameter
 * under that variable name in the context's identifiers. Text that does not match the pattern
 * raises an InformationException.
 */
using System.Data;
using Quest.Toad.Util;
using Quest.Toad.Gui.Confirmations;
using Quest.Toad.Exceptions;

namespace Quest.Toad.Db.ScriptFunctions
{
	public sealed class AskFunction : ScriptFunction
	{
		private AskFunction()
			:
			base("ASK")
		{

		}

		public override string DescribeCall(string function)
		{
			return Global.GetString(typeof(AskFunction), "ASK {variable} = {expression}- Ask the user a yes or no question (Specified as an expression). Result is stored as true or false");
		}

		/// <summary>
		/// Group 1 is a name that starts with a letter, followed by letters or digits; group 2 is
		/// the rest of the line. For example, "ok = 1 &gt; 0" gives "ok" and "1 &gt; 0". IgnoreCase
		/// lets the name use upper-case letters.
		/// </summary>
		private static System.Text.RegularExpressions.Regex parseValues = new System.Text.RegularExpressions.Regex(@"^([a-z][a-z0-9]*)\s*\=\s*(.*)$", System.Text.RegularExpressions.RegexOptions.IgnoreCase);

		public override void ImplementCall(string name, string parameters, SpecialExecuteContext context)
		{
			System.Text.RegularExpressions.Match m = parseValues.Match(parameters);
			if (m.Success)
			{
				string variable = m.Groups[1].Value;
				object answer = ScriptFunction.Evaluate(context, m.Groups[2].Value);
				// Defaults to true, so any dialog result other than No counts as yes.
				bool resultBool = true;
				IDataParameter resultP;

				System.Windows.Forms.DialogResult result = ConfirmationForm.Show(ConfirmationButtons.YesNo, Global.ApplicationTitle, (answer == null ? "{null}" : answer.ToString()));

				if (result == System.Windows.Forms.DialogResult.No)
					resultBool = false;
				// A new parameter replaces any identifier already stored under the same name.
				resultP = context.Connection.CreateParameter(null, null);
				resultP.DbType = DbType.Boolean;
				resultP.Value = resultBool;
				resultP.ParameterName = variable;
				context.Identifiers[variable] = resultP;
				context.Processing = SpecialExecuteContext.SpecialExecuteProcessing.Replace;
				context.Result = Global.GetString(typeof(AskFunction), "Set {0} to {1}", variable, context.Identifiers[variable]);
			}
			else
				throw new InformationException(Global.GetString(typeof(AskFunction), "Incorrectly formatted ask command ({0})", parameters));
		}

		public static void Init()
		{
			// The new instance is not kept here; constructing it is the only effect.
			new AskFunction();
		}
	}
}
