/*
 * Shows two property grid sections, Comparison for ComparisionOptions and Compared rows for
 * CompareTypesOptions. Each property only reads or sets its grid's SelectedObject, so the grids
 * edit the assigned objects in place and the getters return what was assigned, null before that;
 * an object of another type in a grid makes the getter's cast throw.
 */
using DevExpress.XtraVerticalGrid;
using Quest.DataCompare.PL.DataCompareOptions;

namespace Quest.DataCompare.UI.OptionPages.Controls.PropertyGrid
{
    /// <summary>
    /// The comparison options and the kinds of rows a comparison keeps.
    /// </summary>
    public class CompareOptionsPropertyGridRowController : PropertyGridRowController
    {
        private readonly PropertyGridControl m_compareOptions;
        private readonly PropertyGridControl m_typesCompareOptions;

        public CompareOptionsPropertyGridRowController()
        {
            m_compareOptions = AddSection("Comparison");
            m_typesCompareOptions = AddSection("Compared rows");
        }

        public ComparisionOptions CompareOptions
        {
            get { return (ComparisionOptions)m_compareOptions.SelectedObject; }
            set { m_compareOptions.SelectedObject = value; }
        }

        public CompareTypesOptions TypesCompareOptions
        {
            get { return (CompareTypesOptions)m_typesCompareOptions.SelectedObject; }
            set { m_typesCompareOptions.SelectedObject = value; }
        }
    }
}
