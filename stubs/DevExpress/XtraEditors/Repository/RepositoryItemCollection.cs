// Stand-in for DevExpress: the repository items a grid, tree or bar manager keeps for its cells.
using System.Collections.ObjectModel;

namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItemCollection : Collection<RepositoryItem>
    {
        public void AddRange(RepositoryItem[] items) { foreach (var i in items) Add(i); }
        public RepositoryItem this[string name] { get { foreach (var i in this) if (i.Name == name) return i; return null; } }
        public T Add<T>() where T : RepositoryItem, new() { var i = new T(); Add(i); return i; }
    }
}
