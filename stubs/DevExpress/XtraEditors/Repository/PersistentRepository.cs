// Stand-in for DevExpress: a component that holds repository items several controls share.
using System.ComponentModel;

namespace DevExpress.XtraEditors.Repository
{
    public class PersistentRepository : Component
    {
        public PersistentRepository() { }
        public PersistentRepository(IContainer container) { container?.Add(this); }

        public RepositoryItemCollection Items { get; } = new RepositoryItemCollection();
    }
}
