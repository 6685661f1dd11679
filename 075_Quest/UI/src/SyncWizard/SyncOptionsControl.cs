/*
 * Init picks the sync destination from the direction and hands the property grid that server
 * type's entry of the project's SyncOptions to edit.
 */
using System.Windows.Forms;
using Quest.DataCompare.PL;

namespace Quest.DataCompare.UI.SyncWizard
{
    /// <summary>
    /// Edits the sync options of the project's destination (the target when syncing forward).
    /// </summary>
    public class SyncOptionsControl : UserControl
    {
        private readonly PropertyGrid m_grid = new PropertyGrid { Dock = DockStyle.Fill };

        public SyncOptionsControl()
        {
            Controls.Add(m_grid);
        }

        public string Caption { get; set; }

        public Parameters LinkParameters { get; set; }

        public void Init(DataCompareProject project, bool syncForward)
        {
            // Forward sync writes to the target, so false selects the source's options.
            Server destination = syncForward ? project.TargetServer : project.SourceServer;
            m_grid.SelectedObject = project.SyncOptions[destination.ServerType];
        }
    }
}
