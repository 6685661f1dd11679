// Stand-in for DevExpress: which panels of a split container show, and which keeps its size.
namespace DevExpress.XtraEditors
{
    public enum SplitPanelVisibility { Both, Panel1, Panel2 }
    public enum SplitFixedPanel { None, Panel1, Panel2 }
}
