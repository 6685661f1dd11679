using System;

namespace Quest.DataCompare.PL
{
    /// <summary>
    /// Database entity with name and full name.
    /// </summary>
    public class DatabaseEntity
    {
        /// <summary>Fields storage.</summary>
        private string m_sName = String.Empty;
        /// <summary>
        /// Parent is the owning entity; Connection and ServerVersion are resolved by walking up
        /// this chain, so a root with no parent yields null for both.
        /// </summary>
        private DatabaseEntity m_Parent;
        private DictionaryList m_itreecollReferences; // all existed references of object
        private DictionaryList m_itreecollReferencedBy; // all objects reffered somewhere to current object
        /// <summary>
        /// Only InitEntity assigns this, so entities not created through InitEntity have no server
        /// and Quote throws on them.
        /// </summary>
        protected Server m_server;

        /// <summary>
        /// Gets FullName for this instance.
        /// </summary>
        public virtual string FullName
        {
            // Defaults to the bare name; subclasses override to add qualification, and Equals
            // compares this value.
            get { return m_sName; }
        }

        /// <summary>
        /// Gets and sets the Name for this instance.
        /// </summary>
        public string Name
        {
            get { return m_sName; }
            set { m_sName = value; }
        }

        public virtual DatabaseEntity Parent
        {
            get { return m_Parent; }
            set { m_Parent = value; }
        }

        public virtual Enumerators.SQLObject ItemType
        {
            get { return Enumerators.SQLObject.Unknown; }
        }

        public Server Server
        {
            get { return m_server; }
        }

        public virtual void OnCreated()
        {
        }

        /// <summary>
        /// Gets all existed references of object
        /// </summary>
        public virtual DictionaryList References
        {
            // Created lazily on first access, so this never returns null even when no references
            // were loaded.
            get
            {
                if (m_itreecollReferences == null)
                {
                    m_itreecollReferences = new DictionaryList(Enumerators.SQLObject.Unknown);
                }
                return m_itreecollReferences;
            }
        }

        /// <summary>
        /// Gets the ReferencedBy for this instance.
        /// </summary>
        /// <value>The ReferencedBy.</value>
        public virtual DictionaryList ReferencedBy
        {
            get
            {
                // Lazily created like References so callers can add to it without a null check.
                if (m_itreecollReferencedBy == null)
                {
                    m_itreecollReferencedBy = new DictionaryList(Enumerators.SQLObject.Unknown);
                }
                return m_itreecollReferencedBy;
            }
        }

        public override string ToString()
        {
            return Name;
        }


        /// <summary>
        /// Returns the hash code for this instance.
        /// </summary>
        /// <returns>
        /// A hash code for the current <see cref="T:System.Object"/>.
        /// </returns>
        public override int GetHashCode()
        {
            // Combines the same values Equals compares; the parent contributes its reference hash.
            string sFullName = this.FullName;
            int hash = this.ItemType.GetHashCode();
            hash = hash * 31 + (sFullName != null ? sFullName.GetHashCode() : 0);
            hash = hash * 31 + System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this.Parent);
            return hash;
        }

        /// <summary>
        /// Determines whether the specified <see cref="T:System.Object"/> is equal to the current <see cref="T:System.Object"/>.
        /// </summary>
        /// <param name="obj">The <see cref="T:System.Object"/> to compare with the current <see cref="T:System.Object"/>.</param>
        /// <returns>
        /// true if the specified <see cref="T:System.Object"/> is equal to the current <see cref="T:System.Object"/>; otherwise, false.
        /// </returns>
        public override bool Equals(object obj)
        {
            // Parent is compared by reference, so entities with equal names under different parent
            // instances are not equal.
            return obj is DatabaseEntity &&
                   this.ItemType == ((DatabaseEntity)obj).ItemType &&
                   this.FullName == ((DatabaseEntity)obj).FullName &&
                   this.Parent == ((DatabaseEntity)obj).Parent;
        }

        public virtual BaseConnection Connection
        {
            get { return Parent != null ? Parent.Connection : null; }
            // The setter discards the value; the connection always comes from the parent chain
            // unless a subclass overrides this.
            set {}
        }

        public virtual ServerVersion ServerVersion
        {
            get { return Parent != null ? Parent.ServerVersion : null; }
            set { }
        }

        public virtual string NameQuoted
        {
            get
            {
                return Quote(Name);
            }
        }

        public string Quote(string name)
        {
            return m_server.Quote(name);
        }

        /// <summary>
        /// Copies this entity's server to the child before OnCreated, so overrides of OnCreated can
        /// already quote names.
        /// </summary>
        protected void InitEntity(DatabaseEntity entity, string name)
        {
            entity.m_server = m_server;
            entity.Name = name;
            entity.OnCreated();
        }

    }//DatabaseEntity

}
