using System;
using System.Collections;
using Quest.Compare.Schema.Common.PlInterfaces;
using Quest.Compare.General.SysInterfaces;

namespace Quest.Compare.Schema.Common.Pl
{
	//------------------------------------------------------------------------------
	/// <summary>
	///    Encapsulates all options for ProductLayer.
	/// </summary>
	public class CNSPlSettings : ICNSPlSettings, ICloneable
	{
		#region Internal fields

		private Hashtable   m_htOptions = new Hashtable();

		#endregion	// Internal fields

		#region construction/destruction

		public CNSPlSettings()
		{
			Init();
		}
		/// <summary>
		/// Defaults are set through the virtual SetOption, so a subclass override runs here before
		/// its own constructor body.
		/// </summary>
		private void Init()
		{
			// initialization of specific options
			SetOption( PlOptionIdx.csPlOptionIdxColSepar,     ';' );
			SetOption( PlOptionIdx.csPlOptionIdxStTrSepar,    true );
		}

		#endregion	// construction/destruction
		#region ICNSPlSettings interface methods

		/// <summary>
		///     Sets option value.
		/// </summary>
		/// <param name="OptionIdx">Index of the option.</param>
		/// <param name="Value">New value.</param>
		public virtual void SetOption(PlOptionIdx OptionIdx, object Value)
		{
			// Adding an index that already exists would make Hashtable.Add throw, so an existing
			// entry is overwritten instead.
			if(m_htOptions.ContainsKey(OptionIdx))
			{
				m_htOptions[OptionIdx] = Value;
			}
			else
			{
				m_htOptions.Add(OptionIdx, Value);
			}
		}
		/// <summary>
		///     Gets the option value.
		/// </summary>
		/// <param name="OptionIdx">Index of the option.</param>
		/// <returns>Option value.</returns>
		/// <remarks>
		///     Returns <B>null</B> if the option is not defined.
		/// </remarks>
		public virtual object GetOption(PlOptionIdx OptionIdx)
		{
			if(m_htOptions.ContainsKey(OptionIdx))
			{	// option exists
				return(m_htOptions[OptionIdx]);
			}
			return null;
		}
		/// <summary>
		///     Returns option value as a bool.
		/// </summary>
		/// <param name="OptionIdx">Index of the option.</param>
		/// <remarks>
		///     This faster than calling Convert.ToBoolean(GetOption(...)).
		/// </remarks>
		public virtual bool GetBoolean(PlOptionIdx OptionIdx)
		{
			if(m_htOptions.ContainsKey(OptionIdx))
			{	// option exists
				try
				{
					// Values that Convert.ToBoolean cannot handle, such as the default ';' char or
					// non-boolean strings, come back as false instead of throwing.
					return(Convert.ToBoolean(m_htOptions[OptionIdx]));
				}
				catch
				{
					return false;
				}
			}
			// A missing option reads as false, so callers cannot tell "not set" from "set to
			// false" here; use ContainsOption for that.
			return false;
		}
		/// <summary>
		///     Checks if an option is defined.
		/// </summary>
		/// <param name="OptionIdx">Index of the option.</param>
		/// <returns><B>true</B> if the option is defined; <B>false</B> otherwise.</returns>
		public virtual bool ContainsOption(PlOptionIdx OptionIdx)
		{
			return(m_htOptions.ContainsKey(OptionIdx));
		}
		/// <summary>
		///     Gets the option type.
		/// </summary>
		/// <param name="OptionIdx">Index of the option.</param>
		/// <returns>Type.</returns>
		/// <remarks>
		///     Returns <B>null</B> if the option is not defined.
		/// </remarks>
		public virtual Type TypeOfOption(PlOptionIdx OptionIdx)
		{
			// A key that is present but holds null also returns null, the same as a missing key.
			if(m_htOptions.ContainsKey(OptionIdx) && m_htOptions[OptionIdx] != null)
			{	// option exists and is defined
				return(m_htOptions[OptionIdx].GetType());
			}
			return null;
		}

