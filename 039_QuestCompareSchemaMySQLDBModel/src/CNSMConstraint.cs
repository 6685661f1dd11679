/*
 * Holds one MySQL constraint as a node: the columns it indexes (column nodes), the owner, name and
 * column names it references (strings), and the delete, update and matching options. OnCreated
 * must run before either column list is read, because the lists are created only there. ItemType
 * is not fixed by the class and comes from SetType. IsEqualTo compares two constraints field by
 * field, then column by column in list order.
 */
using System.Collections;
using Quest.Compare.Schema.Common.Pl;
using Quest.Compare.Schema.Common.PlInterfaces;
using Quest.Compare.General.Sys;
using Quest.Compare.General.SysInterfaces;

namespace Quest.Compare.Schema.MySQL.DBModel
{
	public class CNSMConstraint:CNSMNode
	{
		public ArrayList IndexedColumns
		{
			get
			{
				return m_alIndexedColumns;
			}
		}
		public string RefOwner
		{
			get
			{
				return m_sRefOwner;
			}
			set
			{
				m_sRefOwner = value;
			}
		}
		public string RefName
		{
			get
			{
				return m_sRefName;
			}
			set
			{
				m_sRefName = value;
			}
		}
		public ArrayList RefColumns
		{
			get
			{
				return m_alRefColumns;
			}
		}
		public MySQLFKeyAction OnDelete
		{
			get
			{
				return m_eOnDelete;
			}
			set
			{
				m_eOnDelete = value;
			}
		}
		public MySQLFKeyAction OnUpdate
		{
			get
			{
				return m_eOnUpdate;
			}
			set
			{
				m_eOnUpdate = value;
			}
		}
		public MySQLFKeyMatching Matching
		{
			get
			{
				return m_eMatching;
			}
			set
			{
				m_eMatching = value;
			}
		}
		private ArrayList m_alIndexedColumns;
		private string m_sRefOwner;
		private string m_sRefName;
		private ArrayList m_alRefColumns;
		private MySQLFKeyAction m_eOnDelete;
		private MySQLFKeyAction m_eOnUpdate;
		private MySQLFKeyMatching m_eMatching;

		//Item type
		public override SQLObject ItemType
		{
			get
			{
				return m_ItemType;
			}
		}
		/// <summary>
		/// ItemType keeps its default value until this is called, so whoever builds the node must
		/// set the concrete constraint kind here.
		/// </summary>
		public void SetType(SQLObject type)
		{
			m_ItemType = type;
		}
		private SQLObject m_ItemType;

		//Full name
		public override string FullName
		{
			get
			{
				// Built from the parent's full name, so a parent named "shop.orders" and a
				// constraint "fk_cust" give "shop.orders.fk_cust"; the setter discards the value.
				return Parent.FullName + "." + Name;
			}
			set
			{
			}
		}

		//Initialization
		public override void OnCreated()
		{
			// Until this runs, IndexedColumns and RefColumns both return null.
			m_alIndexedColumns = new ArrayList();
			m_alRefColumns = new ArrayList();
		}

		//Is node equal to another starting from the element name
		public new bool IsEqualTo(ICNSNode Node)
		{
			// Any exception, such as a missing Parent or a list entry of an unexpected type, ends
			// in false rather than escaping. Matching is not part of the comparison.
			try
			{
				if(!(Node is CNSMConstraint))
					return false;
				// Parent names are compared case-sensitively here. The counts are checked first so
				// that the loops below can index both lists with the same i.
				if(Node.Parent.Name != Parent.Name ||
					((CNSMConstraint)Node).RefOwner != RefOwner ||
					((CNSMConstraint)Node).RefName != RefName ||
					((CNSMConstraint)Node).IndexedColumns.Count != IndexedColumns.Count ||
					((CNSMConstraint)Node).RefColumns.Count != RefColumns.Count ||
					((CNSMConstraint)Node).OnDelete != OnDelete ||
					((CNSMConstraint)Node).OnUpdate != OnUpdate)
					return false;
				else
				{
					// Indexed columns must match by Name at each position, so the same columns in
					// a different order count as unequal.
					for(int i = 0; i < IndexedColumns.Count; i++)
					{
						CNSMColumn iterColumn = (CNSMColumn)IndexedColumns[i];
						CNSMColumn iterOtherColumn = (CNSMColumn)
							((CNSMConstraint)Node).IndexedColumns[i];
						if(iterColumn.Name != iterOtherColumn.Name)
							return false;
					}
					// Referenced columns are stored as plain strings and compared position by
					// position, case-sensitively.
					for(int i = 0; i < RefColumns.Count; i++)
						if((string)RefColumns[i] != 
							(string)((CNSMConstraint)Node).RefColumns[i])
							return false;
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
