/*
 * Provides the COMMIT script function, which commits the connection held by the execute context
 * and sets Result to a localized confirmation message. The constructor is private, so Init is the
 * only way to build it.
 */
using Quest.Toad.Util;

namespace Quest.Toad.Db.ScriptFunctions
{
    public sealed class CommitFunction : ScriptFunction
    {
        private CommitFunction()
            : base("COMMIT")
        {
        }

        public override string DescribeCall(string function)
        {
            return Global.GetString(typeof(CommitFunction),
                "COMMIT - Commits all transactions in TOAD:s connection pool");
        }

        public override bool ThreadSafe
        {
            get { return true; }
        }

        public override void ImplementCall(string name, string parameters, SpecialExecuteContext context)
        {// Process command
            // The name and parameters are not used, so anything passed after COMMIT has no effect.
            context.Processing = SpecialExecuteContext.SpecialExecuteProcessing.Replace;
            context.Connection.Commit();
            context.Result = Global.GetString(typeof(CommitFunction),
                "Commit successfull");
        }

        public static void Init()
        {
            new CommitFunction();
        }
    }
}
