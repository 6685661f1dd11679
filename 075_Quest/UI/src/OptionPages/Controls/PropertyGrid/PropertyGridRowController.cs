using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraVerticalGrid;

namespace Quest.DataCompare.UI.OptionPages.Controls.PropertyGrid
{
    /// <summary>
    /// The rows of one group of options in a RowControllerPropertyGrid: one captioned section of
    /// rows for each options object it edits.
    /// </summary>
    public abstract class PropertyGridRowController
    {
        private readonly List<GroupBox> m_sections = new List<GroupBox>();

        /// <summary>
        /// Raised when the grid's Restore Defaults button is clicked.
        /// </summary>
        public event EventHandler RestoreDefaultsClicked;

        internal IList<GroupBox> Sections
        {
            get { return m_sections; }
        }

        /// <summary>
        /// A section whose rows are the properties of the object given to its grid.
        /// </summary>
        protected PropertyGridControl AddSection(string caption)
        {
            GroupBox section = new GroupBox { Text = caption, Height = 220 };
            PropertyGridControl rows = new PropertyGridControl { Dock = DockStyle.Fill };
            section.Controls.Add(rows);
            m_sections.Add(section);
            return rows;
        }

        internal void OnRestoreDefaultsClicked()
        {
            if (RestoreDefaultsClicked != null)
                RestoreDefaultsClicked(this, EventArgs.Empty);
        }
    }
}
