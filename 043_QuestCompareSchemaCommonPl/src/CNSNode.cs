using System;
using System.Collections;
using Quest.Compare.General.Sys;
using Quest.Compare.General.SysInterfaces;

using Quest.Compare.Schema.Common.PlInterfaces;

namespace Quest.Compare.Schema.Common.Pl
{
    /// <summary>
    /// This is the Central Node System.
    /// 
    /// This class extends the named collection element with integrated tree (parent-references-permissions) functionality.
    /// </summary>

    public class CNSNode : CNSNamedCollection.Element, ICNSNode
    {

        #region Members
        /// <summary>
        /// This is an (internal) link to the parent CNSNode object from which it references.
        /// </summary>			
        private int m_nParentIdx = -1;
        /// <summary>
        /// Referencies to something.
        /// </summary>
        private ICNSTreeCollection m_itreecollReferences = null;
        /// <summary>
        /// Referenced by something.
        /// </summary>						
        private ICNSTreeCollection m_itreecollReferencedBy = null;
        /// <summary>
        /// Permissions of this object
        /// </summary>
        private ICNSTreeCollection m_itreecollPermissions = null;
        private string m_sComments = null;
        #endregion

        #region Properties
        /// <summary>
        /// The parent node of this node in the tree.
        /// </summary>
        public virtual ICNSNode Parent
        {
            // Only the parent's index is stored, not the object. It is resolved through the owner
            // collection on each read, so the parent must be in the same owner collection. -1
            // means there is no parent.
            get { return GetNode(m_nParentIdx); } // end of get
            // Setting null stores -1. Any other node stores its ID, which must be a key of this
            // node's owner collection for the getter to find it.
            set { m_nParentIdx = SetNode(value); } // end of set
        }
        /// <summary>
        /// This is a collection of all objects referenced by this item.
        /// </summary>
        public virtual ICNSTreeCollection References
        {
            get
            {
                // The collection is created on first access, so the property never returns null.
                // Dispose only disposes the collections that were actually created.
                if (m_itreecollReferences == null)
                    m_itreecollReferences = new CNSTreeCollection(this, GetOwnerCollection(), SQLObject.None);
                return (m_itreecollReferences);
            } // end of get
        }
        /// <summary>
        /// This is a collection of all objects which reference this item.
        /// </summary>
        public virtual ICNSTreeCollection ReferencedBy
        {
            get
            {
                if (m_itreecollReferencedBy == null)
                    m_itreecollReferencedBy = new CNSTreeCollection(this, GetOwnerCollection(), SQLObject.None);
                return (m_itreecollReferencedBy);
            } // end of get
        }
        /// <summary>
        /// The collection of permissions that belongs to this node.
        /// </summary>
        public virtual ICNSTreeCollection Permissions
        {
            get
            {
                if (m_itreecollPermissions == null)
                    m_itreecollPermissions = new CNSTreeCollection(this, GetOwnerCollection(), SQLObject.Permission);
                return (m_itreecollPermissions);
            }
        }
        /// <summary>
        /// This property is like an identifier property which can be used in dictionaries from nodes.
        /// </summary>		
        public virtual string Mask { get { return (Name); } }
        #endregion

        #region Local methods

