using System.Collections.Generic;
using System.Workflow.ComponentModel.Compiler;

using Quest.Toad.Automation;
using Quest.Toad.Util;

namespace Quest.Toad.Workflow.Activities.Database
{
	/// <summary>
	/// A report step checks its row count variable (see BaseRowCountActivityValidator).
	/// </summary>
	public sealed class ToadReportActivityValidator : BaseRowCountActivityValidator
	{
	}
}
