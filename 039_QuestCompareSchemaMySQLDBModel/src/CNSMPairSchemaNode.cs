/*
 * Keeps its parent pair as an index into the owning collection instead of a reference. The Parent
 * getter looks that index up through IDictionary and returns null while the index is still -1.
 */
using System.Collections;
using Quest.Compare.Schema.Common.Pl;
using Quest.Compare.Schema.Common.PlInterfaces;
using Quest.Compare.General.Sys;
using Quest.Compare.General.SysInterfaces;

namespace Quest.Compare.Schema.MySQL.DBModel
{
	public class CNSMPairSchemaNode:CNSMPairNode
	{
		//Parent
		public override ICNSPairNode Parent
		{
			set
			{
				m_nParentIdx = base.SetPairNode(value);
			}
			get
			{
				return m_nParentIdx < 0 ? null :
					(ICNSPairNode)((IDictionary)GetOwnerCollection())[m_nParentIdx];
			}
		}
		private int m_nParentIdx = -1;
		public CNSMPairSchemaNode():base(){}
	}
}