        /// <summary>
        /// Find an element in the owner collection with the specified index.
        /// </summary>
        /// <param name="nIdx">
        /// Unique key to find, or a negative value if no node is set.
        /// </param>
        /// <returns>
        /// found element
        /// </returns>
        protected ICNSNode GetNode(int nIdx)
        {
            if (nIdx < 0)
                return (null);
            // An index that is not a key of the owner collection returns whatever the collection's
            // indexer gives for a missing key.
            return ((ICNSNode)((IDictionary)GetOwnerCollection())[nIdx]);
        } // end of GetNode
        /// <summary>
        /// Helper for extracting unique key-identifier from a node object
        /// </summary>
        /// <param name="Node">
        /// Node to examine and extract its key
        /// </param>
        /// <returns>
        /// unique key, or -1 for no node
        /// </returns>
        protected int SetNode(ICNSNode Node)
        {
            if (Node == null)
                return (-1);
            else
                return (((ICNSNamedItem)Node).GetID());
        } // end of SetNode
        /// <summary>
        /// Create a new object of specified type with a specified name in the owner collection
        /// and return it.
        /// </summary>			
        public virtual ICNSNode NewNode(Type Type, string sName)
        {
            // CreateItem returns the new item's key in the owner collection, and that key is then
            // used to fetch the created node back.
            return (((ICNSNode)((IDictionary)GetOwnerCollection())[((INamedAutoCollection)GetOwnerCollection()).CreateItem(Type, sName, null)]));
        } // end of NewNode
        /// <summary>
        /// Full name from the root. To be overridden.
        /// </summary>
        public override string FullName { get { return (Name); } set { } }
        /// <summary>
        /// The name as a string.
        /// </summary>		
        public override string ToString()
        { return (Name); } // end of ToString
        /// <summary>
        /// Hashing.
        /// </summary>
        public override int GetHashCode()
        { return (base.GetHashCode()); }// end of GetHashCode
        /// <summary>
        /// Both are nodes of the same type with equal full names.
        /// </summary>
        public override bool Equals(object obj)
        {
            // Equality needs the same item type and the same FullName. Hash codes come from the
            // base class, so two equal nodes may hash differently unless the base hash depends
            // only on those values.
            return (
                (obj is CNSNode) &&
                ItemType == ((CNSNode)obj).ItemType &&
                FullName == ((CNSNode)obj).FullName);
        } // end of Equals
        /// <summary>
        /// Connection of this server/database.
        /// </summary>
        public virtual ICNSConnection Connection
        {
            // Connection, RootManager and ServerVersion are all taken from the nearest ancestor.
            // The root node gives null unless a subclass overrides them. The setters do nothing.
            get
            {
                if (Parent != null)
                    return (Parent.Connection);
                else
                    return (null);
            } // end of get
            set { }
        }
        public virtual ICNSRootManager RootManager
        {
            get
            {
                if (Parent != null)
                    return (Parent.RootManager);
                else
                    return (null);
            } // end of get
            set { }
        }
        public virtual ICNSVersion ServerVersion
        {
            get
            {
                if (Parent != null)
                    return (Parent.ServerVersion);
                else
                    return (null);
            } // end of get
            set { }
        }

        public virtual ICNSNode ParentSchema
        {
            get
            {
                // A schema node returns itself. Any other node walks up to its nearest schema
                // ancestor, or null when there is none.
                if (ItemType == SQLObject.Schema)
                    return (this);
                else
                    if (Parent != null)
                        return (Parent.ParentSchema);
                    else
                        return (null);
            }
        }
        /// <summary>
        /// Tree level: 0 = root, increases to the leafs.
        /// </summary>
        public virtual int Level
        {
            get
            {
                // Each read walks the parent chain, so the cost grows with depth. A cycle in the
                // parent links would recurse without end.
                if (Parent == null)
                    return (0);
                else
                    return (Parent.Level + 1);
            } // end of get
        }
        #endregion

        #region ICNSNode Members

        /// <summary>
        /// IDs are assigned by the owner collection, so they cannot be set through the node.
        /// </summary>
        public int SetID(int value)
        {
            throw new NotImplementedException("Identifier property is readonly.");
        }

        public ICNSNamedCollection SetOwnerCollection(ICNSNamedCollection icnsonamedcol)
        {
            throw new NotImplementedException("Owner property is readonly.");
        }

