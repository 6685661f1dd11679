using DevExpress.XtraGrid;
using System.Windows.Forms;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraEditors;

namespace Quest.Toad.QueryBuilder
{
    //subclassing to minimalize exception throws on some input of QueryWhere control

    class GridControlCriteria : GridControl
    {
        public GridControlCriteria():base()
        {
        }

        /// <summary>
        /// Any exception from the base mouse-up handling is swallowed, so mouse input in the
        /// criteria grid never ends in an unhandled exception.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs ev)
        {
            try
            {
                base.OnMouseUp(ev);
            }
            catch { }

        }

    }
}
