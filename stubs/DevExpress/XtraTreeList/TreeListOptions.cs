// Stand-in for DevExpress: the option groups of the tree list.
using DevExpress.Utils;

namespace DevExpress.XtraTreeList
{
    public class TreeListOptionsView
    {
        public bool ShowColumns { get; set; } = true;
        public bool ShowIndicator { get; set; } = true;
        public bool ShowRoot { get; set; } = true;
        public bool ShowButtons { get; set; } = true;
        public bool ShowHorzLines { get; set; } = true;
        public bool ShowVertLines { get; set; } = true;
        public bool ShowFocusedFrame { get; set; } = true;
        public bool ShowCheckBoxes { get; set; }
        public bool ShowSummaryFooter { get; set; }
        public bool ShowPreview { get; set; }
        public bool ShowIndentAsRowStyle { get; set; }
        public bool AutoWidth { get; set; } = true;
        public bool AutoCalcPreviewLineCount { get; set; }
        public bool ExpandButtonCentered { get; set; } = true;
        public bool EnableAppearanceEvenRow { get; set; }
        public bool EnableAppearanceOddRow { get; set; }
        public bool ShowAutoFilterRow { get; set; }
    }

    public class TreeListOptionsBehavior
    {
        public bool Editable { get; set; } = true;
        public bool ReadOnly { get; set; }
        public bool AutoNodeHeight { get; set; } = true;
        public bool AllowIncrementalSearch { get; set; }
        public bool AutoSelectAllInEditor { get; set; } = true;
        public EditorShowMode EditorShowMode { get; set; }
        public bool DragNodes { get; set; }
        public bool CloseEditorOnLostFocus { get; set; } = true;
        public bool AutoChangeParent { get; set; } = true;
        public bool ResizeNodes { get; set; } = true;
        public bool MoveOnEdit { get; set; } = true;
        public bool AllowExpandOnDblClick { get; set; } = true;
        public bool UseTabKey { get; set; }
        public bool KeepSelectedOnClick { get; set; } = true;
        public bool AutoMoveRowFocus { get; set; }
        public bool AllowIndeterminateCheckState { get; set; }
        public bool EnableFiltering { get; set; }
        public bool ExpandNodeOnDrag { get; set; } = true;
        public bool CanCloneNodesOnDrop { get; set; }
        public bool AutoPopulateColumns { get; set; } = true;
        public bool ImmediateEditor { get; set; } = true;
        public bool ShowToolTips { get; set; } = true;
        public bool PopulateServiceColumns { get; set; }
        public bool AllowRecursiveNodeChecking { get; set; }
    }

    public class TreeListOptionsSelection
    {
        public bool MultiSelect { get; set; }
        public bool EnableAppearanceFocusedCell { get; set; } = true;
        public bool EnableAppearanceFocusedRow { get; set; } = true;
        public bool InvertSelection { get; set; }
        public bool UseIndicatorForSelection { get; set; }
    }

    public class TreeListOptionsMenu
    {
        public bool EnableColumnMenu { get; set; } = true;
        public bool EnableFooterMenu { get; set; } = true;
    }

    public class TreeListOptionsPrint
    {
        public bool UsePrintStyles { get; set; }
        public bool PrintHorzLines { get; set; } = true;
        public bool PrintVertLines { get; set; } = true;
        public bool PrintTreeButtons { get; set; } = true;
        public bool PrintReportFooter { get; set; } = true;
        public bool PrintPageHeader { get; set; } = true;
        public bool AutoWidth { get; set; } = true;
    }

    public class TreeListOptionsLayout
    {
        public bool StoreAppearance { get; set; }
        public bool AddNewColumns { get; set; } = true;
        public bool RemoveOldColumns { get; set; } = true;
        public bool StoreAllOptions { get; set; }
        public string LayoutVersion { get; set; } = "";
    }
}
