using Quest.Toad.Exceptions;
namespace Quest.Toad.ImportExport
{
	/// <summary>
	/// Exceprions raised when user confirm wizard abort action.
	/// </summary>
	public sealed class WizardAbortException: InformationException
	{
		/// <summary>
		/// Initializes instance of WizardAbortException with message.
		/// </summary>
		/// <param name="message">Information message.</param>
		public WizardAbortException(string message): base(message) {}
	}
}
