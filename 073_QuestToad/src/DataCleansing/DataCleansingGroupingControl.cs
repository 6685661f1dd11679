/*
 * Edits one "add group" cleansing action: a new or existing column name, a default value, and a
 * tree of group expression/value rows. The tree always ends with a blank row that the user types
 * into. Checking a row's box, which is drawn as an icon, or pressing Delete removes any row except
 * that last one. The Groupings setter loads rows and moves the "Default" entry into the
 * default-value box. Reading the groupings collects the filled rows and appends "Default" again.
 * GetCleansingAction validates the two text boxes and packages the rows as the options of an
 * AddGroup action.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Windows.Forms;

using Quest.FastData;
using Quest.Toad.DataCleansing.CleansingControls.AddGroup;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using Quest.Toad.DataCleansing.Utilities;
using Quest.Toad.Controls;
using Quest.Toad.Util;
using Quest.Toad.Gui.Confirmations;
using Quest.Toad.Plugin;
using ConfirmationForm = Quest.Toad.Gui.Confirmations.ConfirmationForm;


namespace Quest.Toad.DataCleansing {
    using Grouping = Quest.Toad.DataCleansing.Utilities.Grouping;
    public partial class DataCleansingGroupingControl : BaseUserControl, IDataCleansing {


        /// <summary>
        /// Each thread keeps its own cached icon, which starts as null and is filled on first use
        /// by the Image property.
        /// </summary>
        [ThreadStatic]
        private static Image image;

        public DataCleansingGroupingControl() {
            InitializeComponent();

            // Allow horizontal scrolling 
            GroupTree.OptionsView.AutoWidth = true;
            // Horizontal scrolling appears only when the columns no longer fit in the control.
            GroupTree.HorzScrollVisibility = DevExpress.XtraTreeList.ScrollVisibility.Auto;
            GroupTree.KeyDown += new KeyEventHandler(GroupTree_KeyDown);
            // Show CheckBoxes 
            GroupTree.OptionsView.ShowCheckBoxes = true;

            // Subscribe to the CustomDrawNodeCheckBox event
            GroupTree.CustomDrawNodeCheckBox += new CustomDrawNodeCheckBoxEventHandler(GroupTree_CustomDrawNodeCheckBox);
            // Subscribe to AfterCheckNode
            GroupTree.AfterCheckNode += new NodeEventHandler(GroupTree_AfterCheckNode);

            // Setup the ToolTipController
            GroupTree.ToolTipController = toolTip;
            GroupTree.ToolTipController.Active = true;
            // The tooltip text comes from the handler below, which runs each time the pointer
            // rests over the tree.
            GroupTree.ToolTipController.GetActiveObjectInfo += new DevExpress.Utils.ToolTipControllerGetActiveObjectInfoEventHandler(ToolTipController_GetActiveObjectInfo);

            // Disable Node Drag/Drop
            GroupTree.OptionsBehavior.DragNodes = false;

            // Starts the tree with the blank entry row; the removal handlers never delete the last
            // row, so this row stays available for new input.
            GroupTree.AppendNode(new object[] { string.Empty, string.Empty }, null);
        }

        private void ToolTipController_GetActiveObjectInfo(object sender, DevExpress.Utils.ToolTipControllerGetActiveObjectInfoEventArgs e) {
            try {
                // Any exception from hit testing is swallowed, so the pointer simply shows no
                // tooltip.
                TreeListHitInfo hit = GroupTree.CalcHitInfo(e.ControlMousePosition);

                // A tooltip is shown only over a cell, which needs both a node and a column; empty
                // space and headers get none.
                if (hit.Node != null && hit.Column != null) {
                    string text = "You can edit the Group Expression and Value here. Click the X icon to remove this grouping.";
                    e.Info = new DevExpress.Utils.ToolTipControlInfo(hit.Node, text);
                }
            }
            catch {
            }
        }

        /// <summary>
        /// Checking a row's box acts as a remove button. The last row has visible index Count-1, so
        /// the test fails only for it. With 3 rows, checking index 2 gives 3 == 3 and the row is
        /// kept, while checking index 0 gives 3 != 1 and that row is removed.
        /// </summary>
        private void GroupTree_AfterCheckNode(object sender, NodeEventArgs e) {
            //if the clicked on node is not the last node in the tree
            //then remove the node
            if (GroupTree.Nodes.Count != GroupTree.GetVisibleIndexByNode(e.Node) + 1) {
                GroupTree.Nodes.Remove(e.Node);
            }
        }

        /// <summary>
        /// Loads the icon lazily, once per thread. Its black pixels are turned transparent before
        /// it is cached.
        /// </summary>
        private static Image Image {
            get {
                if (image == null) {
                    image = Properties.Resources.CloseTag;
                    (image as Bitmap).MakeTransparent(Color.Black);
                }
                return image;
            }
        }

        private void GroupTree_CustomDrawNodeCheckBox(object sender, CustomDrawNodeCheckBoxEventArgs e) {
            // Get the color of the text
            Color textColor = e.Appearance.ForeColor;

            // Create a rectangle to represent the image.
            Rectangle imageRectangle = new Rectangle(new Point(e.Bounds.X, e.Bounds.Y), e.Bounds.Size);

            // Create color matrix that will alter the red, green, and blue pixels to the red, green, and blue colors of the text
            float[][] ptsArray ={ 
                        new float[] {-textColor.R, 0, 0, 0, 0},
                        new float[] {0, -textColor.G, 0, 0, 0},
                        new float[] {0, 0, -textColor.B, 0, 0},
                        new float[] {0, 0, 0, 0.4f, 0},
                        new float[] {0, 0, 0, 0, 1}};

            // The fourth row scales alpha by 0.4, so the icon is drawn at 40% of its own opacity.
            ColorMatrix colorMatrix = new ColorMatrix(ptsArray);

            // ImageAttributes object with the matrix and set it
            // to recolor the image.
            using (ImageAttributes imageAttr = new ImageAttributes()) {
                // No color key is applied, so transparency comes only from the bitmap's alpha and
                // the matrix.
                imageAttr.ClearColorKey();

                imageAttr.SetColorMatrix(colorMatrix);

                // Draw the image onto the specified area by using the 
                // specified ColorMatrix.
                e.Cache.Paint.DrawImage(e.Graphics, Image,
                   imageRectangle, 0, 0, Image.Width, Image.Height,
                   GraphicsUnit.Pixel, imageAttr);
            }

            // Marks the event as handled so the tree does not also paint its standard check box
            // over the icon.
            e.Handled = true;
        }

        /// <summary>
        /// Delete removes whichever row is focused, except the blank entry row, which always
        /// stays last.
        /// </summary>
        private void GroupTree_KeyDown(object sender, KeyEventArgs e) {
            // Uses the same last-row rule as GroupTree_AfterCheckNode, so the blank entry row
            // survives Delete.
            if (e.KeyCode == Keys.Delete && GroupTree.Nodes.Count != GroupTree.GetVisibleIndexByNode(GroupTree.FocusedNode) + 1)
                GroupTree.Nodes.Remove(GroupTree.FocusedNode);
        }

        #region IDataCleansing Members

        /// <summary>
        /// Passed straight through to the tree, which the designer starts with null fields.
        /// </summary>
        public FastColumnCollection Fields {
            get { return GroupTree.Fields; }
            set { GroupTree.Fields = value; }
        }

        public string ColumnName {
            get { return txtNewColumn.Text; }
            set { txtNewColumn.Text = value; }
        }

        public string DefaultValue {
            get { return txtDefaultValue.Text; }
            set { txtDefaultValue.Text = value; }
        }

        /// <summary>
        /// The getter rebuilds a new list from the tree on every read.
        /// </summary>
        internal List<Grouping> Groupings {
            get { return GetGroupings(); }
            set {
                // The setter replaces every existing row. Null entries are skipped. An entry whose
                // expression is exactly "Default" goes into the default-value box, and if several
                // are present the last one wins. The blank entry row is appended after all others.
                GroupTree.Nodes.Clear();
                foreach (Grouping grouping in value) {
                    if (grouping != null) {
                        if (grouping.GroupExpression == "Default") {
                            txtDefaultValue.Text = grouping.GroupValue;
                        }
                        else {
                            GroupTree.AppendNode(new object[] { grouping.GroupExpression, grouping.GroupValue }, null);
                        }
                    }
                }

                GroupTree.AppendNode(new object[] { string.Empty, string.Empty }, null);
            }
        }

        /// <summary>
        /// Goes through Groupings in both directions, so the "Default" entry is separated out on
        /// set and appended again on get.
        /// </summary>
        public Grouping[] Groups {
            get { return Groupings.ToArray(); }
            set {
                List<Grouping> groups = new List<Grouping>();
                groups.AddRange(value);
                Groupings = groups;
            }
        }

        /// <summary>
        /// Returns null when validation fails and shows a warning for each failed check. The
        /// default value is checked only if the name passed both checks. For example, the name
        /// "a,b" with an empty default shows only the comma warning and returns null.
        /// </summary>
        public CleansingAction GetCleansingAction() {

            CleansingAction action = null;
            bool isValid = true;

            if (string.IsNullOrEmpty(txtNewColumn.Text)) {
                ConfirmationForm.Show(ConfirmationButtons.OK, SystemIcons.Warning, Global.ApplicationTitle, Global.GetString(
                    this.GetType(), "Please enter a name for the new column."));
                isValid = false;
            }

            if (txtNewColumn.Text.Contains(',')) {
                ConfirmationForm.Show(ConfirmationButtons.OK, SystemIcons.Warning, Global.ApplicationTitle, Global.GetString(
                    this.GetType(), "Commas are not allowed in column names."));
                isValid = false;
            }

            if (isValid && string.IsNullOrEmpty(txtDefaultValue.Text)) {
                ConfirmationForm.Show(ConfirmationButtons.OK, SystemIcons.Warning, Global.ApplicationTitle, Global.GetString(
                    this.GetType(), "Please enter a default value."));
                isValid = false;
            }
            if (isValid) {
                action = new CleansingAction();
                action.CleansingType = CleansingTypes.AddGroup;
                action.Caption = txtNewColumn.Text;
                action.Column = txtNewColumn.Text;
                // The column name is formatted in before the lookup, so the key passed to
                // Global.GetString varies with the name.
                action.Description = Global.GetString(this.GetType(), string.Format("Add {0} as new column. Values generated by group expressions", txtNewColumn.Text));
                // Options receives the filled rows followed by the Default grouping.
                action.Options = GetGroupingArray();
            }
            return action;
        }

        /// <summary>
        /// Applies the same three checks as GetCleansingAction but shows no messages.
        /// </summary>
        public bool IsActionValid() {
            if (string.IsNullOrEmpty(txtNewColumn.Text)) {
                return false;
            }
            if (txtNewColumn.Text.Contains(',')) {
                return false;
            }
            if (string.IsNullOrEmpty(txtDefaultValue.Text)) {
                return false;
            }
            return true;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Keeps only rows whose expression and value cells are both non-empty, in tree order. The
        /// blank entry row and half-filled rows are dropped. Rows ("x&gt;1","A"), ("","B") and a
        /// blank row, with default "Z", give [x&gt;1→A, Default→Z].
        /// </summary>
        private List<Grouping> GetGroupings() {
            List<Grouping> groups = new List<Grouping>();
            Grouping defaultGroup = new Grouping();

            foreach (TreeListNode node in GroupTree.Nodes) {
                Grouping group = new Grouping();
                if (!string.IsNullOrEmpty(node.GetDisplayText(0)) && !string.IsNullOrEmpty(node.GetDisplayText(1))) {
                    group.GroupExpression = node.GetDisplayText(0);
                    group.GroupValue = node.GetDisplayText(1);
                    groups.Add(group);
                }
            }
            // Default is always appended last, even when the default-value box is empty. The
            // Groupings setter depends on the literal "Default" to move this entry back into the
            // box.
            defaultGroup.GroupExpression = "Default";
            defaultGroup.GroupValue = txtDefaultValue.Text;
            groups.Add(defaultGroup);
            return groups;
        }

        /// <summary>
        /// Produces the same sequence as GetGroupings, returned as an array for
        /// CleansingAction.Options.
        /// </summary>
        private Grouping[] GetGroupingArray() {
            Grouping[] groups = new Grouping[GroupTree.Nodes.Count];
            List<Grouping> groupsList = new List<Grouping>();
            Grouping defaultGroup = new Grouping();

            foreach (TreeListNode node in GroupTree.Nodes) {
                Grouping group = new Grouping();
                if (!string.IsNullOrEmpty(node.GetDisplayText(0)) && !string.IsNullOrEmpty(node.GetDisplayText(1))) {
                    group.GroupExpression = node.GetDisplayText(0);
                    group.GroupValue = node.GetDisplayText(1);
                    groupsList.Add(group);
                }
            }
            defaultGroup.GroupExpression = "Default";
            defaultGroup.GroupValue = txtDefaultValue.Text;
            groupsList.Add(defaultGroup);
            // The array returned holds only the filled rows plus Default, so its length can be
            // less than the node count.
            groups = groupsList.ToArray();
            return groups;
        }
        #endregion

    }
}
