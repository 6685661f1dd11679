using System;
using System.Windows.Forms;
using Quest.DataCompare.UI.OptionPages.Controls.PropertyGrid;
using Quest.Toad.Settings;

namespace Quest.DataCompare.UI.OptionPages.GeneralOptions
{
    /// <summary>
    /// An options page of the program's options dialog over a property grid of row controllers: the
    /// page adds its controllers and saves their values; the grid takes its layout from BehaviourHolder.
    /// </summary>
    public abstract class BaseGeneralOptionsPage : UserControl, IConfigControl
    {
        private readonly RowControllerPropertyGrid m_propertyGrid = new RowControllerPropertyGrid { Dock = DockStyle.Fill };

        protected BaseGeneralOptionsPage()
        {
            Controls.Add(m_propertyGrid);
        }

        protected RowControllerPropertyGrid PropertyGrid
        {
            get { return m_propertyGrid; }
        }

        protected abstract PropertyGridBehaviourHolder BehaviourHolder { get; }

        protected override void OnLoad(EventArgs e)
        {
            m_propertyGrid.ApplyBehaviour(BehaviourHolder);
            base.OnLoad(e);
        }

        public abstract void SaveConfig();

        public virtual string Caption { get; set; }

        public virtual string GetToolTip(Control control)
        {
            return string.Empty;
        }

        public virtual bool InvokeContextHelp()
        {
            return false;
        }
    }
}
