/*
 * Hosts a stack of child controls that fill the client area and keeps at most one child of each
 * exact runtime type. Adding a control evicts an earlier sibling of the same type, docks the new
 * one and brings it to the front. FindControl reuses an existing child by exact type, and
 * CheckControl reuses the given instance or creates a new one.
 */
using System;
using System.Windows.Forms;
using System.Xml.Schema;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList.Columns;
using Quest.Toad.ActionManagement;
using Quest.Toad.Db;

namespace Quest.Toad.Dov
{
    public sealed class DovCollectionControl : XtraUserControl
    {
        public DovCollectionControl()
        {
            ControlAdded += DovCollectionControl_ControlAdded;
        }

        /// <summary>
        /// Runs after the add, so the new control is already in Controls and must be skipped. The
        /// break stops enumeration right after Remove, so the changed collection is never iterated
        /// again.
        /// </summary>
        private void DovCollectionControl_ControlAdded(object sender, ControlEventArgs e)
        {
            Type aType = e.Control.GetType();
            foreach (Control control in this.Controls)
            {
                if (control != e.Control && control.GetType() == aType)
                {
                    this.Controls.Remove(control);
                    break;
                }
            }
            e.Control.Dock = DockStyle.Fill;
            e.Control.BringToFront();
        }

        public Control FindControl(Type controlType)
        {
            foreach (Control control in this.Controls)
            {
                if (control.GetType() == controlType)
                {
                    control.BringToFront();
                    return control;
                }
            }
            return null;
        }

        public void ReplaceControl(Control control, IConnection connection)
        {
            // A control already parented here is left alone. Otherwise, adding it fires
            // ControlAdded, which docks it and evicts any older control of its type.
            if (control.Parent != this)
            {
                ContainerControl container = control as ContainerControl;
                if (container != null && control is ISimpleExtensible)
                    new SimpleExtensible(container, connection);
                control.Parent = null;
                this.Controls.Add(control);
            }
        }

        public static DovCollectionControl CheckControl(Control oldControl)
        {
            DovCollectionControl control = oldControl as DovCollectionControl;
            if (control == null)
                control = new DovCollectionControl();
            return control;
        }
    }
}
