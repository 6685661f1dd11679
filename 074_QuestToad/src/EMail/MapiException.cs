using System;

namespace Quest.Toad.EMail
{

	[Serializable()]
    public sealed class MapiException : ApplicationException
	{
		Mapi.ReturnValue returnValue;
		string message;

		public MapiException()
		{
		}

		public MapiException(string message) : base(message)
		{
			this.message = message;
		}

		/// <summary>
		/// Captures the error text and return value from the Mapi instance; the base message stays
		/// the default because nothing is passed to base.
		/// </summary>
		public MapiException(Mapi mapi)
		{
            message = mapi.Error;
			returnValue = mapi.ErrorValue;
		}

		/// <summary>
		/// Replaces the base message with "text (returnValue)". When built through the string
		/// constructor, returnValue keeps its default.
		/// </summary>
		public override string Message
		{
			get {return string.Format("{0} ({1})", message, returnValue);}
		}
	}
}
