// Stand-in for DevExpress: the base of the list boxes: a WinForms ListBox inside, filled from Items or
// bound to DataSource; DrawItem handlers draw the items themselves.
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors
{
    public class BaseListBoxControl : BaseStyleControl
    {
        protected readonly ListBox List;
        bool filling;

        public BaseListBoxControl() : this(new ListBox()) { }

        /// <summary>A list box made in code without a size shows a few items, as a WinForms one does.</summary>
        protected override Size DefaultSize => new Size(120, 96);

        protected BaseListBoxControl(ListBox list)
        {
            List = list;
            List.Dock = DockStyle.Fill;
            List.IntegralHeight = false;
            Controls.Add(List);
            Items = CreateItems();
            Items.CollectionChanged += (s, e) => FillList();
            List.SelectedIndexChanged += (s, e) => { if (!filling) { OnSelectedIndexChanged(EventArgs.Empty); SelectedValueChanged?.Invoke(this, EventArgs.Empty); } };
            List.DrawItem += OnListDrawItem;
            List.Click += (s, e) => OnClick(e);
            List.DoubleClick += (s, e) => OnDoubleClick(e);
            List.MouseDown += (s, e) => OnMouseDown(e);
            List.MouseUp += (s, e) => OnMouseUp(e);
            List.MouseClick += (s, e) => OnMouseClick(e);
            List.MouseMove += (s, e) => OnMouseMove(e);
            List.KeyDown += (s, e) => OnKeyDown(e);
            List.KeyPress += (s, e) => OnKeyPress(e);
            List.Enter += (s, e) => OnEnter(e);
            List.Leave += (s, e) => OnLeave(e);
        }

        protected virtual ListBoxItemCollection CreateItems() => new ListBoxItemCollection();

        public ListBoxItemCollection Items { get; }
        public object DataSource
        {
            get => List.DataSource;
            set { List.DataSource = value; if (value == null) FillList(); }
        }
        public string DisplayMember { get => List.DisplayMember; set => List.DisplayMember = value; }
        public string ValueMember { get => List.ValueMember; set => List.ValueMember = value; }
        // An index past the items selects nothing (callers select the first item of a list that may be empty).
        public int SelectedIndex { get => List.SelectedIndex; set => List.SelectedIndex = value < List.Items.Count ? value : -1; }
        public object SelectedItem { get => List.SelectedItem; set => List.SelectedItem = value; }
        public object SelectedValue { get => List.DataSource != null ? List.SelectedValue : SelectedItem; set { if (List.DataSource != null) List.SelectedValue = value; else SelectedItem = value; } }
        public ListBox.SelectedIndexCollection SelectedIndices => List.SelectedIndices;
        public ListBox.SelectedObjectCollection SelectedItems => List.SelectedItems;
        public SelectionMode SelectionMode { get => List.SelectionMode; set => List.SelectionMode = value; }
        public int ItemCount => List.Items.Count;
        public int ItemHeight { get => List.ItemHeight; set => List.ItemHeight = value; }
        public bool MultiColumn { get => List.MultiColumn; set => List.MultiColumn = value; }
        public int ColumnWidth { get => List.ColumnWidth; set => List.ColumnWidth = value; }
        public int TopIndex { get => List.TopIndex; set => List.TopIndex = value; }
        /// <summary>
        /// Only stored, so nothing here highlights the item under the mouse; in DevExpress, true
        /// makes the list hot-track its items.
        /// </summary>
        public bool HotTrackItems { get; set; }
        public bool HorizontalScrollbar { get => List.HorizontalScrollbar; set => List.HorizontalScrollbar = value; }
        /// <summary>
        /// Only stored, with no effect here; in DevExpress, true lets typed text select the first
        /// matching item.
        /// </summary>
        public bool IncrementalSearch { get; set; }
        /// <summary>
        /// Descending sorts ascending here and reads back as Ascending, since the WinForms Sorted
        /// flag knows one order; DevExpress sorts such a list in descending order.
        /// </summary>
        public SortOrder SortOrder { get => List.Sorted ? SortOrder.Ascending : SortOrder.None; set => List.Sorted = value != SortOrder.None; }
        public bool FormattingEnabled { get => List.FormattingEnabled; set => List.FormattingEnabled = value; }

        public event EventHandler SelectedIndexChanged;
        public event EventHandler SelectedValueChanged;
        public event ListBoxDrawItemEventHandler DrawItem
        {
            add { drawItem += value; List.DrawMode = DrawMode.OwnerDrawFixed; }
            remove { drawItem -= value; }
        }
        ListBoxDrawItemEventHandler drawItem;

        protected virtual void OnSelectedIndexChanged(EventArgs e) => SelectedIndexChanged?.Invoke(this, e);

        /// <summary>Puts Items into the inner list (unless a data source fills it).</summary>
        protected virtual void FillList()
        {
            if (List.DataSource != null) return;
            filling = true;
            var sel = List.SelectedItem;
            List.BeginUpdate();
            List.Items.Clear();
            foreach (var i in Items) List.Items.Add(i);
            if (sel != null && List.Items.Contains(sel)) List.SelectedItem = sel;
            List.EndUpdate();
            filling = false;
        }

        void OnListDrawItem(object sender, DrawItemEventArgs e)
        {
            if (e.Index < 0) return;
            var item = List.Items[e.Index];
            var a = new ListBoxDrawItemEventArgs(e.Graphics, Appearance, e.Bounds, item, e.Index, e.State);
            drawItem?.Invoke(this, a);
            if (a.Handled) return;
            e.DrawBackground();
            var r = e.Bounds;
            var img = GetItemImage(e.Index);
            if (img != null)
            {
                e.Graphics.DrawImage(img, r.X + 1, r.Y + (r.Height - img.Height) / 2, img.Width, img.Height);
                r.X += img.Width + 3; r.Width -= img.Width + 3;
            }
            TextRenderer.DrawText(e.Graphics, GetItemText(e.Index), e.Font, r, e.ForeColor, TextFormatFlags.VerticalCenter);
            e.DrawFocusRectangle();
        }

        /// <summary>The image drawn before an item's text; none here.</summary>
        protected virtual Image GetItemImage(int index) => null;

        public object GetItem(int index) => index >= 0 && index < List.Items.Count ? List.Items[index] : null;
        public string GetItemText(int index) => List.GetItemText(GetItem(index));
        public int IndexFromPoint(Point p) => List.IndexFromPoint(p);
        public Rectangle GetItemRectangle(int index) => List.GetItemRectangle(index);
        public int FindString(string s) => List.FindString(s);
        public void SetSelected(int index, bool value) => List.SetSelected(index, value);
        public bool GetSelected(int index) => List.GetSelected(index);
        public void ClearSelected() => List.ClearSelected();
        public void SelectAll() { if (SelectionMode == SelectionMode.One || SelectionMode == SelectionMode.None) return; for (int i = 0; i < ItemCount; i++) List.SetSelected(i, true); }
        public void BeginUpdate() { Items.BeginUpdate(); List.BeginUpdate(); }
        public void EndUpdate() { Items.EndUpdate(); List.EndUpdate(); }
        public override void Refresh() { List.Refresh(); base.Refresh(); }
        protected override void OnGotFocus(EventArgs e) { base.OnGotFocus(e); List.Focus(); }
    }
}
