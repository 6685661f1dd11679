// Stand-in for DevExpress: a column of a grid view: the data member it shows, its caption, place,
// width, sort, filter, editor and appearance.
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Drawing;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Views.Base;

namespace DevExpress.XtraGrid.Columns
{
    public class GridColumn : Component, IDataColumnInfoProvider, IDataColumnInfo
    {
        string fieldName = "", caption;
        int visibleIndex = -1, width = 75, groupIndex = -1, sortIndex = -1;
        ColumnSortOrder sortOrder;
        RepositoryItem columnEdit;
        ColumnFilterInfo filterInfo = ColumnFilterInfo.Empty;

        public GridColumn()
        {
            OptionsColumn = new OptionsColumn();
            OptionsFilter = new OptionsColumnFilter();
            SummaryItem = new GridColumnSummaryItem();
        }

        internal GridColumnCollection Collection { get; set; }
        public ColumnView View => Collection?.View;
        public string Name { get; set; } = "";
        public object Tag { get; set; }
        public string FieldName { get => fieldName; set { fieldName = value ?? ""; Changed(); } }
        public string FieldNameSortGroup { get; set; } = "";
        public string Caption { get => caption ?? GetDefaultCaption(); set { caption = value; Changed(); } }
        public string CustomizationCaption { get; set; } = "";
        public string ToolTip { get; set; } = "";
        public int ColumnHandle => Collection == null ? -1 : View.DataController.Columns.IndexOf(View.DataController.Columns.Find(fieldName, true));
        public int AbsoluteIndex => Collection == null ? -1 : Collection.IndexOf(this);
        public Type ColumnType => View?.DataController.Columns.Find(fieldName, true)?.PropertyType ?? UnboundValueType;
        public UnboundColumnType UnboundType { get; set; }
        public bool IsUnbound => UnboundType != UnboundColumnType.Bound || Collection != null && View.DataController.Columns.Find(fieldName, true) == null;

        public bool Visible
        {
            get => visibleIndex >= 0;
            set { if (value != Visible) VisibleIndex = value ? int.MaxValue : -1; }
        }
        public int VisibleIndex
        {
            get => visibleIndex;
            set { if (Collection != null) Collection.SetVisibleIndex(this, value); else visibleIndex = value < 0 ? -1 : value; }
        }
        internal int RawVisibleIndex { get => visibleIndex; set => visibleIndex = value; }

        public int Width { get => width; set { width = Math.Max(Math.Max(MinWidth, 1), MaxWidth > 0 ? Math.Min(value, MaxWidth) : value); Changed(); } }
        public int MinWidth { get; set; } = 20;
        public int MaxWidth { get; set; }
        public int VisibleWidth => Visible ? Width : 0;
        public FixedStyle Fixed { get; set; }
        public int ImageIndex { get; set; } = -1;
        public StringAlignment ImageAlignment { get; set; }
        public bool ReadOnly => OptionsColumn.ReadOnly || !OptionsColumn.AllowEdit;
        public ShowButtonModeEnum ShowButtonMode { get; set; }

        public RepositoryItem ColumnEdit { get => columnEdit; set { columnEdit = value; Changed(); } }
        /// <summary>
        /// With no ColumnEdit set this gives null, unlike DevExpress, where it gives the default
        /// editor the grid uses for the column's type.
        /// </summary>
        public RepositoryItem RealColumnEdit => columnEdit;
        public FormatInfo DisplayFormat { get; } = new FormatInfo();
        public AppearanceObject AppearanceCell { get; } = new AppearanceObject();
        public AppearanceObject AppearanceHeader { get; } = new AppearanceObject();
        public OptionsColumn OptionsColumn { get; }
        public OptionsColumnFilter OptionsFilter { get; }
        public GridColumnSummaryItem SummaryItem { get; }

        public ColumnSortOrder SortOrder
        {
            get => sortOrder;
            set
            {
                sortOrder = value;
                if (value == ColumnSortOrder.None) sortIndex = -1;
                else if (sortIndex < 0) sortIndex = Collection == null ? 0 : Collection.NextSortIndex();
                Collection?.View.OnSortChanged();
            }
        }
        public int SortIndex
        {
            get => sortIndex;
            set { sortIndex = value; if (value < 0) sortOrder = ColumnSortOrder.None; else if (sortOrder == ColumnSortOrder.None) sortOrder = ColumnSortOrder.Ascending; Collection?.View.OnSortChanged(); }
        }
        public int GroupIndex
        {
            get => groupIndex;
            set { groupIndex = value; if (value >= 0 && sortOrder == ColumnSortOrder.None) sortOrder = ColumnSortOrder.Ascending; Collection?.View.OnSortChanged(); }
        }
        public void Group() { GroupIndex = Collection == null ? 0 : Collection.NextGroupIndex(); }
        public void UnGroup() { GroupIndex = -1; }

        public ColumnFilterMode FilterMode { get; set; }
        public ColumnFilterInfo FilterInfo
        {
            get => filterInfo;
            set { filterInfo = value ?? ColumnFilterInfo.Empty; filterInfo.Column = this; Collection?.View.OnColumnFilterChanged(); }
        }
        public void ClearFilter() { FilterInfo = ColumnFilterInfo.Empty; }

        /// <summary>Sizes the column to its caption and the texts of its visible rows.</summary>
        public void BestFit() { View?.BestFitColumn(this); }

        internal Type UnboundValueType
        {
            get
            {
                switch (UnboundType)
                {
                    case UnboundColumnType.Boolean: return typeof(bool);
                    case UnboundColumnType.DateTime: return typeof(DateTime);
                    case UnboundColumnType.Decimal: return typeof(decimal);
                    case UnboundColumnType.Integer: return typeof(int);
                    case UnboundColumnType.String: return typeof(string);
                    default: return typeof(object);
                }
            }
        }

        string GetDefaultCaption()
        {
            var p = View?.DataController.Columns.Find(fieldName, true);
            return p != null ? p.DisplayName : fieldName;
        }

        void Changed() { Collection?.View.OnColumnChanged(this); }

        IDataColumnInfo IDataColumnInfoProvider.GetInfo(object arguments) => this;
        List<IDataColumnInfo> IDataColumnInfo.Columns => View == null ? new List<IDataColumnInfo>() : View.Columns.Cast<IDataColumnInfo>().Where(c => c != this).ToList();
        DataControllerBase IDataColumnInfo.Controller => View?.DataController;
        Type IDataColumnInfo.FieldType => ColumnType;
        string IDataColumnInfo.UnboundExpression => "";

        public override string ToString() => Caption;
    }

    public enum FixedStyle { None, Left, Right }
}
