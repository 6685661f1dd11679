using DevExpress.XtraVerticalGrid;
using Quest.DataCompare.PL;
using Quest.DataCompare.PL.DataCompareOptions;
using Quest.DataCompare.PL.Enumerators;

namespace Quest.DataCompare.UI.OptionPages.Controls.PropertyGrid
{
    /// <summary>
    /// The sync script options of one kind of server.
    /// </summary>
    public class SynchOptionsPropertyGridRowController : PropertyGridRowController
    {
        private readonly PropertyGridControl m_options;

        public SynchOptionsPropertyGridRowController()
        {
            m_options = AddSection("Synchronization");
        }

        public SynchOptions Options
        {
            get { return (SynchOptions)m_options.SelectedObject; }
            set { m_options.SelectedObject = value; }
        }

        /// <summary>
        /// Names the section after the server type whose options it edits.
        /// </summary>
        public void SetParameters(ServerType serverType)
        {
            Sections[0].Text = Factory.GetServerInfo(serverType).Title + " Synchronization";
        }
    }
}
