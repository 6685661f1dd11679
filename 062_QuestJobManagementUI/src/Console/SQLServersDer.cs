/*
 * Tree of SQL servers and folders built from a JMFolder. Setting Folders wraps the folder in a
 * JMObjWrapCol, and that wrapper's ArrayList becomes the tree's data source. Each node carries its
 * JMObjWrap in the treeListJMObj column. The overridden image, click and context-menu handlers
 * look up that wrapper and pass the event on to it. UpdateServersState pushes new server state
 * into the wrappers, then recomputes folder state and repaints.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using Quest.JobManagement.Factory;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;

namespace Quest.JobManagement.UI.Console
{
    public class SQLServersDer : SQLServers
    {
        /// <summary>
        /// Null until Folders is first given a non-null value; UpdateServersState relies on it
        /// being set by then.
        /// </summary>
        private JMObjWrapCol m_JMObjWrapCol = null;

        public JMFolder Folders
        {
            get
            {
                if (m_JMObjWrapCol != null)
                {
                    return m_JMObjWrapCol.JMFolder;
                }
                return null;
            }
            set
            {
                // A null value is ignored, so the current tree and wrapper stay as they were.
                if (value == null)
                {
                    return;
                }
                m_JMObjWrapCol = new JMObjWrapCol(value, this);
                m_treeList.DataSource = null;
                m_treeList.DataSource = m_JMObjWrapCol.ArrayList;
                // Only the first root node is expanded, and only when it has children.
                if (m_treeList.Nodes.FirstNode != null && m_treeList.Nodes.FirstNode.HasChildren)
                {
                    m_treeList.Nodes.FirstNode.ExpandAll();
                }
            }
        }

        protected override void cmMenu_Opening(object sender, EventArgs e)
        {
            // m_focusedNode is set by the right-click in m_treeList_MouseDown; it is null when the
            // click hit empty space, and then no menu logic runs.
            if (m_focusedNode != null)
            {
                JMObjWrap firstLevel = m_focusedNode.GetValue(treeListJMObj) as JMObjWrap;
                firstLevel.cmMenu_Opening(sender, e);
            }
        }

        override public void UpdateServersState( JMServerCol servers)
        {
            // now you need to update states of nodes in the wrap structure 
            m_JMObjWrapCol.UpdateServersState(servers);
            // Servers are updated first, then folders, and the tree is repainted last so the state
            // images show the new values.
            m_JMObjWrapCol.UpdateFolderState();
            
            m_treeList.Refresh();
        }

        protected override void m_treeList_GetSelectImage(object sender, GetSelectImageEventArgs e)
        {
            JMObjWrap firstLevel = e.Node.GetValue(treeListJMObj) as JMObjWrap;
            firstLevel.m_treeList_GetSelectImage(sender, e);
        }

        protected override void m_treeList_GetStateImage(object sender, GetStateImageEventArgs e)
        {
            JMObjWrap firstLevel = e.Node.GetValue(treeListJMObj) as JMObjWrap;
            firstLevel.m_treeList_GetStateImage(sender, e);
            // A root node named "SQL Server" is given image index 4 over whatever the wrapper
            // chose, but only when the image list holds at least five images, so that index
            // exists.
            if (imageList1.Images.Count > 4)
            {
                if (e.Node.ParentNode == null && e.Node.GetValue(treeListName).ToString() == "SQL Server")
                {
                    e.NodeImageIndex = 4;
                }
            }
        }


        protected override void m_treeList_SelectImageClick(object sender, NodeClickEventArgs e)
        {
            JMObjWrap firstLevel = e.Node.GetValue(treeListJMObj) as JMObjWrap;
            firstLevel.m_treeList_SelectImageClick(sender, e);
        }

        protected override void m_treeList_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                // The hit test uses the current cursor position rather than the event's
                // coordinates, converted into tree-client space.
                TreeListHitInfo hi = m_treeList.CalcHitInfo(m_treeList.PointToClient(Control.MousePosition));
                m_focusedNode = hi.Node; 
            }

            if( e.Button == MouseButtons.Left && e.Clicks == 2)
            {
                TreeListHitInfo hi = m_treeList.CalcHitInfo(m_treeList.PointToClient(Control.MousePosition));
                m_focusedNode = hi.Node;

                
                if (m_focusedNode == null)
                {
                    return;
                }
                // A double-click on a leaf node acts like a click on its select image;
                // double-clicks on nodes with children are not forwarded.
                if (!m_focusedNode.HasChildren)
                {
                    JMObjWrap firstLevel = m_focusedNode.GetValue(treeListJMObj) as JMObjWrap;
                    firstLevel.m_treeList_SelectImageClick(sender, new NodeClickEventArgs(m_focusedNode, Control.MousePosition));
                }
            }
        }
    }
}
