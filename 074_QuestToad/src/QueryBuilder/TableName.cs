/*
 * Holds one table reference from a query: a qualifier, an optional owner, the table name and
 * alias, plus the XML node it came from and an attached ITrl. Both constructors set everything
 * except Trl, which stays null until assigned. The four-argument constructor leaves Owner null.
 */
using System.Xml;

using Quest.Toad.Trl;

namespace Quest.Toad.QueryBuilder
{
    public sealed class TableName
    {
        internal TableName(string qualifier, string name, string alias, XmlNode node)
        {
            Qualifier = qualifier;
            Name = name;
            Alias = alias;
            Node = node;
        }

        internal TableName(string qualifier, string owner, string name, string alias, XmlNode node)
        {
            Qualifier = qualifier;
            Owner = owner;
            Name = name;
            Alias = alias;
            Node = node;
        }

        public string Qualifier
        {
            get;
            set;
        }

        public string Owner
        {
            get;
            set;
        }

        public string Name
        {
            get;
            set;
        }

        public string Alias
        {
            get;
            set;
        }

        public XmlNode Node
        {
            get;
            set;
        }

        public ITrl Trl
        {
            get;
            set;
        }

        public override string ToString()
        {
            // Example: Qualifier "db", Name "T" and Alias "t" give "db.T t", and adding Owner "o"
            // gives "db.o.T t". An empty alias leaves a trailing space.
            if (string.IsNullOrEmpty(Owner))
            {
                return string.Format("{0}.{1} {2}", Qualifier, Name, Alias);
            }
            else
            {
                return string.Format("{0}.{1}.{2} {3}", Qualifier, Owner, Name, Alias);
            }
        }
    }
}
