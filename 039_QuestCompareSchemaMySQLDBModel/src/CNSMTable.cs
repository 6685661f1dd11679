/*
 * Holds one MySQL table: tree collections of its columns, indexes, foreign keys, foreign keys
 * pointing at it from other tables, and triggers, plus its storage options. OnCreated must run
 * before any collection is used, because each one is created there against the node's owner
 * collection. The engine, collation and primary key are stored as indexes obtained from SetNode
 * and read back with GetNode, with -1 meaning none has been set. The Comment getter removes the
 * free-space note that InnoDB tables carry.
 */
using System;
using System.Collections;
using Quest.Compare.Schema.Common.Pl;
using Quest.Compare.Schema.Common.PlInterfaces;
using Quest.Compare.General.Sys;
using Quest.Compare.General.SysInterfaces;

namespace Quest.Compare.Schema.MySQL.DBModel
{
	public class CNSMTable:CNSMNode, ICNSNodeWithColumns
	{
		//col - ns tree col
		public ICNSTreeCollection Columns
		{
			get
			{
				return m_itreecollColumns;
			}
		}
		public ArrayList ColumnsRightSequence
		{
			get
			{
				return m_alColumnsRightSequence;
			}
		}
		//Indexes - ns tree col
		public ICNSTreeCollection Indexes
		{
			get
			{
				return m_itreecollIndexes;
			}
		}
		//ForeignKeys - ns tree col
		public ICNSTreeCollection KeysForeign
		{
			get
			{
				return m_itreecollKeysForeign;
			}
		}
		//FKFrom collection - ns tree col
		public ICNSTreeCollection FKeysFrom
		{
			get
			{
				return m_itreecollFKeysFrom;
			}
		}
		//Triggers - ns tree col
		public ICNSTreeCollection Triggers
		{
			get
			{
				return m_itreecollTriggers;
			}
		}

		//Table storage engine
		public CNSMEngine Engine
		{
			get
			{
				return (CNSMEngine)GetNode(m_nEngineIdx);
			}
			set
			{
				// Only the index returned by SetNode is kept, and the getter resolves it again on
				// each read.
				m_nEngineIdx = base.SetNode(value);
			}
		}
		//Common attributes of a table
		public string RowFormat
		{
			get
			{
				return m_sRowFormat;
			}
			set
			{
				m_sRowFormat = value;
			}
		}
		public int MinRows
		{
			get
			{
				return m_nMinRows;
			}
			set
			{
				m_nMinRows = value;
			}
		}
		public int MaxRows
		{
			get
			{
				return m_nMaxRows;
			}
			set
			{
				m_nMaxRows = value;
			}
		}
		public int AvgRowLength
		{
			get
			{
				return m_nAvgRowLength;
			}
			set
			{
				m_nAvgRowLength = value;
			}
		}
		public CNSMCollation Collation
		{
			get
			{
				return (CNSMCollation)GetNode(m_nCollationIdx);
			}
			set
			{
				m_nCollationIdx = base.SetNode(value);
			}
		}
		public int AutoIncrement
		{
			get
			{
				return m_nAutoIncrement;
			}
			set
			{
				m_nAutoIncrement = value;
			}
		}
		public string UnionExtension
		{
			get
			{
				return m_sUnionExtension;
			}
			set
			{
				m_sUnionExtension = value; 
			}
		}
		public string InsertMethod
		{
			get
			{
				return m_sInsertMethod;
			}
			set
			{
				m_sInsertMethod = value;
			}
		}
		public string CreateOptions
		{
			get
			{
				return m_sCreateOptions;
			}
			set
			{
				m_sCreateOptions = value;
			}
		}
		public string Comment
		{
			get
			{
				// The m_nEngineIdx check keeps Engine from being read when no engine has been set.
				// The engine name match is exact and case-sensitive.
				if(m_nEngineIdx >= 0 && Engine.Name == "InnoDB" && m_sComment != null)
				{
					// LastIndexOf finds the final "InnoDB free:" note. If the comment starts with
					// it, the result is empty. Otherwise the text is cut two characters before it:
					// "orders; InnoDB free: 4096 kB" gives index 8 and returns "orders".
					int nFreeIdx = m_sComment.LastIndexOf("InnoDB free:");
					if(nFreeIdx == 0)
						return string.Empty;
					else if(nFreeIdx > 0)
						return m_sComment.Substring(0, nFreeIdx - 2);
				}
				return m_sComment;
			}
			set
			{
				m_sComment = value; 
			}
		}
		//Indexes Attributes
		public int PackKeys
		{
			get
			{
				return m_nPackKeys;
			}
			set
			{
				m_nPackKeys = value;
			}
		}
		//MYISAM atributes
		public int Checksum
		{
			get
			{
				return m_nChecksum;
			}
			set
			{
				m_nChecksum = value;
			}
		}
		public int DelayKeyWrite
		{
			get
			{
				return m_nDelayKeyWrite;
			}
			set
			{
				m_nDelayKeyWrite = value;
			}
		}

