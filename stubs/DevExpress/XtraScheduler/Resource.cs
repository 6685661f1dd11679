// Stand-in for DevExpress: a resource (a row or column of the scheduler) with its id and caption.
namespace DevExpress.XtraScheduler
{
    public class Resource
    {
        public Resource() { }
        public Resource(object id, string caption) { Id = id; Caption = caption; }

        public object Id { get; set; }
        public string Caption { get; set; }
        public System.Drawing.Image Image { get; set; }
        public CustomFieldCollection CustomFields { get; } = new CustomFieldCollection();
        public override string ToString() => Caption;
    }
}
