/*
 * Represents a TRL location string as an object that holds a read-only parser and an optional
 * database connection. Every constructor funnels through the parser constructor. Location, Name,
 * equality and hashing are all derived from that parser. Description and Name can be overridden by
 * setters and otherwise fall back to values computed from the location.
 */
namespace Quest.Toad.Trl
{
    public class BaseTrl : ITrl, Quest.Toad.Db.IHasConnection
    {
        private string description;
        private readonly Quest.Toad.Db.IConnection connection;
        private readonly TrlReadOnlyParser parser;
        private string name;

        public ITrlParser Parser
        {
            get
            {
                return this.parser;
            }
        }

        public virtual string Description
        {
            get
            {
                // With no explicit description set, the derived or assigned Name is shown instead.
                if (this.description == null)
                    return this.Name;
                else
                    return this.description;
            }
            set
            {
                this.description = value;
            }
        }

        public virtual Quest.Toad.Db.IConnection Connection
        {
            [System.Diagnostics.DebuggerStepThrough]
            get
            {
                return this.connection;
            }
        }

        public BaseTrl(string trl, Quest.Toad.Db.IConnection conn)
            : this(trl)
        {
            this.connection = conn;
        }

        public BaseTrl(string trl)
            : this((ITrlParser)new TrlReadOnlyParser(trl))
        {
        }

        public BaseTrl(ITrlParser parser, Quest.Toad.Db.IConnection conn)
            : this(parser)
        {
            this.connection = conn;
        }

        public BaseTrl(ITrlParser parser)
        {
            // The string constructors reach here too, so the stored parser is always a new
            // TrlReadOnlyParser built from the one passed in; the connection is assigned only
            // after this body returns.
            this.parser = new TrlReadOnlyParser(parser);
            BaseTrl.VerifyAndMemorize(this);
        }

        public virtual bool Disposed
        {
            get
            {
                // Only a TRL that has a connection can be disposed; with a null connection this is
                // always false.
                if (this.Connection != null)
                    return !this.Connection.Connected;
                else
                    return false;
            }
        }

        public virtual string Name
        {
            get
            {
                if (this.name != null)
                    return this.name;
                string location = this.Location;
                // Takes the text after the last '/' and decodes it: "a/b/c" gives "c", a location
                // without '/' gives the whole string, and one ending in '/' gives an empty string.
                int lastSlash = location.LastIndexOf('/', location.Length - 1);
                return TrlParser.Decode(location.Substring(lastSlash + 1));
            }
            set
            {
                this.name = value;
            }
        }

        public virtual string Location
        {
            get
            {
                return this.Parser.Trl;
            }
        }

        public override int GetHashCode()
        {
            // Hashing and Equals both defer to the parser, so any two ITrl objects with equal
            // parsers compare equal whatever their concrete types.
            return this.Parser.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            ITrl itrl = obj as ITrl;
            if (itrl == null)
                return false;
            return this.Parser.Equals((object)itrl.Parser);
        }

        public override string ToString()
        {
            return this.Location;
        }

        protected static void VerifyAndMemorize(object trl)
        {
        }
    }
}
