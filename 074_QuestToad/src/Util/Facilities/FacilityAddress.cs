/*
 * Holds a type and name pair that compares, tests for equality and hashes without regard to case.
 * Null parts become empty strings, so every member can use them directly.
 */
using System;

namespace Quest.Toad.Util.Facilities
{
    /// <summary>
    /// Type and name of a facility or facility group, "Type:Name" in a facility path.
    /// </summary>
    public sealed class FacilityAddress : IComparable
    {
        private readonly string type;
        private readonly string name;

        public FacilityAddress(string type, string name)
        {
            this.type = type ?? string.Empty;
            this.name = name ?? string.Empty;
        }

        public string Type
        {
            get { return type; }
        }

        public string Name
        {
            get { return name; }
        }

        public int CompareTo(object obj)
        {
            // Sorts by type first, then by name; for example, "Table:b" comes before "View:a". An
            // argument that is not a FacilityAddress throws on the cast.
            FacilityAddress other = (FacilityAddress)obj;
            int result = string.Compare(type, other.type, StringComparison.OrdinalIgnoreCase);
            return result != 0 ? result : string.Compare(name, other.name, StringComparison.OrdinalIgnoreCase);
        }

        public override bool Equals(object obj)
        {
            FacilityAddress other = obj as FacilityAddress;
            return !ReferenceEquals(other, null) && CompareTo(other) == 0;
        }

        /// <summary>Addresses are equal when type and name are (ignoring case).</summary>
        public static bool operator ==(FacilityAddress a, FacilityAddress b)
        {
            // Null equals only null; otherwise the comparison goes through Equals.
            return ReferenceEquals(a, null) ? ReferenceEquals(b, null) : a.Equals(b);
        }

        public static bool operator !=(FacilityAddress a, FacilityAddress b)
        {
            return !(a == b);
        }

        public override int GetHashCode()
        {
            // Uses the same case-insensitive comparison as CompareTo, so addresses that differ
            // only in case hash alike.
            return StringComparer.OrdinalIgnoreCase.GetHashCode(type) ^ StringComparer.OrdinalIgnoreCase.GetHashCode(name);
        }

        public override string ToString()
        {
            return type + ":" + name;
        }
    }
}
