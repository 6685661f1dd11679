/*
 * Shows a diagram table's columns as rows of a checkable list box and paints each row itself. The
 * constructor builds the list box and hands it to the inherited columns field. From then on the
 * code reaches it only through columns or the listBox cast. Each row is painted on a cached
 * off-screen bitmap that is copied to the screen at the end. Check marks, alias edits and
 * scrolling are passed back to the column objects and the diagram. The m_editMode flag is set when
 * an in-place edit begins and cleared when it is applied or cancelled.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Quest.Toad.ModelerDrawing.DrawingControls;

namespace Quest.Toad.ModelerDrawing.Controls
{
    public sealed class DefaultTableControl : BaseERTableControl
    {
        /// <summary>
        /// Set by InitializeComponent and cleared at the end of the constructor; afterwards the
        /// same control is reached through columns and listBox.
        /// </summary>
        private ExtensionCheckedListBox m_boxColumns;

        /// <summary>
        /// Off-screen surface each row is painted on before being copied to the screen. It is kept
        /// between paints and recreated only when a row is larger in either direction, so a 200x18
        /// row followed by a 180x18 row reuses the same bitmap.
        /// </summary>
        private Bitmap m_itemBitmap;
        private Graphics m_itemGraphics;

        /// <summary>
        /// Last mouse position seen over the list; it starts empty, so the first move always counts
        /// as a change.
        /// </summary>
        private Point m_mousePoint = Point.Empty;

        public DefaultTableControl()
        {
            InitializeComponent();

            // Drag-and-drop and the column popup are wired to the list box while the field still
            // holds it, before it is cleared below.
            DragDropEnable(m_boxColumns);
            ColumnPopupEnable(m_boxColumns);

            this.columns = m_boxColumns;
            m_boxColumns = null;
        }

        protected override IColumnsObjectControl CreateColumnsComponet()
        {
            return m_boxColumns;
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DefaultTableControl));
            this.m_boxColumns = new Quest.Toad.ModelerDrawing.DrawingControls.ExtensionCheckedListBox();
            this.SuspendLayout();
            // 
            // m_boxColumns
            // 
            resources.ApplyResources(this.m_boxColumns, "m_boxColumns");
            this.m_boxColumns.Editable = false;
            this.m_boxColumns.Name = "m_boxColumns";
            this.m_boxColumns.Scrolled += new System.EventHandler(this.m_boxColumns_Scrolled);
            this.m_boxColumns.ItemEditBegin += new Quest.Toad.ModelerDrawing.Controls.InPlaceEditorCancelEventHandler(this.m_boxColumns_ItemEditBegin);
            this.m_boxColumns.ItemEditCancel += new Quest.Toad.ModelerDrawing.Controls.InPlaceEditorEventHandler(this.m_boxColumns_ItemEditCancel);
            this.m_boxColumns.CustomDrawItem += new DrawItemEventHandler(m_boxColumns_CustomDrawItem);
            this.m_boxColumns.ItemCheck += new ItemCheckEventHandler(this.m_boxColumns_ItemCheck);
            this.m_boxColumns.ItemEditApply += new Quest.Toad.ModelerDrawing.Controls.InPlaceEditorEventHandler(this.m_boxColumns_ItemEditApply);
            this.m_boxColumns.MouseMove += new System.Windows.Forms.MouseEventHandler(this.m_boxColumns_MouseMove);
            // 
            // DefaultTableControl
            // 
            this.Controls.Add(this.m_boxColumns);
            this.Name = "DefaultTableControl";
            resources.ApplyResources(this, "$this");
            this.ResumeLayout(false);

        }
        #endregion

        protected override void SetScrollbar()
        {
            // Hides the vertical scrollbar when the diagram is zoomed below 50: at zoom 40 it is
            // hidden, and at 50 or with no diagram it is shown.
            if (Table.Diagram != null && Table.Diagram.Zoom < 50)
            {
                listBox.VericalScrollbar = false;
            }
            else
            {
                listBox.VericalScrollbar = true;
            }
        }

        protected override void AddColumns()
        {
            // columns and listBox are the same control, so clearing here empties the list. The
            // loop then refills it in Table.Columns order, checking each row as its column's
            // Checked flag says.
            columns.Clear();
            foreach (DrawingControls.ColumnObject column in Table.Columns)
            {
                listBox.Items.Add(column, column.Checked);
            }
        }

        /// <summary>
        /// Returns the vertical middle of the column's row in list coordinates, clamped to the
        /// list. A row at Y=32 with height 16 gives 40, a row scrolled above the top gives 0, and
        /// one reaching below the bottom gives the list height. Items are matched by reference, and
        /// a column not in the list falls to the base implementation.
        /// </summary>
        public override int GetColumnTop(DrawingControls.ColumnObject column)
        {
            for (int i = 0; i < listBox.Items.Count; i++)
            {
                if (listBox.Items[i] == column)
                {
                    Rectangle rect = listBox.GetItemRectangle(i);
                    if (rect.Y < 0)
                        return 0;

                    if (rect.Bottom > listBox.Height)
                        return listBox.Height;

                    return rect.Y + rect.Height / 2;
                }
            }
            return base.GetColumnTop(column);
        }

        #region ListBox event handlers
        private void m_boxColumns_Scrolled(object sender, EventArgs e)
        { 
            // Redraws the diagram after the list scrolls; with no table or no diagram the scroll
            // is ignored.
            if (Table != null)
            {
                if (Table.Diagram != null)
                {
                    Table.Diagram.RefreshView();
                }
            }
        }

        private void m_boxColumns_ItemCheck(object sender, System.Windows.Forms.ItemCheckEventArgs e)
        {
            if (Table != null)
            {
                // The container's view stays locked while the column's Checked flag changes, and
                // finally unlocks it even if the cast or the setter throws.
                Table.GetContainer().LockView = true;
            }

            // Only CheckState.Checked counts as checked; Indeterminate sets Checked to false.
            try
            {

                ((DrawingControls.ColumnObject)listBox.Items[e.Index]).Checked =
                    e.NewValue == System.Windows.Forms.CheckState.Checked;
            }
            finally
            {
                if (Table != null)
                {
                    Table.GetContainer().LockView = false;
                }
            }
        }

        /// <summary>
        /// Returns null when columns holds anything other than an ExtensionCheckedListBox.
        /// </summary>
        private ExtensionCheckedListBox listBox { get { return columns as ExtensionCheckedListBox; } }

        private void m_boxColumns_MouseMove(object sender, MouseEventArgs e)
        {
            Point p = new Point(e.X, e.Y);
            // Only a real change of position restarts the tooltip cycle: the timer is stopped and
            // the current tip cleared. The timer starts again only when the diagram shows
            // tooltips.
            if (m_mousePoint != p)
            {
                m_mousePoint = p;
                m_toolTipTimer.Stop();
                m_toolTip.SetToolTip(columns as Control, string.Empty);
                if (Diagram != null)
                {
                    if (Diagram.ShowToolTips)
                    {
                        m_toolTipTimer.Start();
                    }
                }
            }             
        }
        #endregion

        private void m_boxColumns_CustomDrawItem(object sender, DrawItemEventArgs e)
        {
            // Negative indexes have no item and are skipped.
            if (e.Index < 0)
                return;

            try
            {

                DrawingControls.ColumnObject column = listBox.Items[e.Index] as DrawingControls.ColumnObject;

                Rectangle itemrect = new Rectangle(0, 0, e.Bounds.Width, e.Bounds.Height);
                // A new Graphics is taken from each new bitmap, so m_itemGraphics always draws
                // into the current one.
                if(m_itemBitmap == null || m_itemBitmap.Height<itemrect.Height || m_itemBitmap.Width<itemrect.Width)
                {
                    m_itemBitmap = new Bitmap(itemrect.Width,itemrect.Height,e.Graphics);
                    m_itemGraphics = Graphics.FromImage(m_itemBitmap);
                }
                Color backcolor;
                Color forecolor;
                Color textcolor;
                // Selected rows use highlight colors while the list has focus or an edit is in
                // progress, and inactive caption colors otherwise. Unselected rows take the list's
                // colors, and only they may use the column's own FontColor for the text.
                if ((e.State & DrawItemState.Selected) != 0)
                {
                    if (listBox.Focused || this.IsEditMode())
                    {
                        backcolor = Color.FromKnownColor(KnownColor.Highlight);
                        forecolor = Color.FromKnownColor(KnownColor.HighlightText);                        
                    }
                    else
                    {
                        backcolor = Color.FromKnownColor(KnownColor.InactiveCaption);
                        forecolor = Color.FromKnownColor(KnownColor.InactiveCaptionText);
                    }
                    textcolor = forecolor;
                }
                else
                {
                    backcolor = this.listBox.BackColor;
                    forecolor = this.listBox.ForeColor;

                    if (column.FontColor != Color.Empty)
                    {
                        textcolor = column.FontColor;
                    }
                    else
                    {
                        textcolor = forecolor;
                    }
                }
                // The row font keeps the list font's family and size but takes the column's style.
                Font itemfont = new Font(e.Font, column.FontStyle);

                m_itemGraphics.FillRectangle(new SolidBrush(backcolor), itemrect);

                int iconsize = 14;
                int itemHeight = 16;
                int sortsize = 16;
                int filtersize = 16;
                int iconfigsize = 16;

                // Between 16 and 22 pixels the fixed 14-pixel check box and 16-pixel slots apply.
                // Outside that range every slot scales to 80% of the row height and the text
                // offset becomes the full height, so a 30-pixel row gives 24-pixel glyphs and text
                // starting at x=30.
                if (itemrect.Height < 16 || itemrect.Height > 22)
                {
                    iconsize = (int)(itemrect.Height * 0.8);
                    itemHeight = itemrect.Height;
                    sortsize = iconsize;
                    filtersize = sortsize;
                    iconfigsize = filtersize;
                }

                // The check box is centered in the square at the left end of the row.
                Rectangle iconrect = new Rectangle(itemrect.X + (itemrect.Height - iconsize) / 2, itemrect.Y + (itemrect.Height - iconsize) / 2, iconsize, iconsize);
                if (listBox.ShowChecks)
                {
                    if (((DrawingControls.ColumnObject)listBox.Items[e.Index]).Checked)
                    { ControlPaint.DrawCheckBox(m_itemGraphics, iconrect, ButtonState.Checked | ButtonState.Flat); }
                    else
                    { ControlPaint.DrawCheckBox(m_itemGraphics, iconrect, ButtonState.Flat); }
                }
                // Glyphs are placed from the right edge leftward: the group glyph in the last
                // slot, the filter left of it when grouped, and the sort left of those. With a
                // 200-pixel row and 16-pixel slots the sort glyph starts at 168, or at 152 when
                // the column is grouped and filtered.
                if ((column).Sort != System.Windows.Forms.SortOrder.None)
                {
                    Rectangle sortrect =
                        new Rectangle(itemrect.Right - sortsize * 2, itemrect.Y + (itemrect.Height - sortsize) / 2, sortsize, sortsize);
                    if (column.Grouped && !string.IsNullOrEmpty(column.Filter))
                    {
                        sortrect.X -= sortsize;
                    }
                    Bitmap bmpSort;
                    // Image 0 serves ascending and image 1 descending; images 2 and 3 serve the
                    // filter and group glyphs below.
                    if ((column).Sort == SortOrder.Ascending)
                    {
                        bmpSort = (Bitmap)m_imagesColumn.Images[0];
                    }
                    else
                    {
                        bmpSort = (Bitmap)m_imagesColumn.Images[1];
                    }
                    // Called with black and the row's foreground color; through ref it may swap
                    // the bitmap before it is drawn.
                    ImagesContainer.ReplaceImageColor(ref bmpSort, Color.Black, forecolor);
                    m_itemGraphics.DrawImage(bmpSort, sortrect);

                }
                if (!string.IsNullOrEmpty(column.Filter))
                {
                    Rectangle filterrect =
                        new Rectangle(itemrect.Right - filtersize, itemrect.Y + (itemrect.Height - filtersize) / 2, filtersize, filtersize);
                    if (column.Grouped)
                    {
                        filterrect.X -= filtersize;
                    }
                    Bitmap bmpFilter = (Bitmap)m_imagesColumn.Images[2];
                    ImagesContainer.ReplaceImageColor(ref bmpFilter, Color.Black, forecolor);
                    m_itemGraphics.DrawImage(bmpFilter, filterrect);
                }
                if (column.Grouped)
                {
                    Rectangle grouprect =
                        new Rectangle(itemrect.Right - filtersize, itemrect.Y + (itemrect.Height - filtersize) / 2, filtersize, filtersize);
                    Bitmap bmpGroup = (Bitmap)m_imagesColumn.Images[3];
                    ImagesContainer.ReplaceImageColor(ref bmpGroup, Color.Black, forecolor);
                    m_itemGraphics.DrawImage(bmpGroup, grouprect);
                }                                

                if (column.Icon != null)
                {
                    // The column's own icon sits two sort slots plus its own width in from the
                    // right edge, so at 200 pixels with 16-pixel slots it starts at 152.
                    Rectangle IconConfigRect =
                        new Rectangle(itemrect.Right - iconfigsize - sortsize * 2, itemrect.Y + (itemrect.Height - iconfigsize) / 2,
                                      iconfigsize, iconfigsize);
                    m_itemGraphics.DrawImage(column.Icon, IconConfigRect);                    
                }
                // Text starts after the left square and gives up room on the right for glyphs: 48
                // pixels with an icon, otherwise 32 with a sort, otherwise 16 with a filter, plus
                // 16 more when grouped and filtered. A 200-pixel row with only a sort leaves text
                // from 16 to 168, a width of 152.
                Rectangle textrect = new Rectangle(itemrect.X + itemHeight, itemrect.Y, itemrect.Width - itemHeight, itemrect.Height);
                if (column.Icon != null)
                {
                    textrect.Width -= (iconfigsize + filtersize + filtersize);
                }
                else
                    if (column.Sort != System.Windows.Forms.SortOrder.None)
                    {
                        textrect.Width -= (filtersize + filtersize);
                    }
                    else
                        if (!string.IsNullOrEmpty(column.Filter))
                        {
                            textrect.Width -= filtersize;
                        }
                if (column.Grouped && !string.IsNullOrEmpty(column.Filter))
                {
                    textrect.Width -= filtersize;
                }
                using (StringFormat format = new StringFormat())
                {
                    format.LineAlignment = StringAlignment.Center;
                    format.FormatFlags = StringFormatFlags.NoWrap;
                    m_itemGraphics.DrawString(listBox.Items[e.Index].ToString(), itemfont, new SolidBrush(textcolor), textrect, format);
                }

                if ((e.State & DrawItemState.Focus) != 0)
                {
                    // The focus rectangle is drawn on top of the finished row, after the text.
                    ControlPaint.DrawFocusRectangle(m_itemGraphics, itemrect, forecolor, backcolor);
                }

                // Copies only the row-sized part of the cached bitmap, which may be larger than
                // this row, onto the row's bounds.
                e.Graphics.DrawImage(m_itemBitmap, e.Bounds, itemrect, System.Drawing.GraphicsUnit.Pixel);

            }
            catch
            {
                // After any painting failure the row falls back to a red, localized error message
                // laid out with fixed 16-pixel slots. The font made here is disposed in finally.
                DrawingControls.ColumnObject column = listBox.Items[e.Index] as DrawingControls.ColumnObject;
                Font itemfont = new Font(e.Font, column.FontStyle);
                try
                {
                    Rectangle itemrect = new Rectangle(0, 0, e.Bounds.Width, e.Bounds.Height);
                    Rectangle textrect = new Rectangle(itemrect.X + 16, itemrect.Y, itemrect.Width - 16, itemrect.Height);
                    if (column.Sort != SortOrder.None)
                    {
                        textrect.Width -= (16 + 16);
                    }
                    else
                        if (column.Filter != string.Empty)
                        {
                            textrect.Width -= 16;
                        }
                    if (column.Grouped && column.Filter != string.Empty)
                    {
                        textrect.Width -= 16;
                    }
                    using (StringFormat format = new StringFormat())
                    {
                        format.LineAlignment = StringAlignment.Center;
                        format.FormatFlags = StringFormatFlags.NoWrap;
                        m_itemGraphics.DrawString(Quest.Toad.Util.Global.GetString(typeof(DefaultTableControl), "Error in {0}", "m_boxColumns_CustomDrawItem"), itemfont, new SolidBrush(Color.Red), textrect, format);
                    }
                }
                finally
                {
                    itemfont.Dispose();
                }
            }
        }

        private void m_boxColumns_ItemEditBegin(object sender, InPlaceEditorCancelEventArgs e)
        {
            // Editing is refused without a diagram, when the diagram disallows edits, when no
            // column is active, or for the column named "*". Otherwise edit mode is set and the
            // editor starts from the column's alias.
            e.Cancel = Diagram == null || !Diagram.AllowEdit ||
                       GetActiveColumn() == null || GetActiveColumn().Name == "*";
            if (!e.Cancel)
            {
                m_editMode = true;
                e.Editor.Text = GetActiveColumn().Alias;
            }
        }

        private void m_boxColumns_ItemEditApply(object sender, InPlaceEditorEventArgs e)
        {
            // The edited text becomes the alias of the selected column. With nothing selected the
            // text is dropped, and edit mode ends either way.
            if (listBox.SelectedIndex >= 0)
            {
                (listBox.Items[listBox.SelectedIndex] as ColumnObject).Alias = e.Editor.Text;
            }
            m_editMode = false;
        }

        private void m_boxColumns_ItemEditCancel(object sender, InPlaceEditorEventArgs e)
        {
            // Cancelling leaves the alias untouched and only ends edit mode.
            m_editMode = false;
        }
    }
}
