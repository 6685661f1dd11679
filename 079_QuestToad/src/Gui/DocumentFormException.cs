using Quest.Toad.Exceptions;

namespace Quest.Toad.Gui {
	///<summary>
	/// An exception for all DocumentForm implementors
	///</summary>
	public sealed class DocumentFormException : BaseException {
		///<summary>
		/// Constructor
		///</summary>
		public DocumentFormException(string message) : base(message) { }
		///<summary>
		/// Constructor
		///</summary>
		public DocumentFormException(string message, System.Exception innerException) : base(message, innerException) { }
	}
}