		/// <summary>
		///     Returns list of options that should be logged.
		/// </summary>
		/// <remarks>
		///     Key is PlOptionIdx and value is actual option setting.
		/// </remarks>
		public virtual SortedList GetOptionsIndexes(DBInd dbIndex)
		{
			// SortedList orders entries by PlOptionIdx, so the log lists them in enum order rather
			// than in the order they are added.
			SortedList oSortedList = new SortedList();

			// Common options.
			oSortedList.Add(PlOptionIdx.csPlOptionExcludeTables, GetBoolean(PlOptionIdx.csPlOptionExcludeTables));
			oSortedList.Add(PlOptionIdx.csPlOptionSkipUndefined, GetBoolean(PlOptionIdx.csPlOptionSkipUndefined));
			oSortedList.Add(PlOptionIdx.csPlOptionSkipNotWritable, GetBoolean(PlOptionIdx.csPlOptionSkipNotWritable));
			oSortedList.Add(PlOptionIdx.csPlOptionCreateIfNotExists, GetBoolean(PlOptionIdx.csPlOptionCreateIfNotExists));
			oSortedList.Add(PlOptionIdx.csPlOptionBindVariable, GetBoolean(PlOptionIdx.csPlOptionBindVariable));
			// Every entry, numeric-sounding ones included, is reported through GetBoolean, so the
			// list shows true or false, not the stored value.
			oSortedList.Add(PlOptionIdx.csPlOptionMsgrBufferCount, GetBoolean(PlOptionIdx.csPlOptionMsgrBufferCount));
			oSortedList.Add(PlOptionIdx.csPlOptionEscapeCHAR, GetBoolean(PlOptionIdx.csPlOptionEscapeCHAR));

			// Any other dbIndex value adds nothing more, leaving only the common options.
			switch (dbIndex)
			{
				case DBInd.csTargetDBInd:
					oSortedList.Add(PlOptionIdx.csPlOptionSupplementalLogging, GetBoolean( PlOptionIdx.csPlOptionSupplementalLogging));
					oSortedList.Add(PlOptionIdx.csPlOptionJournalOrders, GetBoolean( PlOptionIdx.csPlOptionJournalOrders));
					oSortedList.Add(PlOptionIdx.csPlOptionIntegritySuspended, GetBoolean( PlOptionIdx.csPlOptionIntegritySuspended));
					oSortedList.Add(PlOptionIdx.csPlOptionTruncateTimestamp, GetBoolean( PlOptionIdx.csPlOptionTruncateTimestamp));
					oSortedList.Add(PlOptionIdx.csPlOptionTrigDisable, GetBoolean( PlOptionIdx.csPlOptionTrigDisable));
					oSortedList.Add(PlOptionIdx.csPlOptionTypeMapping, GetBoolean( PlOptionIdx.csPlOptionTypeMapping));
					oSortedList.Add(PlOptionIdx.csPlOptionSkipBadRecords, GetBoolean( PlOptionIdx.csPlOptionSkipBadRecords));
					oSortedList.Add(PlOptionIdx.csPlOptionMaxErrors, GetBoolean( PlOptionIdx.csPlOptionMaxErrors));
					oSortedList.Add(PlOptionIdx.csPlOptionContinueOnFinalCommitErrors, GetBoolean( PlOptionIdx.csPlOptionContinueOnFinalCommitErrors));
					oSortedList.Add(PlOptionIdx.csPlOptionInitialCommitSCN, GetBoolean( PlOptionIdx.csPlOptionInitialCommitSCN));
					oSortedList.Add(PlOptionIdx.csPlOptionIgnoreTargetSecurity, GetBoolean( PlOptionIdx.csPlOptionIgnoreTargetSecurity));
					break;

				case DBInd.csSourceDBInd:
					oSortedList.Add(PlOptionIdx.csPlOptionSomeActiveDestinations, GetBoolean( PlOptionIdx.csPlOptionSomeActiveDestinations));
					oSortedList.Add(PlOptionIdx.csPlOptionDDCapture, GetBoolean( PlOptionIdx.csPlOptionDDCapture));
					oSortedList.Add(PlOptionIdx.csPlOptionDDLCondCapture, GetBoolean( PlOptionIdx.csPlOptionDDLCondCapture));
					oSortedList.Add(PlOptionIdx.csPlOptionCapApply, GetBoolean( PlOptionIdx.csPlOptionCapApply));
					oSortedList.Add(PlOptionIdx.csPlOptionTruncCapable, GetBoolean( PlOptionIdx.csPlOptionTruncCapable));
					oSortedList.Add(PlOptionIdx.csPlOptionSPRepCapable, GetBoolean( PlOptionIdx.csPlOptionSPRepCapable));
					oSortedList.Add(PlOptionIdx.csPlOptionRepWithoutCapture, GetBoolean( PlOptionIdx.csPlOptionRepWithoutCapture));
					oSortedList.Add(PlOptionIdx.csPlOptionConsistDataCheck, GetBoolean( PlOptionIdx.csPlOptionConsistDataCheck));
					oSortedList.Add(PlOptionIdx.csPlOptionInstantiation, GetBoolean( PlOptionIdx.csPlOptionInstantiation));
					// This is the only entry added with its raw value, since the separator is a
					// char and would always read as false through GetBoolean.
					oSortedList.Add(PlOptionIdx.csPlOptionIdxColSepar, GetOption( PlOptionIdx.csPlOptionIdxColSepar));
					oSortedList.Add(PlOptionIdx.csPlOptionOnlyDML, GetBoolean( PlOptionIdx.csPlOptionOnlyDML));
					break;
			}

			return oSortedList;
		}
		#endregion	// ICNSPlSettings interface methods
		#region ICloneable interface methods

