// Stand-in for DevExpress: the record navigator a grid control can show under its rows (kept, not shown).
using System.Windows.Forms;

namespace DevExpress.XtraGrid
{
    public class GridControlNavigator : Control
    {
        public GridNavigatorButtons Buttons { get; } = new GridNavigatorButtons();
    }

    public class GridNavigatorButtons
    {
        public GridNavigatorButton First { get; } = new GridNavigatorButton();
        public GridNavigatorButton PrevPage { get; } = new GridNavigatorButton();
        public GridNavigatorButton Prev { get; } = new GridNavigatorButton();
        public GridNavigatorButton Next { get; } = new GridNavigatorButton();
        public GridNavigatorButton NextPage { get; } = new GridNavigatorButton();
        public GridNavigatorButton Last { get; } = new GridNavigatorButton();
        public GridNavigatorButton Append { get; } = new GridNavigatorButton();
        public GridNavigatorButton Remove { get; } = new GridNavigatorButton();
        public GridNavigatorButton Edit { get; } = new GridNavigatorButton();
        public GridNavigatorButton EndEdit { get; } = new GridNavigatorButton();
        public GridNavigatorButton CancelEdit { get; } = new GridNavigatorButton();
    }

    public class GridNavigatorButton
    {
        public string Hint { get; set; } = "";
        public bool Visible { get; set; } = true;
        /// <summary>
        /// Hint, Visible and Enabled are only stored here, and no button is drawn or clicked, while
        /// DevExpress shows the navigator's buttons with these settings.
        /// </summary>
        public bool Enabled { get; set; } = true;
    }
}
