/*
 * Defines the ROLLBACK script function. When it is called, it rolls back the context's connection
 * and replaces the call's output with a localized success message.
 */
using Quest.Toad.Util;

namespace Quest.Toad.Db.ScriptFunctions
{
	/// <summary>
	/// Rolls back transactions in TOAD connection pool
	/// </summary>
	public sealed class RollbackFunction : ScriptFunction
	{
		/// <summary>
		/// The constructor is private, so instances come only from Init, which builds one and keeps
		/// no reference to it.
		/// </summary>
		private RollbackFunction() : base("ROLLBACK")
		{
		}

		public override string DescribeCall(string function)
		{
			return Global.GetString(typeof(RollbackFunction), "ROLLBACK - Rollback all transactions in TOAD:s connection pool");
		}

        public override bool ThreadSafe
        {
            get
            {
                return true;
            }
        }

		public override void ImplementCall(string name, string parameters, SpecialExecuteContext context)
		{
            // The call is marked Replace before the rollback. If Rollback throws, Result is never
            // set.
            context.Processing = SpecialExecuteContext.SpecialExecuteProcessing.Replace;
		    context.Connection.Rollback();
            context.Result = Global.GetString(typeof(RollbackFunction), "Rollback successfull");
		}
		
		public static void Init()
		{
			new RollbackFunction();
		}
	}
}
