/*
 * Supplies a naming scheme in which names pass through unchanged. Quote and Unquote return their
 * input, no name ever needs quoting in SQL, an object's name is the Trl's own Name, display names
 * echo the given type, and no connection is required.
 */
using Quest.Toad.Trl;

namespace Quest.Toad.Db.ScriptDebugger
{
    public sealed class ScriptScheme : TrlScheme
    {
        public ScriptScheme()
        {
        }

        public override ITrl ImplementTrl(string trl, IConnection conn)
        {
            // A new ScriptTrl is built on each call from the raw text and the connection.
            return new ScriptTrl(trl, conn);
        }

        public override string Quote(IConnection conn, string name, bool objectName)
        {
            return name;
        }

        public override string GetObjectName(ITrl trl, ITrlScheme quotingScheme)
        {
            return trl.Name;
        }

        public override string Unquote(IConnection conn, string name, bool objectName)
        {
            return name;
        }

        public override bool NeedsQuoteInSql( IConnection conn, string name)
        {
            return false;
        }

        public override string ResolveTrlName(IConnection connection, ToadObjectType type)
        {
            // Returns null for every object type, so callers get no resolved name from this
            // scheme.
            return null;
        }

        public override string ResolveDisplayName(IConnection connection, string type)
        {
            return type;
        }

        public override bool NeedConnection
        {
            get { return false; }
        }


    }
}
