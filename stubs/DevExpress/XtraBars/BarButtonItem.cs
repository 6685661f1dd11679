// Stand-in for DevExpress: a bar button; plain, check (Down) or drop-down (DropDownControl) style.
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.XtraBars
{
    public class BarButtonItem : BarItem
    {
        bool down;
        BarButtonStyle buttonStyle;

        public BarButtonItem() { }
        public BarButtonItem(BarManager manager, string caption) : this(manager, caption, -1) { }
        public BarButtonItem(BarManager manager, string caption, int imageIndex) : this(manager, caption, imageIndex, BarShortcut.Empty) { }
        public BarButtonItem(BarManager manager, string caption, int imageIndex, BarShortcut shortcut)
        {
            Caption = caption;
            ImageIndex = imageIndex;
            ItemShortcut = shortcut;
            Manager = manager;
        }

        public BarButtonStyle ButtonStyle { get => buttonStyle; set { buttonStyle = value; Changed(); } }
        public int GroupIndex { get; set; }
        public bool AllowAllUp { get; set; }
        public bool ActAsDropDown { get; set; }
        public bool CloseSubMenuOnClick { get; set; } = true;
        public PopupMenu DropDownControl { get; set; }
        public bool DropDownEnabled { get; set; } = true;
        public BarAppearances ItemAppearance { get; } = new BarAppearances();
        /// <summary>Fixed width of the button on a bar; 0 sizes it to its content.</summary>
        public int Width { get; set; }

        public bool Down
        {
            get => down;
            set
            {
                if (down == value) return;
                down = value;
                if (down && GroupIndex != 0 && Manager != null)
                    foreach (var other in Manager.Items.OfType<BarButtonItem>().Where(b => b != this && b.GroupIndex == GroupIndex && b.down))
                        other.Down = false;
                Changed();
                OnDownChanged();
            }
        }

        public event ItemClickEventHandler DownChanged;

        internal virtual void OnDownChanged() => DownChanged?.Invoke(this, new ItemClickEventArgs(this, null));

        internal override BarItemLink CreateLink(BarLinksHolder holder) => new BarButtonItemLink(this, holder);

        internal override void OnClick(BarItemLink link)
        {
            if (!Enabled) return;
            if (ButtonStyle == BarButtonStyle.Check && !(Down && GroupIndex != 0 && !AllowAllUp)) Down = !Down;
            base.OnClick(link);
        }

        internal override ToolStripItem CreateView(BarItemLink link, bool inMenu, int depth)
        {
            bool dropDown = ButtonStyle == BarButtonStyle.DropDown && DropDownControl != null;
            if (!dropDown) return base.CreateView(link, inMenu, depth);
            ToolStripDropDownItem view = inMenu ? new ToolStripMenuItem()
                : ActAsDropDown ? new ToolStripDropDownButton() : (ToolStripDropDownItem)new ToolStripSplitButton();
            if (view is ToolStripSplitButton split) split.ButtonClick += (s, e) => OnClick(link);
            view.DropDownItems.Add(new ToolStripMenuItem { Available = false });
            view.DropDownOpening += (s, e) => DropDownControl?.FillDropDown(view.DropDownItems);
            view.DropDownClosed += (s, e) => DropDownControl?.OnCloseUp();
            return view;
        }

        internal override void UpdateView(ToolStripItem view, BarItemLink link, bool inMenu)
        {
            base.UpdateView(view, link, inMenu);
            if (Width > 0 && !inMenu && link.Width <= 0) { view.AutoSize = false; view.Width = Width; }
            if (view is ToolStripButton b) b.Checked = Down;
            else if (view is ToolStripMenuItem m && ButtonStyle == BarButtonStyle.Check) m.Checked = Down;
        }
    }
}
