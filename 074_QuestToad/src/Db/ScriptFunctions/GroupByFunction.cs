/*
 * Parses the argument of a GROUPBY script call into a list of group-by expressions and stores it
 * on the execution context under "_GroupBy", where a later step can read it for the next result.
 * ImplementCall scans the parameters one character at a time. Flags track whether it is inside a
 * quoted or bracketed name, or waiting for the comma that must follow one. The list lives in the
 * context's ExtraProperties, so repeated calls on the same context add to it rather than replace
 * it.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Quest.Toad.Exceptions;
using Quest.Toad.Util;

namespace Quest.Toad.Db.ScriptFunctions
{
    public sealed class GroupByFunction : ScriptFunction
    {
        /// <summary>
        /// Private, so instances come only from Init; the name passed to the base class is
        /// "GROUPBY".
        /// </summary>
        private GroupByFunction()
            : base("GROUPBY")
        { }

        public override string DescribeCall(string function)
        {
            return Global.GetString(typeof(GroupByFunction),  "GROUPBY {expressions} - Set columns that you should group by from the start in the next result");
        }

        public override void ImplementCall(string name, string parameters, SpecialExecuteContext context)
        {
            StringBuilder sb = new StringBuilder();
            // textInProgess is true inside a quoted or bracketed name, and waitingToEnd is true
            // after that name closes until the next comma; textEnd holds the character that will
            // close the current name.
            bool textInProgess = false;
            bool waitingToEnd = false;
            char textEnd = '\'';

            //groupByList with list of Group By clausule. If not exists than create.
            List<string> groupByList;

            if (!context.ExtraProperties.ContainsKey("_GroupBy"))
                context.ExtraProperties["_GroupBy"] = groupByList = new List<string>();
            else
                groupByList = (List<string>)context.ExtraProperties["_GroupBy"];

            //loop for entire input parameter
            foreach (char ch in parameters)
            {
                if (textInProgess)
                {
                    if (ch == textEnd)
                    {
                        textEnd = '\'';
                        // Quoted or bracketed text is added exactly as written, without trimming,
                        // and an empty pair such as '' adds an empty string.
                        groupByList.Add(sb.ToString());
                        sb = new StringBuilder();
                        textInProgess = false;
                        waitingToEnd = true;
                    }
                    else
                    {
                        sb.Append(ch);
                    }
                }
                else if (waitingToEnd)
                {
                    if (ch == ',')
                    {
                        waitingToEnd = false;
                    }
                    else if (!Char.IsWhiteSpace(ch))
                    {
                        throw new InformationException(Global.GetString(typeof(GroupByFunction),  "Invalid GROUPBY expression"));
                    }
                }
                else if (ch == '\'' || ch == '"')
                {
                    // A quote may only start an item, so text such as ab'c' is an error;
                    // whitespace before the quote is allowed.
                    if (sb.ToString().Trim().Length > 0)
                        throw new InformationException(Global.GetString(typeof(GroupByFunction),  "Invalid GROUPBY expression"));
                    sb = new StringBuilder();
                    textEnd = ch;
                    textInProgess = true;
                }
                else if (ch == '[')
                {
                    // The same rule applies to brackets, and a quote character inside brackets is
                    // kept as ordinary text.
                    if (sb.ToString().Trim().Length > 0)
                        throw new InformationException(Global.GetString(typeof(GroupByFunction),  "Invalid GROUPBY expression"));
                    sb = new StringBuilder();
                    textEnd = ']';
                    textInProgess = true;
                }
                else if (ch == ',')
                {
                    // Example: for col1, 'my col' , [x] this adds col1 at the first comma, then
                    // adds my col and x when their closing characters arrive, leaving nothing for
                    // the end.
                    string tmp = sb.ToString().Trim();
                    if (tmp.Length > 0)
                    {
                        groupByList.Add(tmp);
                        sb = new StringBuilder();
                    }
                    else
                    {
                        // A leading comma, or two commas with only whitespace between them, is
                        // rejected.
                        throw new InformationException(Global.GetString(typeof(GroupByFunction),  "Invalid GROUPBY expression"));
                    }
                }
                else
                {
                    sb.Append(ch);
                }
            }
            
            // An unclosed quote or bracket fails the call, but items this call already added stay
            // in the shared list.
            if (textInProgess)
            {
                throw new InformationException(Global.GetString(typeof(GroupByFunction),  "Invalid GROUPBY expression"));
            }
            
            //adding last Group By clausule to groupByList
            string str = sb.ToString().Trim();
            // A trailing comma leaves an empty buffer, which is skipped here without an error.
            if (str.Length > 0)
            {
                groupByList.Add(str);
            }
            
            // Sets the processing mode to Ignore only after parsing succeeds, because every error
            // path above throws before this line.
            context.Processing = SpecialExecuteContext.SpecialExecuteProcessing.Ignore;
        }

        public static void Init()
        {
            new GroupByFunction();
        }
    }
}
