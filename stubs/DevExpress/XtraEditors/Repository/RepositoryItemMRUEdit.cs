// Stand-in for DevExpress: the settings of a most-recently-used list editor.
namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItemMRUEdit : RepositoryItemComboBox
    {
        public int MaxItemCount { get; set; } = 10;
    }
}
