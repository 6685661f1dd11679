// Stand-in for DevExpress: the client area of a dock panel, which holds the panel's control.
using System.ComponentModel;
using System.Windows.Forms;

namespace DevExpress.XtraBars.Docking
{
    [ToolboxItem(false)]
    public class ControlContainer : Panel
    {
        public ControlContainer() { Dock = DockStyle.Fill; }

        public DockPanel Panel => Parent as DockPanel;

        protected override ControlCollection CreateControlsInstance() => new Contents(this);

        /// <summary>A control put in the container may first size its panel (see DockPanel.FitTo).</summary>
        sealed class Contents : ControlCollection
        {
            public Contents(ControlContainer owner) : base(owner) { }

            public override void Add(Control value)
            {
                ((ControlContainer)Owner).Panel?.FitTo(value.Size);
                base.Add(value);
            }
        }
    }
}
