// Stand-in for DevExpress: a band of a banded grid view: a caption over some columns; and the list of them.
using System.Collections.ObjectModel;
using DevExpress.Utils;

namespace DevExpress.XtraGrid.Views.BandedGrid
{
    public class GridBand
    {
        public GridBand() { Columns = new GridBandColumnCollection(this); Children = new GridBandCollection(null); }

        public string Name { get; set; } = "";
        public string Caption { get; set; } = "";
        public int Width { get; set; } = 100;
        public int MinWidth { get; set; } = 20;
        public bool Visible { get; set; } = true;
        public int VisibleIndex { get; set; }
        public object Tag { get; set; }
        public AppearanceObject AppearanceHeader { get; } = new AppearanceObject();
        public GridBandColumnCollection Columns { get; }
        public GridBandCollection Children { get; }
    }

    public class GridBandCollection : Collection<GridBand>
    {
        readonly BandedGridView view;
        public GridBandCollection(BandedGridView view) { this.view = view; }
        public BandedGridView View => view;
        public GridBand AddBand(string caption) { var b = new GridBand { Caption = caption }; Add(b); return b; }
        public void AddRange(GridBand[] bands) { foreach (var b in bands) Add(b); }
    }

    public class GridBandColumnCollection : Collection<BandedGridColumn>
    {
        readonly GridBand band;
        public GridBandColumnCollection(GridBand band) { this.band = band; }
        protected override void InsertItem(int index, BandedGridColumn item) { item.OwnerBand = band; base.InsertItem(index, item); }
        public void AddRange(BandedGridColumn[] columns) { foreach (var c in columns) Add(c); }
    }
}
