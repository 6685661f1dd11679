// Stand-in for DevExpress: which data source members give a resource's values.
namespace DevExpress.XtraScheduler
{
    public class ResourceMappingInfo
    {
        public string Id { get; set; }
        public string Caption { get; set; }
        public string Image { get; set; }
    }
}
