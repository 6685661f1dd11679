/*
 * Identifies a test controller by assembly file name and full type name; it is serializable so it
 * can travel with a test, and its value equality lets it key the controller cache.
 */
using System;

namespace Quest.Toad.Doe.Testing
{
	[Serializable]
	public sealed class DoeTestControllerInfo : IEquatable<DoeTestControllerInfo>
	{
		public string Assembly { get; set; }
		public string TypeName { get; set; }

		#region Equality members

		public bool Equals(DoeTestControllerInfo other)
		{
			if (ReferenceEquals(null, other)) return false;
			if (ReferenceEquals(this, other)) return true;
			// string.Equals compares ordinally, so names differing only in case are distinct.
			return string.Equals(Assembly, other.Assembly) && string.Equals(TypeName, other.TypeName);
		}

		public override bool Equals(object obj)
		{
			if (ReferenceEquals(null, obj)) return false;
			if (ReferenceEquals(this, obj)) return true;
			return obj is DoeTestControllerInfo && Equals((DoeTestControllerInfo)obj);
		}

		public override int GetHashCode()
		{
			return (Assembly.GetHashCode()*397) ^ TypeName.GetHashCode();
		}

		#endregion

		public override string ToString()
		{
			return string.Format("Assembly: {0}, Type: {1}", Assembly, TypeName);
		}
	}
}
