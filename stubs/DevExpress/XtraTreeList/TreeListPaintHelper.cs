// Stand-in for DevExpress: draws the default parts of tree list rows.
namespace DevExpress.XtraTreeList
{
    public class TreeListPaintHelper
    {
        /// <summary>Fills a node's indent with its row's back colour.</summary>
        public virtual void DrawNodeIndent(CustomDrawNodeIndentEventArgs e)
        {
            if (!e.Appearance.BackColor.IsEmpty) e.Cache.FillRectangle(e.Appearance.BackColor, e.Bounds);
            e.Handled = true;
        }
    }
}
