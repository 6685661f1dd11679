using System;

namespace Quest.Shared.Log
{
	/// <summary>
	/// Provides an interface for log writing.
	/// </summary>
	public interface ILogHelper
	{
		/// <summary>
		/// Writes a message to the log at an Information level priority.
		/// </summary>
		/// <param name="message">The message to write to the log.</param>
		void WriteInfoToLog(string message);

		/// <summary>
		/// Writes a message to the log at a Warning level priority.
		/// </summary>
		/// <param name="message">The message to write to the log.</param>
		void WriteWarningToLog(string message);

		/// <summary>
		/// Writes a message to the log at an Error level priority.
		/// </summary>
		/// <param name="ex">The Exception to write to the log.</param>
		void WriteErrorToLog(Exception ex);
	}
}
