using System.Data;
using Quest.Toad.Db;

namespace Quest.Toad.Trl
{
    /// <summary>
    /// A declared parameter or variable of a routine: its name (the last part of the location),
    /// datatype and direction.
    /// </summary>
    public class DeclarationTrl : BaseTrl, ITrlDatatype
    {
        private readonly string datatype;
        private ParameterDirection direction;

        public DeclarationTrl(string trl, IConnection conn, string datatype, string description, ParameterDirection direction)
            : base(trl, conn)
        {
            this.datatype = datatype;
            this.direction = direction;
            Description = description;
        }

        public string Datatype
        {
            get { return datatype; }
        }

        /// <summary>Values of character, date and time types are written quoted.</summary>
        public bool QuoteInSql
        {
            get
            {
                string type = (datatype ?? string.Empty).ToLower();
                return type.Contains("char") || type.Contains("text") || type.Contains("date") || type.Contains("time") || type.Contains("enum") || type.Contains("set");
            }
        }

        public ParameterDirection Direction
        {
            get { return direction; }
            set { direction = value; }
        }
    }
}
