/*
 * Handles the script command "SET name = expression". It parses the text and evaluates the
 * right-hand side. It then stores the result as a typed database parameter in the execution
 * context's identifier table, under that variable name, and reports the assignment as the
 * command's result text.
 */
using System;
using System.Text.RegularExpressions;
using System.Data;
using Quest.Toad.Exceptions;
using Quest.Toad.Util;

namespace Quest.Toad.Db.ScriptFunctions
{
    public sealed class SetFunction : ScriptFunction
    {
        /// <summary>
        /// The name must start with a letter and go on with letters or digits, matched in any case;
        /// everything after "=" is the expression. For example, "x1 = 2+3" gives variable "x1" and
        /// expression "2+3".
        /// </summary>
        private static Regex parseValues = new Regex(@"^([a-z][a-z0-9]*)\s*\=\s*(.*)$", RegexOptions.IgnoreCase);

        /// <summary>
        /// Private, so Init is the only place an instance is created.
        /// </summary>
        private SetFunction() : base("SET")
        {
        }

        public override string DescribeCall(string function)
        {
            return Global.GetString(typeof(SetFunction), "SET {variable} = {expression} - Set variable to a value");
        }

        public override bool ThreadSafe
        {
            get { return true; }
        }

        public override void ImplementCall(string name, string parameters, SpecialExecuteContext context)
        {
            Match m = parseValues.Match(parameters);

            if (m.Success)
            {
                string variable = m.Groups[1].Value;

                IDataParameter param = context.Connection.CreateParameter(null, null);
                object value = Evaluate(context, m.Groups[2].Value);

                // The DbType follows the evaluated value's runtime type. A null value, or any type
                // other than int, double or bool, becomes String.
                if (value == null)
                    param.DbType = DbType.String;
                else if (value is int)
                    param.DbType = DbType.Int32;
                else if (value is double)
                    param.DbType = DbType.Double;
                else if (value is bool)
                    param.DbType = DbType.Boolean;
                else
                    param.DbType = DbType.String;

                param.Value = value;
                // The parameter name is built from ":" plus the variable and passed through the
                // connection's ParameterName.
                param.ParameterName = context.Connection.ParameterName(":" + variable);

                // Setting a name again overwrites the earlier parameter.
                context.Identifiers[variable] = param;

                // Replace processing, with Result set to a message such as "Set x1 to 5" when the
                // expression yields 5.
                context.Processing = SpecialExecuteContext.SpecialExecuteProcessing.Replace;
                context.Result = Global.GetString(typeof(SetFunction), "Set {0} to {1}", variable, context.Identifiers[variable].Value);
            }
            else
                throw new InformationException(Global.GetString(typeof(SetFunction), "Incorrectly formatted set command ({0})", parameters));
        }

        public static void Init()
        {
            new SetFunction();
        }
    }
}
