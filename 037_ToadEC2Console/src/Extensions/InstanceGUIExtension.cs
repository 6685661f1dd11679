/*
 * Fills a tree list with one row per volume of a machine instance, largest size first. On first
 * use, when the list has no columns, it makes the list read-only, without expand buttons or
 * indicator, and adds five columns. Their order matches the cell order of each row. Each node's
 * Tag holds its volume object so it can be read back from a selected node.
 */
using System;
using System.Linq;
using TelroRia.ModelExtensions;
using Quest.Toad.TreeList;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.Columns;

namespace Toad.EC2.Console.Extensions
{
    public static class InstanceGUIExtension
    {
        /// <summary>
        /// Existing nodes are cleared on each call, and the refill sits between BeginUpdate and
        /// EndUpdate so the list redraws once.
        /// </summary>
        public static void RenderVolumesToTreeList(this MachineInstance instance, ToadTreeList treeList)
        {
            // Columns are built only when none exist, so a list that is already set up keeps its
            // columns.
            if (treeList.Columns.Count == 0) SetupTreeList(treeList);
            treeList.BeginUpdate();
            treeList.ClearNodes();

            TreeListNode attNode;
            foreach (var vol in instance.Volumes.OrderByDescending(o => o.Size))
            {
                // A volume without an attach time gets an empty cell in the Attached Time column.
                attNode = treeList.AppendNode(new object[]
                {
                    vol.Size,
                    vol.Device,
                    vol.VolumeId,
                    vol.AttachTime.HasValue ? vol.AttachTime.Value.ToString("dd/MM/yyyy hh:mm") : string.Empty,
                    vol.Purpose
                }, null);
                attNode.Tag = vol;
            }
            // Best fit runs after the rows are added, so the widths follow the content.
            treeList.BestFitColumns(true);
            treeList.EndUpdate();
        }

        private static void SetupTreeList(ToadTreeList treeList)
        {
            treeList.OptionsBehavior.Editable = false;
            treeList.OptionsView.AutoWidth = false;
            treeList.OptionsView.ShowButtons = false;
            treeList.IndicatorWidth = 0;
            CreateColumns(treeList);
        }

        /// <summary>
        /// AbsoluteIndex must follow the cell order in RenderVolumesToTreeList. Attached Time and
        /// Purpose are hidden, although their cells are still filled.
        /// </summary>
        private static void CreateColumns(ToadTreeList treeList)
        {
            treeList.Columns.Clear();

            var column1 = treeList.Columns.Add();
            column1.Caption = "Size";
            column1.AbsoluteIndex = 0;
            column1.VisibleIndex = 0;

            var column4 = treeList.Columns.Add();
            column4.Caption = "Device";
            column4.AbsoluteIndex = 1;
            column4.VisibleIndex = 1;

            var column3 = treeList.Columns.Add();
            column3.Caption = "ID";
            column3.AbsoluteIndex = 2;
            column3.VisibleIndex = 2;

            var column5 = treeList.Columns.Add();
            column5.Caption = "Attached Time";
            column5.AbsoluteIndex = 3;
            column5.VisibleIndex = 3;
            column5.Visible = false;

            var column2 = treeList.Columns.Add();
            column2.Caption = "Purpose";
            column2.AbsoluteIndex = 4;
            column2.VisibleIndex = 4;
            column2.Visible = false;
        }
    }
}
