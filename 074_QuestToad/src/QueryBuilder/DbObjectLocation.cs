/*
 * Wraps a location string so that locations compare without regard to case, e.g. "a.t" equals
 * "A.T"; a string converts to it implicitly.
 */
using System;

namespace Quest.Toad.QueryBuilder
{
	/// <summary>
	/// The location of a database object, compared by value.
	/// </summary>
	internal struct DbObjectLocation
	{
		private readonly string location;

		private DbObjectLocation(string location)
		{
			this.location = location;
		}

		public static implicit operator DbObjectLocation(string location)
		{
			return new DbObjectLocation(location);
		}

		public override bool Equals(object obj)
		{
			return obj is DbObjectLocation && string.Equals(location, ((DbObjectLocation)obj).location, StringComparison.OrdinalIgnoreCase);
		}

		public override int GetHashCode()
		{
			// Upper-casing gives case variants one hash, consistent with Equals; a null location
			// hashes to 0.
			return location == null ? 0 : location.ToUpperInvariant().GetHashCode();
		}
	}
}
