/*
 * Keeps a pair node through a link holder, which stores only the node's owner collection and id
 * and looks the node up again on every read.
 */
using Quest.Compare.Schema.Common.PlInterfaces;

namespace Quest.Compare.Schema.Common.Pl
{
	/// <summary>
	/// Facilitates temporaly dependence relationship information storing.
	/// </summary>
	public class CNSDepListItem
	{
		#region private members
		CNSLinkHolder			m_oNode = new CNSLinkHolder();
		#endregion

		#region public properties
        /// <summary>
        /// PairNode property.
        /// </summary>
        public ICNSPairNode PairNode
        {
            get
            {
                // A null link gives null, and an item that is not an ICNSPairNode makes this cast
                // throw.
                return (ICNSPairNode)m_oNode.Node;
            }
            set
            {
                m_oNode.Node = value;
            }
        }
		#endregion
	}
}
