/*
 * Stores one block's end offset, name, label, state flags and parent. The start offset is not
 * stored but asked of the owning collection on each call, so it follows the block's position
 * there. Name and FriendlyName read the same field. Filled is always true and Refresh does
 * nothing.
 */
using System;

using Quest.Compare.General.SysInterfaces;

namespace Quest.Compare.General.Sys
{
	/// <summary>
	/// A marked block of a compared document: it ends at its offset and starts after the block
	/// before it in the collection that owns it.
	/// </summary>
	public class CNSOffsetBlock : ICNSOffsetBlock
	{
		private ICNSOffsetBlocks m_owner;
		private int m_nEndOffset;
		private string m_sName;
		private ICNSOffsetBlock_States m_states;
		private ICNSOffsetBlock m_parent;
		private string m_sLabel;

		public CNSOffsetBlock(ICNSOffsetBlocks owner, int nEndOffset, string sName, ICNSOffsetBlock_States states, ICNSOffsetBlock parent, string sLabel)
		{
			m_owner = owner;
			m_nEndOffset = nEndOffset;
			m_sName = sName;
			m_states = states;
			m_parent = parent;
			m_sLabel = sLabel;
		}

		#region ICNSOffsetBlock Members

		public ICNSOffsetBlocks Owner { get { return m_owner; } }

		public ICNSOffsetBlock_States States { get { return m_states; } set { m_states = value; } }

		/// <summary>
		/// The start is recomputed by the owner each time, so it can change when blocks before this
		/// one are added or removed.
		/// </summary>
		public int GetStartOffset()
		{
			return m_owner.GetStartOffsetOfValue(this);
		}

		public int GetEndOffset()
		{
			return m_nEndOffset;
		}

		/// <summary>
		/// The states are tested as bit flags, so a block can carry several at once. With
		/// Equal|Modified, both Equeal and Modified are true.
		/// </summary>
		public bool Equeal { get { return (m_states & ICNSOffsetBlock_States.Equal) != 0; } }

		public bool Modified { get { return (m_states & ICNSOffsetBlock_States.Modified) != 0; } }

		public bool Different { get { return (m_states & ICNSOffsetBlock_States.Different) != 0; } }

		public ICNSOffsetBlock Parent { get { return m_parent; } set { m_parent = value; } }

		public string Label { get { return m_sLabel; } set { m_sLabel = value; } }

		#endregion

		#region ICNSNamedObject Members

		public string Name { get { return m_sName; } set { m_sName = value; } }

		public string FriendlyName { get { return m_sName; } }

		/// <summary>
		/// The setter discards its value, so Filled stays true.
		/// </summary>
		public bool Filled { get { return true; } set { } }

		public void Refresh()
		{
		}

		#endregion
	}
}
