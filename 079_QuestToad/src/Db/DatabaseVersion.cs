using System;
using System.Text.RegularExpressions;
using System.Runtime.Serialization;
using Quest.Toad.Settings;
using System.ComponentModel;
using System.Text;

namespace Quest.Toad.Db {
	/// <summary>
	/// Represents version clue. It supports any version consist of 4 integers where revision is optional.
	/// </summary>
	[Serializable]
	public sealed class DatabaseVersion : IComparable, ISerializable, ISettingsDefaults {

		[NonSerialized]
		private static readonly Regex VersionParser = new Regex(@"(\d+)(?:\.(\d+)(?:\.(\d+)(?:\.(\d+))?)?)?");

		/// <summary>
		/// -1 marks a part that is absent; it sorts below every parsed part, so 10.2 compares less
		/// than 10.2.0.
		/// </summary>
		private int major = -1;
		private int minor = -1;
		private int build = -1;
		private int revision = -1;

		/// <summary>
		/// Get major version.
		/// </summary>
		[DefaultValue(-1)]
		public int Major {
			get { return major; }
			private set { this.major = value; }
		}

		/// <summary>
		/// Get minor version.
		/// </summary>
		[DefaultValue(-1)]
		public int Minor {
			get { return minor; }
			private set { this.minor = value; }
		}


		/// <summary>
		/// Get build/release version.
		/// </summary>
		[DefaultValue(-1)]
		public int Build {
			get { return build; }
			private set { this.build = value; }
		}

		/// <summary>
		/// Get revision version.
		/// </summary>
		[DefaultValue(-1)]
		public int Revision {
			get { return revision; }
			private set { this.revision = value; }
		}

		/// <summary>
		/// Complete version in format "Major.Minor.Build.Revision" if verion is parsed successfully.
		/// Build and revision are optional.
		/// </summary>
		public string Version {
			get {
				// Null when no digits were found in the parsed string.
				if (this.major == -1) return null;
				StringBuilder sb = new StringBuilder();
				sb.Append(this.major);
				if (this.minor >= 0) {
					sb.Append('.');
					sb.Append(this.minor);
					if (this.build >= 0) {
						sb.Append('.');
						sb.Append(this.build);
						if (this.revision >= 0) {
							sb.Append('.');
							sb.Append(this.revision);
						}
					}
				}
				return sb.ToString();
			}
		}


		/// <summary>
		/// Creates version from string version.
		/// </summary>
		/// <param name="version">Version in format "Major.Minor.Build.Revision".</param>
		/// <exception cref="ArgumentNullException">If parameter is null.</exception>
		public DatabaseVersion(string version) {
			// A string with no digits leaves every part at -1 rather than throwing. A digit run
			// too large for int makes int.Parse throw OverflowException.
			Match m = VersionParser.Match(version);
			if (m.Success) {
				GroupCollection g = m.Groups;
				this.major = int.Parse(g[1].Value);
				if (g[2].Success) {
					this.minor = int.Parse(g[2].Value);
					if (g[3].Success) {
						this.build = int.Parse(g[3].Value);
						if (g[4].Success) {
							this.revision = int.Parse(g[4].Value);
						}
					}
				}
			}
		}


		/// <summary>
		/// Create new DatabaseVersion witn majorm, minor adn build number.
		/// </summary>
		/// <param name="major">Major version (X.0.0).</param>
		/// <param name="minor">Minor version (1.X.0).</param>
		/// <param name="build">Build/release version (1.0.X).</param>
		public DatabaseVersion(int major, int minor, int build) {
			this.major = major;
			this.minor = minor;
			this.build = build;
		}

		/// <summary>
		/// Create new DatabaseVersion witn majorm and minor number.
		/// </summary>
		/// <param name="major">Major version (X.0).</param>
		/// <param name="minor">Minor version (0.X).</param>
		public DatabaseVersion(int major, int minor) {
			this.major = major;
			this.minor = minor;
		}

		/// <summary>
		/// Deserializable constructor.
		/// </summary>
		public DatabaseVersion(SerializationInfo sinfo, StreamingContext context) {
			ModuleSettings.CustomDeserializer(this, sinfo, context);
		}

		void ISerializable.GetObjectData(SerializationInfo sinfo, StreamingContext context) {
			ModuleSettings.CustomSerializer(this, sinfo, context);
		}

