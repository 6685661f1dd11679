using System.Threading;
using Quest.Toad.Db.Functions;

namespace Quest.Toad.Loading
{
	/// <summary>
	/// The core's own initialization: registers the functions that the SQL templates of the object
	/// lists call ({Quote(...)}, {Count(...)}, ...), which the browser's lists need before they
	/// read anything.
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
						new InitStep(InitPriority.StaticEnvironment, new ThreadStart(FromClauseFunction.Init))});
			}
		}
	}
}
