using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraVerticalGrid;

namespace Quest.DataCompare.UI.OptionPages.Controls.PropertyGrid
{
    /// <summary>
    /// The rows of its row controllers one section under another, and a Restore Defaults button
    /// under them that every controller hears.
    /// </summary>
    public class RowControllerPropertyGrid : UserControl
    {
        private readonly Panel m_rows = new Panel { Dock = DockStyle.Fill, AutoScroll = true };
        private readonly Panel m_bottom = new Panel { Dock = DockStyle.Bottom, Height = 40 };
        private readonly Button m_restoreDefaults = new Button { Text = "Restore Defaults", AutoSize = true, Location = new Point(8, 8) };
        private readonly List<PropertyGridRowController> m_controllers = new List<PropertyGridRowController>();

        public RowControllerPropertyGrid()
        {
            m_bottom.Controls.Add(m_restoreDefaults);
            Controls.Add(m_rows);
            Controls.Add(m_bottom);
            m_restoreDefaults.Click += delegate
            {
                foreach (PropertyGridRowController controller in m_controllers)
                    controller.OnRestoreDefaultsClicked();
            };
        }

        public Point RestoreDefaultsLocation
        {
            get { return m_restoreDefaults.Location; }
            set { m_restoreDefaults.Location = value; }
        }

        /// <summary>
        /// Adds a controller's sections under the ones already there.
        /// </summary>
        public T AddRowController<T>() where T : PropertyGridRowController, new()
        {
            T controller = new T();
            foreach (GroupBox section in controller.Sections)
            {
                section.Dock = DockStyle.Top;
                m_rows.Controls.Add(section);
                // Docked controls stack from the back of the z-order: to the front goes under the others.
                section.BringToFront();
            }
            m_controllers.Add(controller);
            return controller;
        }

        internal void ApplyBehaviour(PropertyGridBehaviourHolder behaviour)
        {
            m_bottom.Height = behaviour.PanelHeigth;
            foreach (PropertyGridRowController controller in m_controllers)
                foreach (GroupBox section in controller.Sections)
                    ((PropertyGridControl)section.Controls[0]).RowHeaderWidth = behaviour.RowHeaderWidth;
        }
    }
}
