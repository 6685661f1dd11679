// Stand-in for DevExpress: an item of a layout control: its bounds within its group, its caption and
// whether it shows.
using System.ComponentModel;
using System.Drawing;
using DevExpress.Utils;
using DevExpress.XtraLayout.Utils;

namespace DevExpress.XtraLayout
{
    public class BaseLayoutItem : Component, ISupportInitialize
    {
        LayoutVisibility visibility;
        string text = "";

        public string Name { get; set; }
        public object Tag { get; set; }
        public string Text { get => text; set { text = value ?? ""; Owner?.Relayout(); } }
        public bool TextVisible { get; set; } = true;
        public Locations TextLocation { get; set; }
        public Size TextSize { get; set; }
        public int TextToControlDistance { get; set; } = 5;
        public Point Location { get; set; }
        public Size Size { get; set; }
        public Size MinSize { get; set; }
        public Size MaxSize { get; set; }
        public SizeConstraintsType SizeConstraintsType { get; set; }
        public Padding Padding { get; set; } = new Padding(5);
        public Padding Spacing { get; set; }
        public AppearanceObject AppearanceItemCaption { get; } = new AppearanceObject();
        public LayoutControlGroup Parent { get; internal set; }
        public LayoutControl Owner => Parent?.Owner ?? (this as LayoutControlGroup)?.OwnerControl;
        public Rectangle Bounds => new Rectangle(Location, Size);
        public bool AllowHotTrack { get; set; }
        public bool TrimClientAreaToControl { get; set; } = true;

        public LayoutVisibility Visibility
        {
            get => visibility;
            set { visibility = value; OnVisibilityChanged(); Owner?.Relayout(); }
        }

        public bool Visible => visibility == LayoutVisibility.Always || visibility == LayoutVisibility.OnlyInRuntime;

        protected virtual void OnVisibilityChanged() { }

        /// <summary>Moves this item next to another item of its group.</summary>
        public void Move(BaseLayoutItem baseItem, InsertType type)
        {
            if (baseItem == null) return;
            // Only Location values change here. The item keeps its place in Items, and other items
            // in the way are not shifted, unlike DevExpress, which rebuilds the group's layout
            // around the moved item.
            var b = baseItem.Bounds;
            switch (type)
            {
                case InsertType.Right: Location = new Point(b.Right, b.Top); break;
                case InsertType.Left: Location = new Point(b.Left - Size.Width, b.Top); baseItem.Location = new Point(b.Left + Size.Width, b.Top); break;
                case InsertType.Bottom: Location = new Point(b.Left, b.Bottom); break;
                case InsertType.Top: Location = new Point(b.Left, b.Top); baseItem.Location = new Point(b.Left, b.Top + Size.Height); break;
            }
            Owner?.Relayout();
        }

        public virtual void BeginInit() { }
        public virtual void EndInit() { }
    }
}
