using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Runtime.Serialization;

using Quest.Toad.Util;

namespace Quest.Toad.Grid
{
	/// <summary>
	/// Describes how a <see cref="DataAdapter"/> should behave when connecting to a database
	/// using user changes in the results grid.
	/// </summary>
	[Serializable]
	public sealed class CustomAdapter : ISerializable
	{
		#region Fields

		/// <summary>
		/// The collections are not null by default, but the setters accept null.
		/// </summary>
		private StringCollection keyColumns = new StringCollection();
		private StringCollection dataColumns = new StringCollection();
		private string tableName;
		private bool readOnly;

		#endregion

		#region Properties

        /// <summary>
        /// Collection of key columns.
        /// </summary>
        public StringCollection KeyColumns
        {
            get { return keyColumns; }
            set { keyColumns = value; }
        }
        /// <summary>
        /// Collection of updateable columns.
        /// </summary>
        public StringCollection DataColumns
        {
            get { return dataColumns; }
            set { dataColumns = value; }
        }

        /// <summary>
        /// Table name to generate update statements against.
        /// </summary>
        public string Tablename
        {
            get { return tableName; }
            set { tableName = value; }
        }

		/// <summary>
		/// True to prevent edits.
		/// </summary>
		[DefaultValue(false)]
		public bool ReadOnly
		{
			get { return readOnly; }
			set { readOnly = value; }
		}

		#endregion

		#region Initialization (Constructor)

		/// <summary>
		/// Default constructor.
		/// </summary>
		public CustomAdapter()
		{
		}

		/// <summary>
		/// Constructor used by serialization framework.
		/// </summary>
		/// <param name="info">Serialization information data.</param>
		/// <param name="context">Context.</param>
		public CustomAdapter( SerializationInfo info, StreamingContext context )
		{
			// Field restoring is left entirely to the shared settings deserializer; it must match
			// what CustomSerializer writes.
			Quest.Toad.Settings.ModuleSettings.CustomDeserializer( this, info, context );
		}

		#endregion

		#region Serialization

		/// <summary>
		/// Get object data for serialization.
		/// </summary>
		/// <param name="info">Serialization information data.</param>
		/// <param name="context">Context.</param>
		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			// Delegates to the shared settings serializer, so the stored layout is set there and
			// not in this class.
			Quest.Toad.Settings.ModuleSettings.CustomSerializer( this, info, context );
		}

		#endregion
	}
}