        #endregion
        /// <summary>
        /// Quoted name. To be overridden by DB dependands.
        /// </summary>
        public virtual string NameQuoted { get { return (Quote(Name)); } }
        /// <summary>
        /// Quote an object's name, meaning not only plain apostrophs around.
        /// Should (usually, very normally!) to be overridden by DB dependands.
        /// </summary>
        /// <param name="sName">
        /// Object's name, usually in quotes (must be escaped).
        /// </param>
        /// <returns>
        /// Object's quoted name.
        /// </returns>
        protected virtual string Quote(string sName)
        {
            // Quoting depends on the DB type of the root manager. Before a root manager is
            // reachable through the parent chain, names are returned unquoted.
            if (RootManager != null && sName != null)
                switch (RootManager.DBType)
                {
                    case DBInd.MSSQL:
                        // A closing bracket in the name is doubled so it cannot end the
                        // identifier. For example, a]b becomes [a]]b].
                        return "[" + sName.Replace("]", "]]") + "]";
                    case DBInd.MySQL:
                        return "`" + sName.Replace("`", "``") + "`";
                    case DBInd.Oracle:
                    case DBInd.PgSQL:
                        // Oracle and PgSQL share double-quote quoting, and an embedded double
                        // quote is doubled. For example, a"b becomes "a""b".
                        return "\"" + sName.Replace("\"", "\"\"") + "\"";
                    default:
                        break;
                }
            // A null name, a missing root manager or an unlisted DB type all return the name
            // unchanged and unquoted.
            return (sName);
        } // end of Quote
        /// <summary>
        /// Get the full name for script use, in current mutation context.
        /// Which means, e.g. this node is a table, and schema name for it
        /// is required to be resolved.
        /// </summary>
        /// <returns>
        /// The table's full name quoted with its parent schema name.
        /// </returns>
        public virtual string ScriptFullName() { return (ScriptFullName(null)); }
        /// <summary>
        /// Get the full name for script use, in given schema context.
        /// </summary>
        /// <param name="sSchemaName">
        /// Schema's name in which context getting full name.
        /// </param>
        /// <returns>
        /// Tables's full name quoted with a specified schema.
        /// </returns>
        public virtual string ScriptFullName(string sSchemaName)
        {
            // An explicit schema name takes priority over the node's own parent schema. It goes
            // through Quote, but the node's part goes through NameQuoted, so an override of either
            // can make the two parts differ.
            if (sSchemaName != null)
                return (Quote(sSchemaName) + "." + NameQuoted);
            else
                if (ParentSchema != null)
                    return (ParentSchema.NameQuoted + "." + NameQuoted);
                else // less probable, hovewer doesn't mean failure
                    return (NameQuoted);
        } // end of ScriptFullName

        #region IDisposable Members

        /// <summary>
        /// Removes the node from the owner collection by its ID, but leaves the ID and owner link
        /// in place, so the node can still be identified after disposal. Only IDs above zero are
        /// removed. An ID of zero stays in the collection.
        /// </summary>
        public virtual void Dispose()
        {
            // remove this from the owner collection, but do not reset 
            // identification information of this
            if (GetOwnerCollection() != null && GetID() > 0)
                ((IDictionary)GetOwnerCollection()).Remove(GetID());
            // also delete inner collections
            IDisposable[] iColls =
            {
                m_itreecollReferences, m_itreecollReferencedBy, m_itreecollPermissions
            };
            // Null entries are skipped because these collections are only created lazily.
            foreach (IDisposable iColl in iColls)
                if (iColl != null)
                    iColl.Dispose();
        } // end of Dispose

        #endregion

        /// <summary>
        /// Comment to be used for documentation.
        /// </summary>
        public string Comments { get { return (m_sComments); } set { m_sComments = value; } }
        /// <summary>
        /// Create a new collection with specified type for
        /// the owner collection and for this context.
        /// </summary>
        /// <param name="indCollType">
        /// Type of collection created.
        /// </param>
        /// <returns>
        /// New collection of specified type.
        /// </returns>
        protected virtual CNSTreeCollection NewCNSTreeCollection(SQLObject indCollType)
        {
            return (NewCNSTreeCollection(indCollType, GetOwnerCollection()));
        } // end of NewCNSTreeCollection
        /// <summary>
        /// Create a new collection with specified type for
        /// specified owner collection and for this context.
        /// </summary>
        /// <param name="indCollType">
        /// Type of collection created.
        /// </param>
        /// <param name="iNamedCollection">
        /// Owner collection of created collection.
        /// </param>
        /// <returns>
        /// New collection of specified type.
        /// </returns>
        protected virtual CNSTreeCollection NewCNSTreeCollection(
            SQLObject indCollType, ICNSNamedCollection iNamedCollection)
        {
            // Unlike the lazy property collections, these are created with the extra true
            // argument.
            return (new CNSTreeCollection(this, iNamedCollection, indCollType, true));
        }

    } // end of CNSNode
} // end of CNSNode.cs
