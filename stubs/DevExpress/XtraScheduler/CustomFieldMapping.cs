// Stand-in for DevExpress: maps a custom field of appointments or resources to a data source member.
using System.Collections.Generic;

namespace DevExpress.XtraScheduler
{
    public class CustomFieldMapping
    {
        public CustomFieldMapping(string name, string member) { Name = name; Member = member; }
        public string Name { get; set; }
        public string Member { get; set; }
    }

    public class AppointmentCustomFieldMapping : CustomFieldMapping
    {
        public AppointmentCustomFieldMapping(string name, string member) : base(name, member) { }
    }

    public class ResourceCustomFieldMapping : CustomFieldMapping
    {
        public ResourceCustomFieldMapping(string name, string member) : base(name, member) { }
    }

    public class CustomFieldMappingCollection : List<CustomFieldMapping> { }
}
