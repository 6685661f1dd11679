using System.Windows.Forms;

namespace Quest.DataCompare.UI.OptionPages
{
    /// <summary>
    /// An options page: a property grid over the options it edits; Changed once the user edits a value.
    /// </summary>
    public class OptionsPage : UserControl
    {
        protected readonly PropertyGrid Grid = new PropertyGrid { Dock = DockStyle.Fill, ToolbarVisible = false };

        public OptionsPage()
        {
            Controls.Add(Grid);
            Grid.PropertyValueChanged += delegate { Changed = true; };
        }

        public bool Changed { get; protected set; }

        public virtual void OptionsLoad()
        {
            Changed = false;
        }

        /// <summary>
        /// The grid edits the options themselves; saving them to disk is Options.Instance.Save.
        /// </summary>
        public virtual void OptionsSave()
        {
            Changed = false;
        }
    }
}
