// Stand-in for DevExpress: the behaviour options of a vertical grid.
namespace DevExpress.XtraVerticalGrid
{
    public class VGridOptionsBehavior
    {
        public bool Editable { get; set; } = true;
        public bool UseDefaultEditorsCollection { get; set; } = true;
        public bool ResizeRowHeaders { get; set; } = true;
        public bool ResizeHeaderPanel { get; set; } = true;
        public bool UseEnterAsTab { get; set; }
    }
}
