// Stand-in for edtFTPnet: rules for synchronising folders (kept, not applied).
namespace EnterpriseDT.Net.Ftp
{
    public class SyncRules
    {
        public object FilterCallback { get; set; }
        public bool IgnoreCase { get; set; }
    }
}
