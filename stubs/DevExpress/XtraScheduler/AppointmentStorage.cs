// Stand-in for DevExpress: the appointments of a scheduler storage, added directly or read from a data source.
using System;

namespace DevExpress.XtraScheduler
{
    public class AppointmentStorage : PersistentStorage
    {
        internal AppointmentStorage(SchedulerStorage owner) { Owner = owner; }

        internal SchedulerStorage Owner { get; }
        public AppointmentCollection Items { get; } = new AppointmentCollection();
        public AppointmentMappingInfo Mappings { get; } = new AppointmentMappingInfo();
        public AppointmentLabelCollection Labels { get; } = new AppointmentLabelCollection();
        public int Count => Items.Count;
        public Appointment this[int index] => Items[index];

        public int Add(Appointment a)
        {
            a.Storage = this;
            Items.Add(a);
            Owner.OnAppointmentsChanged(a);
            return Items.Count - 1;
        }

        public void Remove(Appointment a)
        {
            if (!Owner.OnAppointmentDeleting(a)) return;
            if (Items.Remove(a)) { a.Storage = null; Owner.OnAppointmentsDeleted(a); }
        }

        public void Clear() { Items.Clear(); Owner.OnAppointmentsChanged(null); }

        internal override void Reload()
        {
            if (DataSource == null) return;
            Items.Clear();
            ReadRows((get, fill) =>
            {
                var a = new Appointment { Storage = this };
                if (get(Mappings.Start) is DateTime s) a.Start = s;
                if (get(Mappings.End) is DateTime e) a.End = e;
                a.Subject = Convert.ToString(get(Mappings.Subject));
                a.Description = Convert.ToString(get(Mappings.Description));
                a.Location = Convert.ToString(get(Mappings.Location));
                a.LabelId = Convert.ToInt32(get(Mappings.Label) ?? 0);
                a.StatusId = Convert.ToInt32(get(Mappings.Status) ?? 0);
                a.AllDay = Convert.ToBoolean(get(Mappings.AllDay) ?? false);
                a.ResourceId = get(Mappings.ResourceId) ?? EmptyResourceId.Id;
                fill(a.CustomFields);
                Items.Add(a);
            });
            Owner.OnAppointmentsChanged(null);
        }
    }
}
