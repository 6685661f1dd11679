// Stand-in for DevExpress: the tool windows of the report designer (field list, property grid, report
// explorer, group and sort) and its bar manager; each shows or keeps what concerns the design panel.
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;

namespace DevExpress.XtraReports.UserDesigner
{
    public class XRDesignFieldList : UserControl
    {
        readonly TreeList tree = new TreeList { Dock = DockStyle.Fill };

        public XRDesignFieldList()
        {
            tree.OptionsBehavior.DragNodes = true; // fields are dragged onto the design panel's bands
            Controls.Add(tree);
            tree.FocusedNodeChanged += (s, e) => FocusedNodeChanged?.Invoke(this, e);
        }

        public XRDesignPanel XRDesignPanel { get; set; }
        public TreeListNode FocusedNode => tree.FocusedNode;
        public event FocusedNodeChangedEventHandler FocusedNodeChanged;

        /// <summary>Lists the data sources' tables and their columns (a DataSet's tables, a list's members).</summary>
        public void UpdateDataSource(IServiceProvider host, object[] dataSources)
        {
            tree.ClearNodes();
            if (tree.Columns.Count == 0) tree.Columns.Add().Visible = true;
            foreach (object ds in dataSources)
            {
                if (ds is System.Data.DataSet set)
                    foreach (System.Data.DataTable t in set.Tables)
                    {
                        TreeListNode n = tree.AppendNode(new object[] { t.TableName }, null);
                        foreach (System.Data.DataColumn c in t.Columns) tree.AppendNode(new object[] { c.ColumnName }, n);
                    }
                else if (ds != null)
                    foreach (PropertyDescriptor p in ListBindingHelper.GetListItemProperties(ds)) tree.AppendNode(new object[] { p.Name }, null);
            }
        }
    }

    public class XRDesignPropertyGrid : UserControl
    {
        public XRDesignPropertyGrid() { Controls.Add(new PropertyGrid { Dock = DockStyle.Fill }); }
        public XRDesignPanel XRDesignPanel { get; set; }
    }

    public class XRDesignReportExplorer : UserControl
    {
        public XRDesignPanel XRDesignPanel { get; set; }
    }

    public class XRDesignGroupAndSort : UserControl
    {
        public XRDesignPanel XRDesignPanel { get; set; }
    }

    public class XRDesignBarManager : BarManager
    {
        public XRDesignBarManager() { }
        public XRDesignBarManager(IContainer container) : base(container) { }
        public XRDesignPanel XRDesignPanel { get; private set; }
        public bool AllowShowToolbarsPopup { get; set; } = true;
        /// <summary>The designer's toolbar images (none are kept by the stand-in).</summary>
        public new System.Windows.Forms.ImageList.ImageCollection Images { get; } = new System.Windows.Forms.ImageList().Images;
        public void Initialize(XRDesignPanel panel) { XRDesignPanel = panel; }
    }
}
