using System;
using System.Diagnostics;

namespace Quest.Shared.Log.WinLog
{
	/// <summary>
	/// Provides an interface for writing messages to the Windows Event Log.
	/// </summary>
	public interface IWinLogHelper : ILogHelper
	{
		/// <summary>
		/// Writes an entry to the event log.
		/// </summary>
		/// <param name="message">The message to write.</param>
		/// <param name="type">An EventLogEntryType indicating the type of entry.</param>
		void WriteEntryToLog(string message, EventLogEntryType type);

		/// <summary>
		/// Writes an entry to the event log.
		/// </summary>
		/// <param name="message">The message to write.</param>
		/// <param name="type">An EventLogEntryType indicating the type of entry.</param>
		/// <param name="eventID">An application-specific event ID.</param>
		void WriteEntryToLog(string message, EventLogEntryType type, int eventID);

		/// <summary>
		/// Writes an entry to the event log.
		/// </summary>
		/// <param name="message">The message to write.</param>
		/// <param name="type">An EventLogEntryType indicating the type of entry.</param>
		/// <param name="eventID">An application-specific event ID.</param>
		/// <param name="category">An application-specific subcategory.</param>
		void WriteEntryToLog(string message, EventLogEntryType type, int eventID, short category);

		/// <summary>
		/// Writes an entry to the event log.
		/// </summary>
		/// <param name="message">The message to write.</param>
		/// <param name="type">An EventLogEntryType indicating the type of entry.</param>
		/// <param name="eventID">An application-specific event ID.</param>
		/// <param name="category">An application-specific subcategory.</param>
		/// <param name="rawData">Binary data associated with the entry.</param>
		void WriteEntryToLog(string message, EventLogEntryType type, int eventID, short category, byte[] rawData);

		/// <summary>
		/// Writes an Information message to the event log using a Resource Manager for multi-language support
		/// </summary>
		/// <param name="resourceSource">The key within ResourceMessages to be used for writing the message.</param>
		/// <param name="parametersForResource">Optional argument list for parameterized messages.</param>
		void WriteInfoToLog(string resourceSource, params string[] parametersForResource);

		/// <summary>
		/// Writes a Warning message to the event log using a Resource Manager for multi-language support.
		/// </summary>
		/// <param name="resourceSource">The key within ResourceMessages to be used for writing the message.</param>
		/// <param name="parametersForResource">Optional argument list for parameterized messages.</param>
		void WriteWarningToLog(string resourceSource, params string[] parametersForResource);

		/// <summary>
		/// Writes an Error message to the event log using a Resource Manager for multi-language support.
		/// The exception is also written to the event log.  The exception logging assumes that the 
		/// GetType().ToString() is part of the ResourceMessages for retrieving the exception description.
		/// </summary>
		/// <param name="resourceSource">The key within ResourceMessages to be used for writing the message.</param>
		/// <param name="ex">The Exception to write."</param>
		void WriteErrorToLog(string resourceSource, System.Exception ex);

		/// <summary>
		/// Writes an Error message to the event log using a Resource Manager for multi-language support.
		/// The exception is also written to the event log.
		/// </summary>
		/// <param name="resourceSource">The key within ResourceMessages to be used for writing the message.</param>
		/// <param name="ex">The Exception to write."</param>
		/// <param name="parametersForResource">Optional argument list for parameterized messages.</param>
		void WriteErrorToLog(string resourceSource, System.Exception ex, params string[] parametersForResource);
	}
}
