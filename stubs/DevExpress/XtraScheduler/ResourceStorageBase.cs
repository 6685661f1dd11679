// Stand-in for DevExpress: the resources of a scheduler storage, added directly or read from a data source.
using System;
using System.Drawing;

namespace DevExpress.XtraScheduler
{
    public class ResourceStorageBase : PersistentStorage
    {
        public ResourceCollection Items { get; } = new ResourceCollection();
        public ResourceMappingInfo Mappings { get; } = new ResourceMappingInfo();
        public int Count => Items.Count;
        public Resource this[int index] => Items[index];

        public int Add(Resource r) { Items.Add(r); return Items.Count - 1; }
        public void Remove(Resource r) { Items.Remove(r); }
        /// <summary>
        /// An id that matches no resource gives null in this stub; DevExpress returns the empty
        /// resource (ResourceEmpty.Resource) instead.
        /// </summary>
        public Resource GetResourceById(object id) => Items.Find(r => Equals(r.Id, id));

        internal override void Reload()
        {
            if (DataSource == null) return;
            Items.Clear();
            ReadRows((get, fill) =>
            {
                var r = new Resource(get(Mappings.Id), Convert.ToString(get(Mappings.Caption))) { Image = get(Mappings.Image) as Image };
                fill(r.CustomFields);
                Items.Add(r);
            });
        }
    }

    public class ResourceStorage : ResourceStorageBase { }
}
