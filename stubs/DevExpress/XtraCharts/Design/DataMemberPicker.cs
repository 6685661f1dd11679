// Stand-in for DevExpress: a tree of a data source's lists and members to pick a chart binding from.
using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;

namespace DevExpress.XtraCharts.Design
{
    public class DataMemberPicker : UserControl
    {
        readonly TreeView tree = new TreeView { Dock = DockStyle.Fill, HideSelection = false };

        public DataMemberPicker()
        {
            Controls.Add(tree);
            tree.DoubleClick += (s, e) => TreeViewDoubleClick?.Invoke(this, e);
        }

        public event EventHandler TreeViewDoubleClick;

        /// <summary>The path of the selected member ("Table.Column"), or empty.</summary>
        public string DataMember => tree.SelectedNode?.Tag as string ?? "";
        public bool IsDataMemberNode => tree.SelectedNode != null && tree.SelectedNode.Nodes.Count == 0 && tree.SelectedNode.Tag is string;

        public void FillDataSource(object dataSource)
        {
            tree.Nodes.Clear();
            if (dataSource is DataSet ds)
                foreach (DataTable t in ds.Tables)
                {
                    TreeNode n = tree.Nodes.Add(t.TableName);
                    n.Tag = t.TableName;
                    foreach (DataColumn c in t.Columns) n.Nodes.Add(c.ColumnName).Tag = t.TableName + "." + c.ColumnName;
                }
            else if (dataSource != null)
                foreach (PropertyDescriptor p in ListBindingHelper.GetListItemProperties(dataSource)) tree.Nodes.Add(p.Name).Tag = p.Name;
        }

        public void Start() { }
        public void ExpandTree() { tree.ExpandAll(); }
        public void SelectNoneDataMember() { tree.SelectedNode = null; }
    }
}