		/// <summary>
		/// Assumes defaultObject is a DatabaseVersion; any other type makes defaultVersion null and
		/// throws NullReferenceException.
		/// </summary>
		void ISettingsDefaults.CopyDefaults(object defaultObject) {
			DatabaseVersion defaultVersion = defaultObject as DatabaseVersion;
			this.major = defaultVersion.Major;
			this.minor = defaultVersion.Minor;
			this.build = defaultVersion.Build;
			this.revision = defaultVersion.Revision;
		}



		/// <summary>
		/// Main comparsion implementation.
		/// </summary>
		public int CompareTo(object obj) {
			// Strings are parsed on the fly, so a version can be compared with "9.2" directly; any
			// other object, including null, counts as equal and returns 0.
			DatabaseVersion ver = obj as DatabaseVersion;
			if (ver == null) {
				string version = obj as string;
				if (version == null) {
					return 0;
				}
				ver = new DatabaseVersion(version);
			}
			int res = this.major - ver.major;
			if (res == 0) {
				res = this.minor - ver.minor;
				if (res == 0) {
					res = this.build - ver.build;
					if (res == 0) {
						res = this.revision - ver.revision;
					}
				}
			}
			return res;
		}

		/// <summary>
		/// Comarison operator uses <see cref="DatabaseVersion.CompareTo"/> method and compare result with <see langword="0"/>.
		/// </summary>
		public static bool operator <=(DatabaseVersion ver1, DatabaseVersion ver2) {
			// ver1 must not be null; only ver2 may be null, and a null ver2 compares as equal.
			return ver1.CompareTo(ver2) <= 0;
		}


		/// <summary>
		/// Comarison operator uses <see cref="DatabaseVersion.CompareTo"/> method and compare result with <see langword="0"/>.
		/// </summary>
		public static bool operator >=(DatabaseVersion ver1, DatabaseVersion ver2) {
			return ver1.CompareTo(ver2) >= 0;
		}


		/// <summary>
		/// Comarison operator uses <see cref="DatabaseVersion.CompareTo"/> method and compare result with <see langword="0"/>.
		/// </summary>
		public static bool operator <(DatabaseVersion ver1, DatabaseVersion ver2) {
			return ver1.CompareTo(ver2) < 0;
		}


		/// <summary>
		/// Comarison operator uses <see cref="DatabaseVersion.CompareTo"/> method and compare result with <see langword="0"/>.
		/// </summary>
		public static bool operator >(DatabaseVersion ver1, DatabaseVersion ver2) {
			return ver1.CompareTo(ver2) > 0;
		}


		/// <summary>
		/// Comarison operator uses <see cref="DatabaseVersion.Equals(object)"/> method.
		/// </summary>
		public static bool operator ==(DatabaseVersion ver1, DatabaseVersion ver2) {
			if ((object)ver1 == null) {
				// ver2 is also null always returns true.
				// otherwise compare returns false.
				return (object)ver2 == null;
			}
			// ver2 can be null
			return ver1.Equals(ver2);
		}


		/// <summary>
		/// Comarison operator uses <see cref="DatabaseVersion.Equals(object)"/> method.
		/// </summary>
		public static bool operator !=(DatabaseVersion ver1, DatabaseVersion ver2) {
			return !(ver1 == ver2);
		}

		/// <summary>
		/// Returns combination by XOR operation on version components.
		/// </summary>
		public override int GetHashCode() {
			// Unequal versions can share a hash, for example 1.2 and 2.1, since XOR does not
			// depend on order.
			return this.major ^ this.minor ^ this.build ^ this.revision;
		}


		/// <summary>
		/// Compare with this version. <paramref name="obj"/> can be string or <see cref="DatabaseVersion"/>.
		/// </summary>
		public override bool Equals(object obj) {
			DatabaseVersion ver = obj as DatabaseVersion;
			if (ver == null) {
				string version = obj as string;
				if (version == null) {
					// For an object that is neither a version nor a string, this falls back to
					// reference equality, so it returns false.
					return base.Equals(obj);
				}
				ver = new DatabaseVersion(version);
			}
			return this.major == ver.major
			       && this.minor == ver.minor
			       && this.build == ver.build
			       && this.revision == ver.revision;
		}

		/// <summary>
		/// Returns complete version of version.
		/// </summary>
		public override string ToString() {
			return this.Version;
		}
	}
}
