using System;

namespace Quest.Toad.Exceptions
{
	/// <summary>
	/// Stops an operation without an error being shown: the user already knows why (cancelled,
	/// message shown, data not available).
	/// </summary>
	[Serializable]
	public class IgnoredException : BaseException
	{
		public IgnoredException()
		{
		}

		public IgnoredException(string message)
			: base(message)
		{
		}

		public IgnoredException(string message, Exception innerException)
			: base(message, innerException)
		{
		}
	}
}
