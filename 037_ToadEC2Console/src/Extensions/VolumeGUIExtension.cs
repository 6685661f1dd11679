/*
 * Renders volume collections into tree lists in two layouts. RenderUnassignedTreeList keeps only
 * volumes whose status is "available" and shows four columns. RenderToManageVolumeTreeList shows
 * every volume in nine columns and looks up an instance name for each from resource tags. Both
 * sort by size descending, clear the list first, store each volume in its node's Tag, and set up
 * columns only when the list has none. The column order in each setup method must match the cell
 * order of the array built for each node.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using TelroRia.ModelExtensions;
using Quest.Toad.TreeList;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.Columns;

namespace Toad.EC2.Console.Extensions
{
    public static class VolumeGUIExtension
    {
        /// <summary>
        /// The status match with "available" is exact and case-sensitive.
        /// </summary>
        public static void RenderUnassignedTreeList(this IEnumerable<Volume> UnassignedVolumes, ToadTreeList treeList)
        {
            if (treeList.Columns.Count == 0) SetUpTreeList(treeList);
            treeList.BeginUpdate();
            treeList.ClearNodes();

            TreeListNode attNode;
            foreach (var vol in UnassignedVolumes.Where(vol => vol.Status.Equals("available")).OrderByDescending(o => o.Size))
            {
                attNode = treeList.AppendNode(new object[]
                {
                    vol.Size,
                    vol.VolumeId,
                    vol.CreateTime.ToString("dd/MM/yyyy hh:mm"),
                    vol.Purpose
                }, null);
                attNode.Tag = vol;
            }
            // Unlike the manage view, column fitting here happens only once, in SetUpTreeList,
            // before any rows exist.
            treeList.EndUpdate();
        }

        private static void SetUpTreeList(ToadTreeList treeList)
        {
            treeList.OptionsBehavior.Editable = false;
            treeList.OptionsView.AutoWidth = false;
            treeList.OptionsView.ShowButtons = false;
            treeList.IndicatorWidth = 0;
            CreateColumns(treeList);
            // Runs while the list is still empty, right after the columns are created.
            treeList.BestFitColumns(true);
        }

        /// <summary>
        /// The tags are scanned in full for every volume, so the work grows with the number of
        /// volumes times the number of tags.
        /// </summary>
        public static void RenderToManageVolumeTreeList(this IEnumerable<Volume> volumes, ToadTreeList treeList, IEnumerable<ResourceTag> tags)
        {
            if (treeList.Columns.Count == 0) SetupManageVolsTreeList(treeList);
            treeList.BeginUpdate();
            treeList.ClearNodes();

            string instanceName;
            TreeListNode node;

            foreach (var volume in volumes.OrderByDescending(o => o.Size))
            {
                // Copies only the reference; it is the same sequence as tags.
                var thetags = tags;
                // Takes the value of the first tag on this volume's instance whose key,
                // lowercased, is "instance name". For example, a key of "Instance Name" matches.
                // When no tag matches or the value is empty, the Instance Name cell falls back to
                // the instance id.
                instanceName = thetags.Where(t => t.ResourceId == volume.InstanceId && t.Key.ToLower() == "instance name").Select(t => t.Value).FirstOrDefault();

                node = treeList.AppendNode(new object[]
                            {
                                volume.Size,
                                volume.AvailabilityZone,
                                volume.InstanceId,
                                string.IsNullOrEmpty(instanceName)?volume.InstanceId:instanceName,
                                volume.Device,
                                volume.VolumeId,
                                volume.Purpose,
                                volume.CreateTime.ToString("dd/MM/yyyy hh:mm"),
                                volume.Status
                            }, null);
                node.Tag = volume;
            }

            // No best fit is run for this view, so the fixed widths set in
            // CreateColumnsForManageVolsTreeList stay as they are.
            treeList.EndUpdate();
        }

        private static void SetupManageVolsTreeList(ToadTreeList treeList)
        {
            treeList.OptionsBehavior.Editable = false;
            treeList.OptionsView.AutoWidth = false;
            treeList.OptionsView.ShowButtons = false;
            treeList.IndicatorWidth = 0;
            CreateColumnsForManageVolsTreeList(treeList);
        }

        /// <summary>
        /// Nine columns with fixed widths, since AutoWidth is off and nothing refits them. Their
        /// AbsoluteIndex values 0 to 8 follow the cell order in RenderToManageVolumeTreeList.
        /// </summary>
        private static void CreateColumnsForManageVolsTreeList(ToadTreeList treeList)
        {
            treeList.Columns.Clear();

            var column1 = treeList.Columns.Add();
            column1.Caption = "Size";
            column1.AbsoluteIndex = 0;
            column1.VisibleIndex = 0;
            column1.Width = 50;

            var column9 = treeList.Columns.Add();
            column9.Caption = "Availability Zone";
            column9.AbsoluteIndex = 1;
            column9.VisibleIndex = 1;
            column9.Width = 65;

            var column3 = treeList.Columns.Add();
            column3.Caption = "Instance ID";
            column3.AbsoluteIndex = 2;
            column3.VisibleIndex = 2;
            column3.Width = 65;

            var column8 = treeList.Columns.Add();
            column8.Caption = "Instance Name";
            column8.AbsoluteIndex = 3;
            column8.VisibleIndex = 3;
            column8.Width = 85;

            var column4 = treeList.Columns.Add();
            column4.Caption = "Device";
            column4.AbsoluteIndex = 4;
            column4.VisibleIndex = 4;
            column4.Width = 65;

            var column5 = treeList.Columns.Add();
            column5.Caption = "ID";
            column5.AbsoluteIndex = 5;
            column5.VisibleIndex = 5;
            column5.Width = 85;

            var column2 = treeList.Columns.Add();
            column2.Caption = "Purpose";
            column2.AbsoluteIndex = 6;
            column2.VisibleIndex = 6;
            column2.Width = 285;

            var column6 = treeList.Columns.Add();
            column6.Caption = "Creation Time";
            column6.AbsoluteIndex = 7;
            column6.VisibleIndex = 7;
            column6.Width = 120;

            var column7 = treeList.Columns.Add();
            column7.Caption = "Status";
            column7.AbsoluteIndex = 8;
            column7.VisibleIndex = 8;
            column7.Width = 80;
        }

        /// <summary>
        /// Four columns matching the cells built in RenderUnassignedTreeList. Creation Time is
        /// hidden, although its cell is still filled.
        /// </summary>
        private static void CreateColumns(ToadTreeList treeList)
        {
            treeList.Columns.Clear();

            var column1 = treeList.Columns.Add();
            column1.Caption = "Size";
            column1.AbsoluteIndex = 0;
            column1.VisibleIndex = 0;

            var column3 = treeList.Columns.Add();
            column3.Caption = "ID";
            column3.AbsoluteIndex = 1;
            column3.VisibleIndex = 1;

            var column6 = treeList.Columns.Add();
            column6.Caption = "Creation Time";
            column6.AbsoluteIndex = 2;
            column6.VisibleIndex = 2;
            column6.Visible = false;

            var column2 = treeList.Columns.Add();
            column2.Caption = "Purpose";
            column2.AbsoluteIndex = 3;
            column2.VisibleIndex = 3;
            column2.Visible = true;
        }
    }
}
