/*
 * A mutable bag of auto-properties with no logic or checks: each value, including the credentials
 * and the connection, is set and read by callers, and nothing is validated, derived or kept in
 * step here.
 */
using Quest.Toad.Db;

namespace Quest.Toad.Publishing {
    public class PublishingDatasource {
        public string Name {
            get;
            set;
        }

        public KeyType KeyType {
            get;
            set;
        }

        public string Username {
            get;
            set;
        }

        public string Password {
            get;
            set;
        }

        public bool UseAuthentication {
            get;
            set;
        }

        public string SecurityToken {
            get;
            set;
        }

        /// <summary>
        /// The full namespace is redundant given the using above; this class only holds the
        /// reference and never opens, closes or disposes the connection.
        /// </summary>
        public Quest.Toad.Db.IConnection Connection {
            get;
            set;
        }

        public string Schema {
            get;
            set;
        }

        public bool SchemaSpecific {
            get;
            set;
        }

        public string ProviderName {
            get;
            set;
        }

        public bool Exists {
            get;
            set;
        }

        public bool HasPrivateKey {
            get;
            set;
        }

        public int ImageIndex {
            get;
            set;
        }

        /// <summary>
        /// NameToUse is stored apart from Name; nothing here fills one from the other.
        /// </summary>
        public string NameToUse {
            get;
            set;
        }
    }
}