		//Primary key
		public CNSMIndex PrimaryKey
		{
			get
			{
				return (CNSMIndex)GetNode(m_nPrimaryKeyIdx);
			}
			set
			{
				m_nPrimaryKeyIdx = base.SetNode(value);
			}
		}

		//Item type
		public override SQLObject ItemType
		{
			get
			{
				return SQLObject.Table;
			}
		}

		//Initialization
		public override void OnCreated()
		{
			// Every collection shares this node's owner collection. FKeysFrom uses the same
			// KeysForeign object type as KeysForeign but is a separate collection.
			m_itreecollColumns = new CNSTreeCollection(this, GetOwnerCollection(),
				SQLObject.Columns);
			m_alColumnsRightSequence = new ArrayList();
			m_itreecollIndexes = new CNSTreeCollection(this, GetOwnerCollection(),
				SQLObject.Indexes);
			m_itreecollKeysForeign = new CNSTreeCollection(this, GetOwnerCollection(),
				SQLObject.KeysForeign);
			m_itreecollFKeysFrom = new CNSTreeCollection(this, GetOwnerCollection(),
				SQLObject.KeysForeign);
			m_itreecollTriggers = new CNSTreeCollection(this, GetOwnerCollection(),
				SQLObject.Triggers);
		}
		//col - ns tree col
		private ICNSTreeCollection m_itreecollColumns;
		private ArrayList m_alColumnsRightSequence;
		//Indexes - ns tree col
		private ICNSTreeCollection m_itreecollIndexes;
		//ForeignKeys - ns tree col
		private ICNSTreeCollection m_itreecollKeysForeign;
		//FKFrom collection - ns tree col
		private ICNSTreeCollection m_itreecollFKeysFrom;
		//Triggers - ns tree col
		private ICNSTreeCollection m_itreecollTriggers;

		//Table storage engine
		private int m_nEngineIdx = -1;
		//Common attributes of a table
		private string m_sRowFormat;				//RowFormat
		private int m_nMinRows;						//MinRows
		private int m_nMaxRows;						//MaxRows
		private int m_nAvgRowLength;				//AvgRowLength
		/// <summary>
		/// As with the engine and primary-key indexes, -1 marks that no collation node has been
		/// set.
		/// </summary>
		private int m_nCollationIdx = -1;			//Collation
		private int m_nAutoIncrement;				//AutoIncrement
		private string m_sUnionExtension;			//MERGE Tables
		private string m_sInsertMethod;				//Insert method
		private string m_sCreateOptions;			//CreateOptions
		private string m_sComment;					//Comment
		//Indexes Attributes
		private int m_nPrimaryKeyIdx = -1;			//PrimaryKey
		private int m_nPackKeys;						//PackKeys
		//MyISAM attributes
		private int m_nChecksum;					//Checksum
		private int m_nDelayKeyWrite;				//DelayKeyWrite
	}
}
