using System;
using Quest.Toad.Trl;

namespace Quest.Toad.MySQL.Trl
{
    /// <summary>
    /// Represents fields of records
    /// </summary>
    public sealed class ColumnTrl : BaseTrl, ITrlColumn
    {
        private System.Data.ParameterDirection direction;
        private string comment; 
        private string datatype;
        private bool allowNull;
        private bool primaryKey;
        private object defaultValue;

        public ColumnTrl(string trl, string comment, string datatype, bool allowNull, bool primaryKey, Quest.Toad.Db.IConnection conn)
            : this(trl, comment, datatype, allowNull, primaryKey, conn, null, null)
        {
        }

        public ColumnTrl(string trl, string comment, string datatype, bool allowNull, bool primaryKey, Quest.Toad.Db.IConnection conn, string description, object defaultValue)
            : base(trl,conn)
        {
            this.comment = comment;
            this.datatype = datatype;
            // Every column starts as an input parameter; callers change it later through
            // Direction.
            this.direction = System.Data.ParameterDirection.Input;
            this.allowNull = allowNull;
            this.primaryKey = primaryKey;
            this.Description = description;
            this.defaultValue = defaultValue;
        }
        
        #region TrlColumn Members

        #region ITrlColumn Members
        /// <summary>
        /// If parameter passing
        /// </summary>
        public System.Data.ParameterDirection Direction
        {
            get { return direction; }
            set { direction = value; }
        }
        #endregion

        #region ITrlComment Members

        public string Comment { get { return comment; } }

        #endregion

        #region ITrlDatatype Members

        public string Datatype { get { return datatype; } }

        #endregion

        #region ITrlImages Members

        public int ImageIndex
        {
            get { return 157; }
        }

        /// <summary>
        /// The selected node shows the same icon as the unselected one.
        /// </summary>
        public int SelectedImageIndex { get { return ImageIndex; } }

        /// <summary>
        /// -1 means the node has no state image.
        /// </summary>
        public int StateImageIndex { get { return -1; } }

        #endregion

        #region TrlColumn Members


        public bool QuoteInSql
        {
            get
            {
                // ToLower uses the current culture, and a null datatype throws here, so the
                // constructor must be given a non-null type string.
                string tempTypeString = datatype.ToLower();
                // this should capture all cases such as a char with with length specified: char(48) ['48' is the width]
                int index = tempTypeString.IndexOf("(");
                if (index != -1)
                {
                    // Cutting at the first "(" reduces "varchar(255)" to "varchar" and
                    // "enum('a','b')" to "enum", so width and value lists never affect the match.
                    tempTypeString = tempTypeString.Substring(0, index);
                }

                // Only the bare names listed here are quoted; any other type, including binary
                // types and names with trailing words such as "char unsigned",
                // falls to the default and is emitted unquoted.
                switch (tempTypeString)
                {
                    case "date":
                    case "datetime":
                    case "enum":
                    case "text":
                    case "longtext":
                    case "mediumtext":
                    case "tinytext":
                    case "set":
                    case "string":
                    case "time":
                    case "timestamp":
                    case "mysqldatetime":
                    case "mysqldate":
                    case "varchar":
                    case "char":
                        return true;
                    default:
                        return false;
                }
            }
        }

        public bool AllowNulls { get  { return this.allowNull; }}

        public bool PrimaryKey { get { return this.primaryKey; }}
        #endregion

        /// <summary>
        /// Returns null rather than an empty array, so callers must check before iterating.
        /// </summary>
        public string[] Categories { get { return null; }}

        public object DefaultValue { get { return defaultValue; }}
        /// <summary>
        /// Not readonly, as this is the whole point of this plugin
        /// </summary>
        public bool ReadOnly { get { return false; } }
        #endregion

    }
}
