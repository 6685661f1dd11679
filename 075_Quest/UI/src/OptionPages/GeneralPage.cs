/*
 * Shows the user's comparison options in the base Grid and the compare-types options in a bottom
 * grid when OptionsLoad runs; both grids edit the Options.Instance objects directly.
 */
using System.Windows.Forms;

namespace Quest.DataCompare.UI.OptionPages
{
    /// <summary>
    /// The comparison options (above) and which kinds of rows a comparison keeps (below).
    /// </summary>
    public class GeneralPage : OptionsPage
    {
        private readonly PropertyGrid m_types = new PropertyGrid { Dock = DockStyle.Bottom, Height = 160, ToolbarVisible = false };

        public GeneralPage(OptionsEventArgs args)
        {
            Args = args;
            Controls.Add(m_types);
            // Only this grid is watched here; the base Grid is left to OptionsPage.
            m_types.PropertyValueChanged += delegate { Changed = true; };
        }

        public OptionsEventArgs Args { get; private set; }

        public override void OptionsLoad()
        {
            Grid.SelectedObject = Options.Instance.ComparisonOptions;
            m_types.SelectedObject = Options.Instance.CompareTypesOptions;
            base.OptionsLoad();
        }
    }
}
