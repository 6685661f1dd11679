// Stand-in for DevExpress: the events a tool tip controller raises before it shows a tip.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.Utils
{
    public class ToolTipControllerGetActiveObjectInfoEventArgs : EventArgs
    {
        public ToolTipControllerGetActiveObjectInfoEventArgs(Control control, object selectedObject, ToolTipControlInfo info, Point position)
        {
            SelectedControl = control; SelectedObject = selectedObject; Info = info; ControlMousePosition = position;
        }

        public Control SelectedControl { get; set; }
        public object SelectedObject { get; set; }
        public ToolTipControlInfo Info { get; set; }
        public Point ControlMousePosition { get; }
    }

    public delegate void ToolTipControllerGetActiveObjectInfoEventHandler(object sender, ToolTipControllerGetActiveObjectInfoEventArgs e);

    public class ToolTipControllerShowEventArgs : EventArgs
    {
        public ToolTipControllerShowEventArgs() { }
        public ToolTipControllerShowEventArgs(Control control, object obj, string text, string title)
        {
            SelectedControl = control; SelectedObject = obj; ToolTip = text; Title = title;
        }

        public Control SelectedControl { get; set; }
        public object SelectedObject { get; set; }
        public string ToolTip { get; set; }
        public string Title { get; set; }
        /// <summary>
        /// The controller's Show reads only ToolTip and Title back after BeforeShow, so a SuperTip,
        /// ToolTipLocation, IconType, ShowBeak or AutoHide that a handler sets has no effect in
        /// this stub, unlike DevExpress.
        /// </summary>
        public SuperToolTip SuperTip { get; set; }
        public ToolTipType ToolTipType { get; set; }
        public ToolTipLocation ToolTipLocation { get; set; }
        public ToolTipIconType IconType { get; set; }
        public bool ShowBeak { get; set; }
        public bool AutoHide { get; set; } = true;
    }

    public delegate void ToolTipControllerBeforeShowEventHandler(object sender, ToolTipControllerShowEventArgs e);
}
