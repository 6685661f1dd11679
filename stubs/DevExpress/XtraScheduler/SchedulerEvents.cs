// Stand-in for DevExpress: the scheduler's event arguments and handlers.
using System;
using System.Drawing;
using DevExpress.Utils.Drawing;
using DevExpress.XtraScheduler.Drawing;

namespace DevExpress.XtraScheduler
{
    public class ActiveViewChangingEventArgs : EventArgs
    {
        public ActiveViewChangingEventArgs(SchedulerViewBase oldView, SchedulerViewBase newView) { OldView = oldView; NewView = newView; }
        public SchedulerViewBase OldView { get; }
        public SchedulerViewBase NewView { get; }
        public bool Cancel { get; set; }
    }
    public delegate void ActiveViewChangingEventHandler(object sender, ActiveViewChangingEventArgs e);

    public class AppointmentEventArgs : EventArgs
    {
        public AppointmentEventArgs(Appointment a) { Appointment = a; }
        public Appointment Appointment { get; }
    }

    public class AppointmentFormEventArgs : AppointmentEventArgs
    {
        public AppointmentFormEventArgs(Appointment a) : base(a) { }
        public bool Handled { get; set; }
    }
    public delegate void AppointmentFormEventHandler(object sender, AppointmentFormEventArgs e);

    public class AppointmentImagesEventArgs : AppointmentEventArgs
    {
        public AppointmentImagesEventArgs(Appointment a, AppointmentImageInfoCollection list) : base(a) { ImageInfoList = list; }
        public AppointmentImageInfoCollection ImageInfoList { get; }
    }
    public delegate void AppointmentImagesEventHandler(object sender, AppointmentImagesEventArgs e);

    public class AppointmentOperationEventArgs : AppointmentEventArgs
    {
        public AppointmentOperationEventArgs(Appointment a) : base(a) { }
        public bool Allow { get; set; } = true;
    }
    public delegate void AppointmentOperationEventHandler(object sender, AppointmentOperationEventArgs e);

    public class AppointmentViewInfoCustomizingEventArgs : EventArgs
    {
        public AppointmentViewInfoCustomizingEventArgs(AppointmentViewInfo viewInfo) { ViewInfo = viewInfo; }
        public AppointmentViewInfo ViewInfo { get; }
    }
    public delegate void AppointmentViewInfoCustomizingEventHandler(object sender, AppointmentViewInfoCustomizingEventArgs e);

    public class CustomDrawObjectEventArgs : EventArgs
    {
        public CustomDrawObjectEventArgs(GraphicsCache cache, object objectInfo, Rectangle bounds) { Cache = cache; ObjectInfo = objectInfo; Bounds = bounds; }
        public GraphicsCache Cache { get; }
        public Graphics Graphics => Cache.Graphics;
        public object ObjectInfo { get; }
        public Rectangle Bounds { get; }
        public bool Handled { get; set; }
    }
    public delegate void CustomDrawObjectEventHandler(object sender, CustomDrawObjectEventArgs e);

    public class GotoDateFormEventArgs : EventArgs
    {
        public DateTime Date { get; set; }
        public bool Handled { get; set; }
    }
    public delegate void GotoDateFormEventHandler(object sender, GotoDateFormEventArgs e);

    public class PersistentObjectCancelEventArgs : EventArgs
    {
        public PersistentObjectCancelEventArgs(object o) { Object = o; }
        public object Object { get; }
        public bool Cancel { get; set; }
    }
    public delegate void PersistentObjectCancelEventHandler(object sender, PersistentObjectCancelEventArgs e);

    public class PersistentObjectsEventArgs : EventArgs
    {
        /// <summary>
        /// Here the list holds only the one object passed, or nothing for null; DevExpress can hand
        /// several objects to one event.
        /// </summary>
        public PersistentObjectsEventArgs(object o) { Objects = o == null ? new object[0] : new[] { o }; }
        public System.Collections.IList Objects { get; }
    }
    public delegate void PersistentObjectsEventHandler(object sender, PersistentObjectsEventArgs e);

    public class PreparePopupMenuEventArgs : EventArgs
    {
        public PreparePopupMenuEventArgs(SchedulerPopupMenu menu) { Menu = menu; }
        public SchedulerPopupMenu Menu { get; }
    }
    public delegate void PreparePopupMenuEventHandler(object sender, PreparePopupMenuEventArgs e);
}
