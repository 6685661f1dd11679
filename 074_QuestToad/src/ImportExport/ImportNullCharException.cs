using Quest.Toad.Exceptions;
namespace Quest.Toad.ImportExport
{
    /// <summary>
    /// Exceptions raised when import null char error occured
    /// </summary>
    public sealed class ImportNullCharException : InformationException
    {
        /// <summary>
        /// Initializes instance of import null char exception with message.
        /// </summary>
        /// <param name="message">Information message.</param>
        public ImportNullCharException(string message) : base(message) { }
    }
}
