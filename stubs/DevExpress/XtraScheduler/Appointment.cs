// Stand-in for DevExpress: one appointment of the scheduler (time, texts, label, resource, custom fields).
using System;

namespace DevExpress.XtraScheduler
{
    public enum AppointmentType { Normal, Pattern, Occurrence, ChangedOccurrence, DeletedOccurrence }

    public class Appointment
    {
        public Appointment() : this(AppointmentType.Normal) { }
        public Appointment(AppointmentType type) { Type = type; Start = DateTime.Today; End = Start.AddMinutes(30); }
        public Appointment(DateTime start, DateTime end) : this() { Start = start; End = end; }
        public Appointment(DateTime start, TimeSpan duration) : this() { Start = start; End = start + duration; }

        internal AppointmentStorage Storage { get; set; }
        public AppointmentType Type { get; }
        public DateTime Start { get; set; }
        public DateTime End { get; set; }
        public TimeSpan Duration { get => End - Start; set => End = Start + value; }
        public bool AllDay { get; set; }
        public string Subject { get; set; } = "";
        public string Description { get; set; } = "";
        public string Location { get; set; } = "";
        public int LabelId { get; set; }
        public int StatusId { get; set; }
        public object ResourceId { get; set; } = EmptyResourceId.Id;
        public RecurrenceInfo RecurrenceInfo { get; } = new RecurrenceInfo();
        public CustomFieldCollection CustomFields { get; } = new CustomFieldCollection();

        public void Delete() { Storage?.Remove(this); }
    }

    /// <summary>The resource id of an appointment that belongs to no resource.</summary>
    public sealed class EmptyResourceId
    {
        public static readonly EmptyResourceId Id = new EmptyResourceId();
        private EmptyResourceId() { }
    }
}
