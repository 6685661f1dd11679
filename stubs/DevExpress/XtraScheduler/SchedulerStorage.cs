// Stand-in for DevExpress: holds a scheduler's appointments and resources and tells of their changes.
using System;
using System.ComponentModel;

namespace DevExpress.XtraScheduler
{
    public class SchedulerStorage : Component, ISupportInitialize
    {
        /// <summary>
        /// Empty in this stub, unlike DevExpress, which defers its updates between BeginInit and
        /// EndInit.
        /// </summary>
        public void BeginInit() { }
        public void EndInit() { }
        int updating;

        public SchedulerStorage() { Appointments = new AppointmentStorage(this); }
        public SchedulerStorage(IContainer container) : this() { container?.Add(this); }

        public AppointmentStorage Appointments { get; }
        public ResourceStorage Resources { get; } = new ResourceStorage();

        public event PersistentObjectCancelEventHandler AppointmentDeleting;
        public event PersistentObjectsEventHandler AppointmentsChanged;
        public event PersistentObjectsEventHandler AppointmentsDeleted;
        internal event EventHandler Changed;

        public void BeginUpdate() { updating++; }
        public void EndUpdate() { if (updating > 0 && --updating == 0) Changed?.Invoke(this, EventArgs.Empty); }

        public void RefreshData()
        {
            Resources.Reload();
            Appointments.Reload();
        }

        internal bool OnAppointmentDeleting(Appointment a)
        {
            var e = new PersistentObjectCancelEventArgs(a);
            AppointmentDeleting?.Invoke(this, e);
            return !e.Cancel;
        }

        internal void OnAppointmentsChanged(Appointment a)
        {
            AppointmentsChanged?.Invoke(this, new PersistentObjectsEventArgs(a));
            if (updating == 0) Changed?.Invoke(this, EventArgs.Empty);
        }

        internal void OnAppointmentsDeleted(Appointment a)
        {
            AppointmentsDeleted?.Invoke(this, new PersistentObjectsEventArgs(a));
            if (updating == 0) Changed?.Invoke(this, EventArgs.Empty);
        }
    }
}