		/// <summary>
		///     Creates a copy of this object.
		/// </summary>
		/// <returns>Returns the copy of this object.</returns>
		/// <remarks>
		///     Can throw <see cref="ApplicationException"/> if cloning cannot be done.
		///     This can happen if for some reason some sub object cannot be cloned.
		///     In this case will be some references to the same objects.
		/// </remarks>
		public virtual object Clone()
		{
			// Values deriving from MarshalByRefObject are refused because the Hashtable clone
			// below is shallow and would share them with the copy.
			foreach (object oValue in m_htOptions.Values)
			{
				if (oValue != null &&
					(oValue.GetType() == typeof(MarshalByRefObject) ||
					oValue.GetType().IsSubclassOf(typeof(MarshalByRefObject))))
				{
					throw new ApplicationException("Can not clone PLOptions.");
				}
			}
			// The new instance's constructor fills its own defaults first; they are discarded when
			// its table is replaced on the next line.
			CNSPlSettings	oSettings = new CNSPlSettings();

			// Hashtable.Clone copies keys and values by reference, so the copy stays independent
			// only for value-type and immutable option values.
			oSettings.m_htOptions = (Hashtable)m_htOptions.Clone();
			return(oSettings);
		}

		#endregion  // ICloneable interface methods

		public virtual void LogOptions(ILogger iLogger, DBInd dbIndex)
		{
			// A null logger is ignored without an error.
			if(iLogger == null) return;

			// Errors while building or writing the list are swallowed, so logging never stops the
			// caller. Lines written before a failure stay in the log.
			try
			{
				SortedList oOptions = GetOptionsIndexes(dbIndex);

				for (int i = 0; i < oOptions.Count; i++)
				{
					string s = string.Format("{0}\t\t{1}", oOptions.GetKey(i).ToString(), (oOptions.GetByIndex(i) == null) ? "<null>" : oOptions.GetByIndex(i).ToString());
					iLogger.Write(s, LogInfoLevel.liWhenRequested);
				}
			}
			catch
			{
				//ignore errors
			}
		}
		public virtual PlOptionIdx ConvertToPlOptionIdx(string sOptName)
		{
			// Null and empty names are rejected up front, so the loop only has to compare
			// non-empty text.
			if (sOptName == null || sOptName == string.Empty)
				return  PlOptionIdx.invalidOptionIndex;

			// Only enum values 0 to 49 are searched; a name whose value lies outside that range
			// returns invalidOptionIndex. The match is case sensitive.
			for (int i = 0; i < 50; i++)
			{
				if (sOptName == ((PlOptionIdx)i).ToString())
				{
					return (PlOptionIdx)i;
				}
			}

			return  PlOptionIdx.invalidOptionIndex;
		}
	} //CNSPlSettings
}
