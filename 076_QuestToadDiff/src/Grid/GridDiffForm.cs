using System.Windows.Forms;
using Quest.FastData;
using Quest.Toad.Gui;
using Quest.Toad.Util;

namespace Quest.Toad.Diff.Grid
{
    /// <summary>
    /// The document that compares two result sets row by row (a <see cref="GridDiffControl"/>).
    /// </summary>
    public sealed class GridDiffForm : DocumentForm
    {
        #region fields

        private GridDiffControl gridDiffControl;

        public GridDiffControl GridDiffControl
        {
            get
            {
                return gridDiffControl;
            }
        }

        #endregion

        #region ctor

        public GridDiffForm()
        {
            //  give it the default document group
            DocumentGroup = Gui.DocumentGroup.DocumentGroupEnum.Other;

            gridDiffControl = new GridDiffControl();
            gridDiffControl.Parent = this;
            gridDiffControl.Dock = DockStyle.Fill;

            Caption = Global.GetString(typeof(GridDiffForm), "Grid Diff Viewer");
        }

        #endregion

        #region helper methods

        /// <summary>
        /// Opens a new window comparing the two tables; the comparison runs before the form is
        /// added to the main form, and no window opens when it could not run or was declined.
        /// </summary>
        public static GridDiffForm CompareTables(FastTable tableA, string descA, FastTable tableB, string descB)
        {
            GridDiffForm gridDiffForm = new GridDiffForm();
            gridDiffForm.gridDiffControl.CompareTable(tableA, descA, tableB, descB);
            if (gridDiffForm.gridDiffControl.UnableToCompare)
            {
                gridDiffForm.Dispose();
                return null;
            }

            // add form to mdi
            Global.MainForm.AddDocument(gridDiffForm);

            return gridDiffForm;
        }

        public void NextDiff()
        {
            gridDiffControl.NextDiff();
        }

        public void PrevDiff()
        {
            gridDiffControl.PrevDiff();
        }

        public void SwapSides()
        {
            gridDiffControl.SwapSides();
        }

        #endregion
    }
}
