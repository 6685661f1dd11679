using System.Threading;
using Quest.Toad.Db.Functions;
using Quest.Toad.Db.ScriptFunctions;

namespace Quest.Toad.Loading
{
	/// <summary>
	/// The core's own initialization: registers the functions that the SQL templates of the object
	/// lists call ({Quote(...)}, {Count(...)}, ...), which the browser's lists need before they
	/// read anything, and the script commands a script runs from its "-- TOAD:" comments (ASK,
	/// PRINT, SET, SLEEP, FILE, GROUPBY, COMMIT, ROLLBACK).
	/// </summary>
	internal class CoreInit : IAssemblyInit
	{
		public InitSteps GetInitializationSteps
		{
			get
			{
				return new InitSteps(new IInitStep[]
					{new InitStep(InitPriority.StaticEnvironment, new ThreadStart(QuoteFunction.Init)),
						new InitStep(InitPriority.StaticEnvironment, new ThreadStart(StringQuoteFunction.Init)),
						new InitStep(InitPriority.StaticEnvironment, new ThreadStart(UnquoteFunction.Init)),
						new InitStep(InitPriority.StaticEnvironment, new ThreadStart(CountFunction.Init)),
						new InitStep(InitPriority.StaticEnvironment, new ThreadStart(FilterFunction.Init)),
						new InitStep(InitPriority.StaticEnvironment, new ThreadStart(FormatFunction.Init)),
						new InitStep(InitPriority.StaticEnvironment, new ThreadStart(FromClauseFunction.Init)),
						new InitStep(InitPriority.StaticEnvironment, new ThreadStart(AskFunction.Init)),
						new InitStep(InitPriority.StaticEnvironment, new ThreadStart(CommitFunction.Init)),
						new InitStep(InitPriority.StaticEnvironment, new ThreadStart(FileFunction.Init)),
						new InitStep(InitPriority.StaticEnvironment, new ThreadStart(GroupByFunction.Init)),
						new InitStep(InitPriority.StaticEnvironment, new ThreadStart(PrintFunction.Init)),
						new InitStep(InitPriority.StaticEnvironment, new ThreadStart(RollbackFunction.Init)),
						new InitStep(InitPriority.StaticEnvironment, new ThreadStart(SetFunction.Init)),
						new InitStep(InitPriority.StaticEnvironment, new ThreadStart(SleepFunction.Init))});
			}
		}
	}
}
