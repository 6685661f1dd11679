/*
 * Holds one MySQL index: its kind and a sorted list of indexed-column entries. OnCreated creates
 * that list. ItemType is always Index. IsEqualTo compares two indexes by parent name, kind and
 * each column entry.
 */
using System;
using System.Collections;
using Quest.Compare.Schema.Common.Pl;
using Quest.Compare.Schema.Common.PlInterfaces;
using Quest.Compare.General.Sys;
using Quest.Compare.General.SysInterfaces;

namespace Quest.Compare.Schema.MySQL.DBModel
{
	public class CNSMIndex:CNSMNode
	{
		public SortedList IndexedColumns
		{
			get
			{
				return m_listIndexedColumns;
			}
		}
		public MySQLIndexType Type
		{
			get
			{
				return m_Type;
			}
			set
			{
				m_Type = value;
			}
		}
		private SortedList m_listIndexedColumns;
		private MySQLIndexType m_Type;

		//Item type
		public override SQLObject ItemType
		{
			get
			{
				return SQLObject.Index;
			}
		}

		//Full name
		public override string FullName
		{
			get
			{
				return Parent.FullName + "." + Name;
			}
			set
			{
			}
		}

		//Initialization
		public override void OnCreated()
		{
			// SortedList keeps its entries in key order, so GetByIndex in IsEqualTo walks both
			// indexes in key order, not in the order columns were added.
			m_listIndexedColumns = new SortedList();
		}

		//Is node equal to another starting from the element name
		public new bool IsEqualTo(ICNSNode Node)
		{
			try
			{
				// Parent names are compared after ToLower, so "Orders" matches "orders". A Node
				// that is not a CNSMIndex throws on the cast, and the catch returns false. The
				// index's own name is not compared.
				if(Node.Parent.Name.ToLower() != Parent.Name.ToLower() ||
					((CNSMIndex)Node).Type != Type ||
					((CNSMIndex)Node).IndexedColumns.Count != IndexedColumns.Count)
					return false;
				else
				{
					for(int i = 0; i < IndexedColumns.Count; i++)
					{
						CNSMIndexedColumn iterColumn = (CNSMIndexedColumn)
							IndexedColumns.GetByIndex(i);
						CNSMIndexedColumn iterOtherColumn = (CNSMIndexedColumn)
							((CNSMIndex)Node).IndexedColumns.GetByIndex(i);
						// Each entry must agree on column name, SubPart and Descended. A
						// difference in any one of them makes the indexes unequal.
						if(iterColumn.Column.Name != iterOtherColumn.Column.Name
							|| iterColumn.SubPart != iterOtherColumn.SubPart ||
							iterColumn.Descended != iterOtherColumn.Descended)
							return false;
					}
				}
			}
			catch
			{
				return false;
			}
			return true;
		}
	}
}
