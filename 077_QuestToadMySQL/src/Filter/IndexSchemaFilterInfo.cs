/*
 * Describes a serializable filter for index listings. The name-matching column depends on
 * CaseSensitive, and three flag-enum settings each carry a SqlFilterColumn attribute naming the
 * column they filter. Their members carry SqlLiteral attributes holding the values compared. The
 * copy constructor duplicates the three settings, and Clone relies on it. Equals compares them
 * after the base comparison passes.
 */
using System;
using Quest.Toad.Filter;
using Quest.Toad.GlobalizedProperties;
using System.Security.Permissions;
using System.Runtime.Serialization;

namespace Quest.Toad.MySQL.Filter
{
	[SerializableAttribute()]
	public sealed class IndexSchemaFilterInfo : SqlFilterInfo
	{
		/// <summary>
		/// When CaseSensitive is false, the column is wrapped in LOWER(...) so that names can be
		/// matched without regard to case.
		/// </summary>
		protected override string GetColumnName()
		{
			if (CaseSensitive)
				return "table_name";
			else
				return "LOWER(table_name)";
		}

		public IndexSchemaFilterInfo()
		{
		}

		public IndexSchemaFilterInfo(IndexSchemaFilterInfo copy)
			: base(copy)
		{
			// The base constructor copies the shared filter state first, so only the three enum
			// settings are copied here.
			nonUnique = copy.nonUnique;
			nullable = copy.nullable;
			indexType = copy.indexType;
		}

		public IndexSchemaFilterInfo(SerializationInfo sinfo, StreamingContext sc)
		{
			// Deserialization is left entirely to the module's custom deserializer; the fields are
			// not read here.
			Toad.Settings.ModuleSettings.CustomDeserializer(this, sinfo, sc);
		}

		public override object Clone()
		{
			return new IndexSchemaFilterInfo(this);
		}

		public override int GetHashCode()
		{
			// Filters that differ only in their enum settings get the same hash. Equal filters
			// still hash alike, because Equals also requires base equality.
			return base.GetHashCode();
		}

		public override bool Equals(object obj)
		{
			if (!base.Equals(obj))
				return false;
			// The as-cast yields null for any other type, so Equals returns false for it.
			IndexSchemaFilterInfo other = obj as IndexSchemaFilterInfo;
			return other != null && (nonUnique.Equals(other.nonUnique) &&
				nullable.Equals(other.nullable) &&
				indexType.Equals(other.indexType));
		}

		/// <summary>
		/// new NonUniqueEnum() is 0, which is All, so a fresh filter starts unrestricted.
		/// </summary>
		private NonUniqueEnum nonUnique = new NonUniqueEnum();

		[PropertyOrder(1), GlobalizedName("Non Unique")]
		[SqlFilterColumn("NON_UNIQUE")]
		public NonUniqueEnum NonUnique
		{
			get { return nonUnique; }
			set { nonUnique = value; }
		}

		private NullableEnum nullable = new NullableEnum();

		[PropertyOrder(3), GlobalizedName("Nullable")]
		[SqlFilterColumn("NULLABLE")]
		public NullableEnum Nullable
		{
			get { return nullable; }
			set { nullable = value; }
		}

		private IndexTypeEnum indexType = new IndexTypeEnum();

		/// <summary>
		/// PropertyOrder 2 places Index Type between Non Unique (1) and Nullable (3), whatever
		/// order the properties are declared in.
		/// </summary>
		[PropertyOrder(2), GlobalizedName("Index Type")]
		[SqlFilterColumn("INDEX_TYPE")]
		public IndexTypeEnum IndexType
		{
			get { return indexType; }
			set { indexType = value; }
		}

		#region Enums
		
		/// <summary>
		/// The values are powers of two, so selections can combine: BTree | Hash is 3, and All (0)
		/// means no flag is set.
		/// </summary>
		[SerializableAttribute()]
		[FlagsAttribute()]
		public enum IndexTypeEnum
		{
			[GlobalizedName("All")]
			All = 0,
			/// <summary>B-Tree</summary>
			[GlobalizedName("B-Tree"), SqlLiteral("'BTREE'")]
			BTree = 1 << 0,
			/// <summary>Hash</summary>
			[GlobalizedName("Hash"), SqlLiteral("'HASH'")]
			Hash = 1 << 1
		};
		
		[SerializableAttribute()]
		[FlagsAttribute()]
		public enum NonUniqueEnum
		{
			[GlobalizedName("All")]
			All = 0,
			/// <summary>Unique</summary>
			[GlobalizedName("Unique"), SqlLiteral("0")]
			Unique = 1 << 0,
			/// <summary>NonUnique</summary>
			[GlobalizedName("Non Unique"), SqlLiteral("1")]
			NonUnique = 1 << 1
		};
		
		[SerializableAttribute()]
		[FlagsAttribute()]
		public enum NullableEnum
		{
			[GlobalizedName("All")]
			All = 0,
			/// <summary>
			/// No maps to an empty string because the NULLABLE column of MySQL's index statistics
			/// holds either 'YES' or ''.
			/// </summary>
			[GlobalizedName("No"), SqlLiteral("''")]
			No = 1 << 0,
			/// <summary>Yes</summary>
			[GlobalizedName("Yes"), SqlLiteral("'YES'")]
			Yes = 1 << 1
		};
		#endregion
	}
}
