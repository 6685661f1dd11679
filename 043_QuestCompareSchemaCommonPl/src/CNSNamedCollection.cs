/*
 * Extends NamedAutoCollection so that every Element added records the collection as its owner, and
 * lets the collection point to a parent collection, so code can walk up from an item to its owner
 * and then to that owner's parent. Owner and parent are plain references, set by Add and
 * SetParentCollection respectively.
 */
using System;

using Quest.Compare.General.Sys;
using Quest.Compare.General.SysInterfaces;
using Quest.Compare.Schema.Common.PlInterfaces;

namespace Quest.Compare.Schema.Common.Pl
{
    /// <summary>
    /// Owns the nodes (or the pairs) of one compare side by their IDs; each element knows the
    /// collection that owns it.
    /// </summary>
    public class CNSNamedCollection : NamedAutoCollection, ICNSNamedCollection
    {
        #region Embedded classes

        /// <summary>
        /// Declared with new to hide the base Element, so code that names
        /// CNSNamedCollection.Element gets this type with its owner link.
        /// </summary>
        public new class Element : NamedAutoCollection.Element, ICNSNamedItem
        {
            private ICNSNamedCollection m_icnsownercol = null;

            public Element() : base()
            {}

            public ICNSNamedCollection GetOwnerCollection()
            {
                return m_icnsownercol;
            }

            /// <summary>
            /// Internal, so only code in this assembly, such as Add, can change the owner.
            /// </summary>
            internal void SetOwner(ICNSNamedCollection icnsownercol)
            {
                m_icnsownercol = icnsownercol;
            }

            /// <summary>
            /// Virtual, with Unspecified as the default; derived elements override it to report
            /// their own SQLObject type.
            /// </summary>
            public virtual SQLObject ItemType
            {
                get { return SQLObject.Unspecified; }
            }
        }// end of embedded class Element
        #endregion

        private ICNSNamedCollection m_icnsParent = null;

        public CNSNamedCollection() : base()
        {}

        public override int Add(object oValue)
        {
            // Only Element instances get an owner; other objects are still added, but with no
            // owner link.
            if (oValue is Element)
                ((Element)oValue).SetOwner(this);
            return base.Add(oValue);
        }

        #region ICNSNamedCollection Members

        public ICNSNamedCollection GetParentCollection()
        {
            return m_icnsParent;
        }

        public void SetParentCollection(ICNSNamedCollection collectionParent)
        {
            m_icnsParent = collectionParent;
        }

        #endregion
    }
}
