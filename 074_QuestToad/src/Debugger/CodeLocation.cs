using System;
using Quest.Toad.Exceptions;
using Quest.Toad.Trl;

namespace Quest.Toad.Debugger
{
	/// <summary>
	/// Identifies a line within a code object.
	/// </summary>
	public class CodeLocation : EventArgs, IComparable
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="CodeLocation"/> class.
		/// </summary>
		/// <param name="codeTrl">The code TRL.</param>
		/// <param name="line">The line.</param>
		public CodeLocation(ITrl codeTrl, int line)
		{
			this.codeTrl = codeTrl;
			this.line = line;
		}

		/// <summary>
		/// Gets the code TRL object.
		/// </summary>
		public ITrl CodeTrl
		{
			get { return codeTrl; }
		}

		/// <summary>
		/// Gets/Sets the adjusted line number.
		/// </summary>
		public int Line
		{
			// Line takes part in Equals and CompareTo, so changing it moves the location's place
			// in sorted collections.
			get { return line; }
			set { line = value; }
		}

    /// <summary>
    /// The constructor does not set this, and it plays no part in equality or ordering.
    /// </summary>
    public int ActualLine { get; set; } 


		/// <summary>
		/// Overrides the checking for matching objects (Code locations)
		/// </summary>
		/// <param name="obj"></param>
		/// <returns></returns>
		public override bool Equals(object obj)
		{
			CodeLocation codeLocation = obj as CodeLocation;
			if (codeLocation != null)
			{
        // Equal when both Trls are null or their Locations match by ==, and the lines match.
        return (codeLocation.CodeTrl == null && codeTrl == null || codeLocation.codeTrl != null && codeTrl != null && codeLocation.codeTrl.Location == codeTrl.Location) && codeLocation.line == line;
			}
			// Any object that is not a CodeLocation, including null, is never equal.
			return base.Equals(obj);
		}

		/// <summary>
		/// Overrides the Hash Code Generator
		/// </summary>
		/// <returns></returns>
		public override int GetHashCode()
		{
			object location = codeTrl == null ? null : codeTrl.Location;
			return (location == null ? 0 : location.GetHashCode()) ^ line;
		}

		/// <summary>
		/// Implements logic that determines the relationship
		/// between two code locations.
		/// </summary>
		/// <param name="obj">Parameter taken in and compared against
		/// the Control's code location to determine what the
		/// relationship is between the two.</param>
		/// <returns>An integer that represents the result of the comparison.</returns>
		public int CompareTo(Object obj)
		{
			// A null argument fails this test and throws BaseException.
			if (obj is IComparable)
			{
				CodeLocation location = (CodeLocation) obj;
				int compare;
				// A null Trl sorts before any non-null one. When the Trl locations tie, the line
				// decides, so lines 4 and 9 in one object give a negative result.
				if (codeTrl == null)
				{
					if (location.CodeTrl == null)
					{
						compare = 0;
					}
					else
					{
						compare = -1;
					}
				}
				else
				{
					if (location.CodeTrl == null)
					{
						compare = 1;
					}
					else
					{
						compare = codeTrl.Location.CompareTo(location.codeTrl.Location);
					}
				}
				if (compare == 0)
				{
					return line.CompareTo(location.line);
				}
				return compare;
			}
			throw new BaseException("Can't compare location with anything than another location.");
		}

		/// <summary>
		/// Returns the location as a string.
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			// Requires a non-null CodeTrl.
			return codeTrl.Name;
		}
		#region Class Data

		private ITrl codeTrl;
		private Int32 line;
		#endregion
	}

	/// <summary>
	/// Sent to the Debugger to indicate to start debugging
	/// a block of DB.
	/// </summary>
	public sealed class DebugStart : CodeLocation
	{
		/// <summary>
		/// Code to be ran.
		/// </summary>
		public readonly string Code;

		/// <summary>
		/// Initializes a new instance of the <see cref="DebugStart"/> class.
		/// </summary>
		/// <param name="codeTrl">The code TRL.</param>
		/// <param name="line">The line.</param>
		/// <param name="code">The code.</param>
		/// <param name="parameters">The parameters.</param>
		public DebugStart(ITrl codeTrl, int line, string code, object[] parameters)
			: base(codeTrl, line)
		{
			Code = code;
			Parameters = parameters;
		}

		/// <summary>
		/// Parameters required to be bound for running.
		/// </summary>
		public readonly object[] Parameters;
		public bool trace = false;

		/// <summary>
		/// Gets/Sets whether to trace when starting.
		/// </summary>
		public bool Trace
		{
			get { return trace; }
			set { trace = value; }
		}

		/// <summary>
		/// Should we allow the debugger to start in default Object Browser window?
		/// </summary>
		public bool AllowDefaultStart
		{
			get { return allowDefaultStart; }
			set { allowDefaultStart = value; }
		}
		/// <summary>
		/// Defaults to allowing the default start. Trace defaults to off.
		/// </summary>
		private bool allowDefaultStart = true;
	}
}
