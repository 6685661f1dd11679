// Stand-in for DevExpress: the option groups of the grid's views (behaviour, view, selection,
// customization, filter, menu, detail, navigation, find, layout, hint, print). Options that change
// what the grid shows tell the view, which applies them to its WinForms grid.
using System;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.XtraGrid.Views.Base
{
    public abstract class ViewBaseOptions
    {
        internal event EventHandler Changed;
        /// <summary>
        /// Only the properties whose setters go through Set raise Changed in this stub, and only
        /// when the value really differs; the plain auto-properties in these classes just store
        /// their value and tell the view nothing, whereas DevExpress options notify their view on
        /// any change.
        /// </summary>
        protected void Set<T>(ref T field, T value) { if (!Equals(field, value)) { field = value; Changed?.Invoke(this, EventArgs.Empty); } }
    }

    public class ViewOptionsBehavior : ViewBaseOptions
    {
        bool editable = true, readOnly;
        public bool Editable { get => editable; set => Set(ref editable, value); }
        public bool ReadOnly { get => readOnly; set => Set(ref readOnly, value); }
        public bool AllowIncrementalSearch { get; set; }
        public bool AutoSelectAllInEditor { get; set; } = true;
        public bool AutoExpandAllGroups { get; set; }
        public bool AutoFocusNewCard { get; set; }
        public bool AutoUpdateTotalSummary { get; set; } = true;
        public bool FocusLeaveOnTab { get; set; }
        public bool KeepGroupExpandedOnSorting { get; set; } = true;
        public bool KeepSelectedOnClick { get; set; }
        public bool MoveOnEdit { get; set; }
        public bool AllowPartialRedrawOnScrolling { get; set; } = true;
        public DefaultBoolean AllowAddRows { get; set; }
        public DefaultBoolean AllowDeleteRows { get; set; }
        public DefaultBoolean AllowFixedGroups { get; set; }
        public EditorShowMode EditorShowMode { get; set; }
    }

    /// <summary>
    /// This one class holds view options that DevExpress splits across separate per-view classes
    /// (grid, card, banded and others). AutoWidth and ShowColumns here are only aliases of
    /// ColumnAutoWidth and ShowColumnHeaders, so both names share one backing field.
    /// </summary>
    public class ViewOptionsView : ViewBaseOptions
    {
        bool showIndicator = true, showColumnHeaders = true, columnAutoWidth = true, showHorzLines = true, showVertLines = true, enableAppearanceEvenRow, enableAppearanceOddRow, rowAutoHeight;
        public bool ShowIndicator { get => showIndicator; set => Set(ref showIndicator, value); }
        public bool ShowColumnHeaders { get => showColumnHeaders; set => Set(ref showColumnHeaders, value); }
        public bool ColumnAutoWidth { get => columnAutoWidth; set => Set(ref columnAutoWidth, value); }
        public bool ShowHorzLines { get => showHorzLines; set => Set(ref showHorzLines, value); }
        public bool ShowVertLines { get => showVertLines; set => Set(ref showVertLines, value); }
        /// <summary>
        /// Unlike DevExpress, where DefaultBoolean.Default is kept and left to the skin, this stub
        /// folds Default into true on set, so the getter only ever returns True or False. For
        /// example, setting Default and reading it back gives True.
        /// </summary>
        public DefaultBoolean ShowHorizontalLines { get => showHorzLines ? DefaultBoolean.True : DefaultBoolean.False; set => ShowHorzLines = value != DefaultBoolean.False; }
        public DefaultBoolean ShowVerticalLines { get => showVertLines ? DefaultBoolean.True : DefaultBoolean.False; set => ShowVertLines = value != DefaultBoolean.False; }
        public bool EnableAppearanceEvenRow { get => enableAppearanceEvenRow; set => Set(ref enableAppearanceEvenRow, value); }
        public bool EnableAppearanceOddRow { get => enableAppearanceOddRow; set => Set(ref enableAppearanceOddRow, value); }
        public bool RowAutoHeight { get => rowAutoHeight; set => Set(ref rowAutoHeight, value); }
        public bool ShowGroupPanel { get; set; } = true;
        public bool ShowFooter { get; set; }
        public bool ShowPreview { get; set; }
        public bool AutoCalcPreviewLineCount { get; set; }
        public bool ShowDetailButtons { get; set; } = true;
        public bool ShowFilterPanel { get; set; } = true;
        public ShowFilterPanelMode ShowFilterPanelMode { get; set; }
        public bool ShowFocusedFrame { get; set; } = true;
        public bool ShowBands { get; set; } = true;
        public bool ShowGroupedColumns { get; set; }
        public bool ShowAutoFilterRow { get; set; }
        public bool ShowLines { get; set; } = true;
        public bool ShowQuickCustomizeButton { get; set; } = true;
        public bool AutoWidth { get => ColumnAutoWidth; set => ColumnAutoWidth = value; }
        public bool ShowCardCaption { get; set; } = true;
        public bool ShowEmptyFields { get; set; } = true;
        public bool ShowFieldCaptions { get; set; } = true;
        public bool ShowLineBreaks { get; set; }
        public bool ShowButtons { get; set; } = true;
        public bool ShowCheckBoxes { get; set; }
        public bool ShowColumns { get => ShowColumnHeaders; set => ShowColumnHeaders = value; }
        public bool ExpandButtonCentered { get; set; }
    }

    public class ViewOptionsSelection : ViewBaseOptions
    {
        bool multiSelect;
        GridMultiSelectMode multiSelectMode;
        public bool MultiSelect { get => multiSelect; set => Set(ref multiSelect, value); }
        public GridMultiSelectMode MultiSelectMode { get => multiSelectMode; set => Set(ref multiSelectMode, value); }
        public bool EnableAppearanceFocusedCell { get; set; } = true;
        public bool EnableAppearanceFocusedRow { get; set; } = true;
        public bool EnableAppearanceHideSelection { get; set; } = true;
        public bool InvertSelection { get; set; }
        public bool UseIndicatorForSelection { get; set; } = true;
    }

    public class ViewOptionsCustomization : ViewBaseOptions
    {
        bool allowColumnMoving = true, allowColumnResizing = true;
        public bool AllowColumnMoving { get => allowColumnMoving; set => Set(ref allowColumnMoving, value); }
        public bool AllowColumnResizing { get => allowColumnResizing; set => Set(ref allowColumnResizing, value); }
        public bool AllowSort { get; set; } = true;
        public bool AllowFilter { get; set; } = true;
        public bool AllowGroup { get; set; } = true;
        public bool AllowQuickHideColumns { get; set; } = true;
        public bool AllowRowSizing { get; set; }
        public bool AllowBandMoving { get; set; } = true;
        public bool AllowBandResizing { get; set; } = true;
        public bool AllowChangeColumnParent { get; set; }
        public bool ShowBandsInCustomizationForm { get; set; } = true;
    }

    public class ViewOptionsFilter : ViewBaseOptions
    {
        public bool AllowFilterEditor { get; set; } = true;
        public bool AllowColumnMRUFilterList { get; set; } = true;
        public bool AllowMRUFilterList { get; set; } = true;
        public int ColumnFilterPopupMaxRecordsCount { get; set; } = -1;
        public bool UseNewCustomFilterDialog { get; set; }
        public bool ShowAllTableValuesInFilterPopup { get; set; }
    }

    public class ViewOptionsMenu : ViewBaseOptions
    {
        public bool EnableColumnMenu { get; set; } = true;
        public bool EnableFooterMenu { get; set; } = true;
        public bool EnableGroupPanelMenu { get; set; } = true;
        public bool ShowAutoFilterRowItem { get; set; } = true;
        public bool ShowGroupSortSummaryItems { get; set; } = true;
    }

    public class ViewOptionsDetail : ViewBaseOptions
    {
        public bool EnableMasterViewMode { get; set; } = true;
        public bool AllowExpandEmptyDetails { get; set; }
        public bool AllowZoomDetail { get; set; } = true;
        public bool EnableDetailToolTip { get; set; }
        public bool ShowDetailTabs { get; set; } = true;
        public bool SmartDetailExpand { get; set; } = true;
        public DetailExpandButtonMode SmartDetailExpandButtonMode { get; set; }
    }

    public class ViewOptionsNavigation : ViewBaseOptions
    {
        public bool AutoFocusNewRow { get; set; }
        public bool AutoMoveRowFocus { get; set; } = true;
        public bool EnterMoveNextColumn { get; set; }
        public bool UseTabKey { get; set; } = true;
    }

    public class ViewOptionsFind : ViewBaseOptions
    {
        public bool AllowFindPanel { get; set; } = true;
        public bool AlwaysVisible { get; set; }
        public bool ShowCloseButton { get; set; } = true;
        public bool HighlightFindResults { get; set; } = true;
        public bool ClearFindOnClose { get; set; } = true;
        public FindMode FindMode { get; set; }
        public int FindDelay { get; set; } = 1000;
        public string FindFilterColumns { get; set; } = "*";
    }

    public class ViewOptionsLayout : ViewBaseOptions
    {
        public bool StoreAppearance { get; set; }
        public bool StoreDataSettings { get; set; } = true;
        public bool StoreVisualOptions { get; set; } = true;
        public bool StoreAllOptions { get; set; }
        /// <summary>
        /// ViewOptionsLayoutColumns does not derive from ViewBaseOptions here, so changing it
        /// raises no Changed event. RemoveOldColumns on this class just forwards to it.
        /// </summary>
        public ViewOptionsLayoutColumns Columns { get; } = new ViewOptionsLayoutColumns();
        public bool RemoveOldColumns { get => Columns.RemoveOldColumns; set => Columns.RemoveOldColumns = value; }
    }

    public class ViewOptionsLayoutColumns
    {
        public bool RemoveOldColumns { get; set; } = true;
        public bool AddNewColumns { get; set; } = true;
        public bool StoreLayout { get; set; } = true;
    }

    public class ViewOptionsHint : ViewBaseOptions
    {
        public bool ShowCellHints { get; set; } = true;
        public bool ShowColumnHeaderHints { get; set; } = true;
    }

    public class ViewOptionsPrint : ViewBaseOptions
    {
        public bool PrintHeader { get; set; } = true;
        public bool PrintHorzLines { get; set; } = true;
        public bool PrintVertLines { get; set; } = true;
        public bool PrintFooter { get; set; } = true;
        public bool PrintGroupFooter { get; set; } = true;
        public bool PrintPageHeader { get; set; } = true;
        public bool PrintReportFooter { get; set; } = true;
        public bool AutoWidth { get; set; } = true;
    }
}
