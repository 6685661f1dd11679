using System;
using System.Windows.Forms;
using Quest.DataCompare.UI.EventArgsDescendants;
using Quest.Toad.Controls;

namespace Quest.DataCompare.UI
{
    /// <summary>
    /// The new/change project wizard in one page: both connections and the pairs to compare; Finish
    /// or Cancel closes it (WizardClose, ReturnState).
    /// </summary>
    public class ComparisonWizardControl : UserControl
    {
        private WizardEventExArgs m_args;
        private readonly PropertyGrid m_source = new PropertyGrid { Dock = DockStyle.Left, Width = 300 };
        private readonly PropertyGrid m_target = new PropertyGrid { Dock = DockStyle.Fill };
        private readonly TextBox m_pairs = new TextBox { Dock = DockStyle.Bottom };

        public event EventHandler<WizardEventExArgs> WizardClose;

        public Slider Slider { get; set; }

        public ComparisonWizardControl()
        {
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 32, FlowDirection = FlowDirection.RightToLeft };
            Button cancel = new Button { Text = "Cancel" };
            Button finish = new Button { Text = "Finish" };
            cancel.Click += delegate { Close(false); };
            finish.Click += delegate { Close(true); };
            buttons.Controls.AddRange(new Control[] { cancel, finish });
            Controls.AddRange(new Control[] { m_target, m_source, m_pairs, buttons });
        }

        public void Init(WizardEventExArgs args)
        {
            m_args = args;
            m_source.SelectedObject = args.Project.SourceParams;
            m_target.SelectedObject = args.Project.TargetParams;
            m_pairs.Text = string.Join(";", args.Project.PairNames);
        }

        private void Close(bool finished)
        {
            m_args.Project.PairNames = new System.Collections.Generic.List<string>(m_pairs.Text.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries));
            m_args.ReturnState = finished;
            if (WizardClose != null)
                WizardClose(this, m_args);
        }
    }
}
