/*
 * Edits a compare project's two connections and its list of tables on one page. Init must run
 * first: it keeps the wizard arguments whose Project every handler writes into and fills both
 * combo boxes with the same connections the Factory can turn into connection parameters. Choosing
 * a connection replaces that side's ConnectParams on the project and shows them in the side's grid
 * for editing. Finish checks that both sides have a known server type, then, like Cancel, writes
 * the table list back, sets ReturnState and raises WizardClose.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Quest.DataCompare.PL;
using Quest.DataCompare.PL.Enumerators;
using Quest.DataCompare.PL.Helpers;
using Quest.DataCompare.UI.EventArgsDescendants;
using Quest.Toad.Controls;
using Quest.Toad.Db;

namespace Quest.DataCompare.UI
{
    /// <summary>
    /// The new/change project wizard in one page: both connections (one of the program's connections,
    /// then its parameters) and the tables to compare; Finish or Cancel closes it (WizardClose, ReturnState).
    /// </summary>
    public class ComparisonWizardControl : UserControl
    {
        /// <summary>
        /// Null until Init; the combo and button handlers dereference it.
        /// </summary>
        private WizardEventExArgs m_args;
        private readonly PropertyGrid m_source = new PropertyGrid { Dock = DockStyle.Fill };
        private readonly PropertyGrid m_target = new PropertyGrid { Dock = DockStyle.Fill };
        private readonly ComboBox m_sourceConnection = new ComboBox { Dock = DockStyle.Top, DropDownStyle = ComboBoxStyle.DropDownList };
        private readonly ComboBox m_targetConnection = new ComboBox { Dock = DockStyle.Top, DropDownStyle = ComboBoxStyle.DropDownList };
        /// <summary>
        /// Table names separated by ';', written back to PairNames on Finish and on Cancel.
        /// </summary>
        private readonly TextBox m_pairs = new TextBox { Dock = DockStyle.Bottom };

        public event EventHandler<WizardEventExArgs> WizardClose;

        public Slider Slider { get; set; }

        public ComparisonWizardControl()
        {
            Size = new Size(760, 480);
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 32, FlowDirection = FlowDirection.RightToLeft };
            Button cancel = new Button { Text = "Cancel" };
            Button finish = new Button { Text = "Finish" };
            // Cancel skips the server check but still writes the table list into the project; only
            // ReturnState tells the listener which button closed the wizard.
            cancel.Click += delegate { Close(false); };
            finish.Click += delegate { Close(true); };
            buttons.Controls.AddRange(new Control[] { cancel, finish });
            Panel source = Side("Source", m_sourceConnection, m_source, delegate(ConnectParams p) { m_args.Project.SourceParams = p; });
            source.Dock = DockStyle.Left;
            // The Source side takes half of the width that the Slider gives the wizard, Target the rest.
            source.Width = Width / 2;
            // The first width uses Width (760, so 380); later ones use ClientSize, keeping the
            // Source side at half of the client area.
            Resize += delegate { source.Width = ClientSize.Width / 2; };
            Label pairs = new Label { Dock = DockStyle.Bottom, Text = "Tables to compare (names separated by ';'; empty: all tables of the same name)", AutoSize = false, Height = 20 };
            Panel target = Side("Target", m_targetConnection, m_target, delegate(ConnectParams p) { m_args.Project.TargetParams = p; });
            target.Dock = DockStyle.Fill;
            // The last control in the collection docks first: buttons at the bottom, the table box
            // above them, its label above that, Source on the left, and Target, at index 0, fills
            // what remains.
            Controls.AddRange(new Control[] { target, source, pairs, m_pairs, buttons });
        }

        /// <summary>
        /// One side: the program's connections to choose from and the parameters of the chosen one.
        /// </summary>
        private Panel Side(string caption, ComboBox connections, PropertyGrid grid, Action<ConnectParams> choose)
        {
            Panel panel = new Panel { Padding = new Padding(3) };
            connections.SelectedIndexChanged += delegate
            {
                // The cast relies on Init having added only IConnectMediator items. The project's
                // side is replaced by the new parameters, so edits made in the grid to an earlier
                // choice no longer belong to the project.
                ConnectParams chosen = Factory.CreateConnectParamsFromConnectMediator((IConnectMediator)connections.SelectedItem);
                choose(chosen);
                grid.SelectedObject = chosen;
            };
            // Shows the mediator's Name in the list instead of its ToString.
            connections.Format += delegate(object sender, ListControlConvertEventArgs e) { e.Value = ((IConnectMediator)e.ListItem).Name; };
            panel.Controls.AddRange(new Control[] { grid, connections, new Label { Dock = DockStyle.Top, Text = caption, Height = 20 } });
            return panel;
        }

        public void Init(WizardEventExArgs args)
        {
            m_args = args;
            m_source.SelectedObject = args.Project.SourceParams;
            m_target.SelectedObject = args.Project.TargetParams;
            // An empty PairNames gives an empty box, which the label explains as all tables of the
            // same name.
            m_pairs.Text = string.Join(";", args.Project.PairNames);
            IConnectMediator[] connections = Quest.Toad.Plugin.Plugin.AvailableConnections;
            // Only connections the Factory turns into non-null parameters are offered, so the
            // selection handler never hands null to the project or the grid.
            m_sourceConnection.Items.AddRange(connections.Where(c => Factory.CreateConnectParamsFromConnectMediator(c) != null).ToArray());
            m_targetConnection.Items.AddRange(m_sourceConnection.Items.Cast<object>().ToArray());
        }

        private void Close(bool finished)
        {
            // A side with no connection chosen has no server to open: Finish answers with the
            // program's message and the wizard stays open.
            if (finished && (m_args.Project.SourceParams.ServerType == ServerType.Unknown || m_args.Project.TargetParams.ServerType == ServerType.Unknown))
            {
                DataComparePanel.HandleException(this, new ApplicationException(ResStrHelper.GetResString("Exc_CanNotConnect")));
                return;
            }
            // Empty entries are dropped but names aren't trimmed: "A;;B;" gives [A, B], while "A;
            // B" gives [A, " B"].
            m_args.Project.PairNames = new System.Collections.Generic.List<string>(m_pairs.Text.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries));
            // True only when Finish passed the server check.
            m_args.ReturnState = finished;
            if (WizardClose != null)
                WizardClose(this, m_args);
        }
    }
}
