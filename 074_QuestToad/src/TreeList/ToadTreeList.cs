/*
 * Extends the DevExpress tree list with Toad defaults and behaviors. The row height is derived
 * from the font, and a right-click focuses and selects the node under the mouse. A custom popup
 * menu opens on right-click, the Apps key or Shift+F10. Left and Right move between columns and
 * walk up and down the tree. The control can also save and restore its layout as an XML string and
 * show a text message as a centered background image. The constructor records the default back
 * colors so that clearing the message can restore them.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using System.IO;
using DevExpress.XtraBars;

namespace Quest.Toad.TreeList
{
	/// <summary>
	/// The ToadTreeList control.
	/// Represents data in a tree-like structure, enables editing data, provides data filtering, sorting and summary calculation features.
	/// </summary>
	[Description("Represents data in a tree-like structure, enables editing data, provides data filtering, sorting and summary calculation features.")]
	[ToolboxItem(true)]
    [DefaultEvent("FocusedNodeChanged")]
    [DefaultProperty("Nodes")]
    [Designer("DevExpress.XtraTreeList.Design.TreeListDesigner, DevExpress.XtraTreeList.v12.1.Design", typeof(IDesigner))]
    public class ToadTreeList : DevExpress.XtraTreeList.TreeList
    {
        /// <summary>
        /// Menu shown on right-click and from the keyboard; while it is null, no popup handling
        /// happens.
        /// </summary>
        private PopupMenu popupMenu;
        /// <summary>
        /// Default back colors captured in the constructor. TextMessage makes these areas
        /// transparent and restores them from here.
        /// </summary>
        Color EmptyBackColor;
        Color RowBackColor;

        private bool autoFocusNodeOnExpandButtonClick = true;
        private bool autoSelectNodeOnExpandButtonClick = true;

        public ToadTreeList()
            : base()
        {
            this.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.OptionsBehavior.AutoNodeHeight       = false;
            this.TreeLineStyle                        = DevExpress.XtraTreeList.LineStyle.Percent50;
            this.OptionsBehavior.AllowIncrementalSearch = true;
            // Uses the font height rounded up, but never less than 17. A font 18.2 high gives 18.2
            // + 0.99999 = 19.19999, truncated to 19. The value passes through the RowHeight setter
            // below.
            this.RowHeight = (int) Math.Max(17, Font.GetHeight() + 0.99999);

            // Captured after base construction so the defaults can be put back when TextMessage is
            // cleared.
            EmptyBackColor = Appearance.Empty.BackColor;
            RowBackColor = Appearance.Row.BackColor;
        }


        [DefaultValue(17)]
        public new int RowHeight
        {
            get
            {
                return base.RowHeight;
            }
            // Only a requested height of 16 is changed, to 17; every other value, including
            // smaller ones, goes to the base unchanged.
            set
            {
                if (value == 16) // I was thinking this was not an allowed size, but it is...
                {
                    base.RowHeight = 17; // But, this is the correct height when adding just one item..
                }
                else
                {
                    base.RowHeight = value;
                }
            }
        }

        /// <summary>
        /// Right-clicking a cell focuses its node. With multi-select on, the node is added to the
        /// selection, and the old selection is cleared unless a modifier key is held. The base
        /// handler still runs. A left click on the expand button of a node with children, when
        /// AutoFocusNodeOnExpandButtonClick is on, focuses the node and toggles it here.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            TreeListHitInfo hitInfo = this.CalcHitInfo(e.Location);
            TreeListNode node = hitInfo.Node;

            if (e.Button == MouseButtons.Right && hitInfo.HitInfoType == HitInfoType.Cell && node != null)
            {
                this.Focus();
                this.FocusedNode = node;
                if (this.OptionsSelection.MultiSelect == true && !node.Selected)
                {
                    if (ModifierKeys == Keys.None)
                    {
                        this.Selection.Clear();
                    }
                    this.Selection.Add(node);
                }
            }
            else if (e.Button == MouseButtons.Left && hitInfo.HitInfoType == HitInfoType.Button
                && node != null && node.HasChildren && AutoFocusNodeOnExpandButtonClick)
            {
                // If setting the focus already changed the expanded state, no further toggle is
                // made; otherwise the node is flipped here, so one click flips it once.
                bool sel = node.Expanded;
                this.FocusedNode = node;
                if (node.Expanded == sel)
                {
                    node.Expanded = !sel;
                }
                // Returning skips base.OnMouseDown, so the base control does not also handle this
                // click.
                return;
            }

            base.OnMouseDown(e);
        }

        [Category("Toad"),
        Description("A custom popup menu to display when invoked from the nodes area of the tree."),
        Browsable(true),
        DefaultValue((string)null)]
        public PopupMenu CustomPopupMenu
        {
            get { return popupMenu; }
            set { popupMenu = value; }
        }

        private void ShowCustomPopupMenu()
        {
            // Places the menu one pixel below the focused row's data area, converted to screen
            // coordinates. It does nothing without a menu, a focused node, or row info for that
            // node.
            if (popupMenu != null && FocusedNode != null)
            {
                var focusedRowInfo = ViewInfo.RowsInfo[FocusedNode];
                if (focusedRowInfo == null) return;
                Rectangle focusedItemBounds = focusedRowInfo.DataBounds;
                Point menuLocation = focusedItemBounds.Location;
                menuLocation.Y = focusedItemBounds.Bottom + 1;
                menuLocation = PointToScreen(menuLocation);
                popupMenu.ShowPopup(menuLocation);
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            // The base handler runs first, so the popup appears after normal mouse-up processing.
            base.OnMouseUp(e);
            if (popupMenu != null)
            {
                if (e.Button == MouseButtons.Right)
                {
                    // No popup while a modifier key is held or while the tree is in any state
                    // other than Regular.
                    if (ModifierKeys == Keys.None && this.State == TreeListState.Regular)
                    {
                        TreeListHitInfo hitInfo = this.CalcHitInfo(e.Location);
                        // Any area not listed here, such as a column header, gets no popup.
                        if (hitInfo.HitInfoType == HitInfoType.Cell ||
                            hitInfo.HitInfoType == HitInfoType.StateImage ||
                            hitInfo.HitInfoType == HitInfoType.Button ||
                            hitInfo.HitInfoType == HitInfoType.Row ||
                            hitInfo.HitInfoType == HitInfoType.RowIndicator ||
                            hitInfo.HitInfoType == HitInfoType.RowPreview ||
                            hitInfo.HitInfoType == HitInfoType.RowIndent ||
                            hitInfo.HitInfoType == HitInfoType.SelectImage ||
                            hitInfo.HitInfoType == HitInfoType.Empty ||
                            hitInfo.HitInfoType == HitInfoType.RowFooter)
                        {
                            popupMenu.ShowPopup(PointToScreen(e.Location));
                        }
                    } 
                }
            }
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            base.OnKeyUp(e);
            // The Apps key opens the menu under the focused row rather than at the mouse.
            if (e.KeyCode == Keys.Apps)
            {                
                ShowCustomPopupMenu();
            }

        }

		/// <summary>
		/// Overridden to make sure keyboard navigation works with the invisible first column
		/// </summary>
		/// <param name="e"></param>
		protected override void OnKeyDown(KeyEventArgs e)
		{
			// At the first visible column, or with no column focused, Left collapses an expanded
			// node. Otherwise it moves to the parent, or else to the previous visible node at its
			// last column. In any other column it moves one column left. The key is always marked
			// handled, so the base class never sees Left.
			if (e.KeyCode == Keys.Left)
			{
				if (FocusedColumn == null || FocusedColumn.VisibleIndex == 0)
				{
					if (FocusedNode != null)
					{
						// A missing focused column is set to the first one, so later moves start
						// from a known column.
						if (FocusedColumn == null) FocusedColumn = GetColumnByVisibleIndex(0);
						if (FocusedNode.Expanded)
						{
							FocusedNode.Expanded = false;
						}
						else if (FocusedNode.ParentNode != null)
						{
							FocusedNode = FocusedNode.ParentNode;
						}
						else if (FocusedNode.PrevVisibleNode != null)
						{
							FocusedNode = FocusedNode.PrevVisibleNode;
							FocusedColumn = GetColumnByVisibleIndex(VisibleColumns.Count - 1);
						}
					}
				}
				else
					FocusedColumn = GetColumnByVisibleIndex(FocusedColumn.VisibleIndex - 1);
				e.Handled = true;
			}
			else if (e.KeyCode == Keys.Right)
			{
				// At the last visible column, or with no column focused, Right expands a collapsed
				// parent or enters the first child of an expanded one. For a leaf it moves to the
				// next visible node at column 0. Elsewhere it moves one column right. Like Left,
				// it is always marked handled.
				if (FocusedColumn == null || FocusedColumn.VisibleIndex == VisibleColumns.Count - 1)
				{
					if (FocusedNode != null)
					{
						if (FocusedNode.HasChildren)
						{
							if (FocusedNode.Expanded)
							{
								FocusedNode = FocusedNode.FirstNode;
								FocusedColumn = GetColumnByVisibleIndex(0);
							}
							else
							{
								FocusedNode.Expanded = true;
								// After expanding, a missing column is set to the last one, so the
								// next Right enters the first child.
								if (FocusedColumn == null) FocusedColumn = GetColumnByVisibleIndex(VisibleColumns.Count - 1);
							}
						}
						else if (FocusedNode.NextVisibleNode != null)
						{
							FocusedNode = FocusedNode.NextVisibleNode;
							FocusedColumn = GetColumnByVisibleIndex(0);
						}
					}
				}
				else
					FocusedColumn = GetColumnByVisibleIndex(FocusedColumn.VisibleIndex + 1);
				e.Handled = true;
			}
			else if (e.KeyCode == Keys.F10 && e.Shift)
			{
				// Shift+F10 opens the menu too and is not passed to the base handler.
				ShowCustomPopupMenu();
			}
			else
			{
				base.OnKeyDown(e);
			}
		}

        /// <summary>
        /// Property returning the control's layout as an XML string.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string LayoutXml
        {
            get
            {
                // In design mode no layout is produced and null is returned.
                if (!IsDesignMode)
                {
                    using (MemoryStream memStream = new MemoryStream())
                    {
                        SaveLayoutToStream(memStream);
                        memStream.Position = 0;
                        // The reader detects the encoding from a byte order mark, if the saved
                        // layout has one.
                        using (StreamReader sr = new StreamReader(memStream, true))
                        {
                            string layoutInXml = sr.ReadToEnd();
                            return layoutInXml;
                        }
                    }
                }
                return null;
            }
            set
            {
                // Null or empty leaves the current layout unchanged.
                if (!string.IsNullOrEmpty(value))
                {
                    using (MemoryStream memStream = new MemoryStream())
                    {
                        // Flush pushes the written text into the stream, and Position is rewound
                        // so restoring reads from the start.
                        using (StreamWriter sw = new StreamWriter(memStream))
                        {
                            sw.Write(value);
                            sw.Flush();
                            memStream.Position = 0;
                            RestoreLayoutFromStream(memStream);
                        }
                    }
                }
            }
        }



        public string TextMessage
        {
            set
            {
                // Only null or string.Empty restores the saved colors and removes the image. Any other
                // value is drawn as a centered background image. Rows and empty space are made
                // transparent so that image shows through.
                BeginUpdate();
                if (string.IsNullOrEmpty(value))
                {
                    this.BackgroundImage = null;
                    Appearance.Empty.BackColor = EmptyBackColor;
                    Appearance.Row.BackColor = RowBackColor;
                }
                else
                {
                    Appearance.Empty.BackColor = Color.Transparent;
                    Appearance.Row.BackColor = Color.Transparent;
                    this.BackgroundImage = CreateImageFromText(value);
                    this.BackgroundImageLayout = ImageLayout.Center;
                }
                EndUpdate();
            }
        }

        /// <summary>
        /// Measures the text with the editor font on a 1x1 scratch bitmap, then resizes to the
        /// measured size truncated to whole pixels. The text is drawn in black at the top-left on a
        /// transparent background. A message measuring 120.6 by 15.4 gives a 120 by 15 bitmap.
        /// </summary>
        private Bitmap CreateImageFromText(string message)
        {
            Bitmap tempBitmap = new Bitmap(1, 1);
            int width = 0;
            int height = 0;

            Editor.EditorSettings editor = Editor.EditorSettings.Instance;
            Font outputFont = editor.EditorFont.CreateFont();

            Graphics tempGraphics = Graphics.FromImage(tempBitmap);
            SizeF outputSizeHeight = tempGraphics.MeasureString(message, outputFont);

            width = (int)outputSizeHeight.Width;
            height = (int)tempGraphics.MeasureString(message, outputFont).Height;
            // The sized bitmap replaces the scratch one, so a new Graphics is taken for it.
            tempBitmap = new Bitmap(tempBitmap, new Size(width, height));
            tempGraphics = Graphics.FromImage(tempBitmap);

            // Cleared to transparent so only the text shows over the transparent rows and empty
            // area.
            tempGraphics.Clear(Color.Transparent);
            tempGraphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            tempGraphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;

            tempGraphics.DrawString(message, outputFont, new SolidBrush(Color.Black), 0, 0);
            tempGraphics.Flush();

            return tempBitmap;
        }

        /// <summary>
        /// Gets or sets the value indicating whether to focus node when its expand button is clicked.
        /// </summary>
        [Category("Toad")]
        [Description("Gets or sets the value indicating whether to focus node when its expand button is clicked.")]
        [Browsable(true)]
        [DefaultValue(true)]
        public bool AutoFocusNodeOnExpandButtonClick
        {
            get { return autoFocusNodeOnExpandButtonClick; }
            set { autoFocusNodeOnExpandButtonClick = value; }
        }

        /// <summary>
        /// Gets or sets the value indicating whether to select node when its expand button is clicked. The value of this property has effect only if AutoFocusNodeOnExpandButtonClick property is set to true.
        /// </summary>
        [Category("Toad")]
        [Description("Gets or sets the value indicating whether to select node when its expand button is clicked. The value of this property has effect only if AutoFocusNodeOnExpandButtonClick property is set to true.")]
        [Browsable(true)]
        [DefaultValue(true)]
        public bool AutoSelectNodeOnExpandButtonClick
        {
            get { return autoSelectNodeOnExpandButtonClick; }
            set { autoSelectNodeOnExpandButtonClick = value; }
        }
    }
}
