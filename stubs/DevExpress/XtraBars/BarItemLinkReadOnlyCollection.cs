// Stand-in for DevExpress: the links that show one bar item; removing a link takes it off its bar or menu.
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace DevExpress.XtraBars
{
    public class BarItemLinkReadOnlyCollection : ReadOnlyCollection<BarItemLink>
    {
        public BarItemLinkReadOnlyCollection(IList<BarItemLink> links) : base(links) { }

        public void Remove(BarItemLink link) => link.Holder?.ItemLinks.Remove(link);

        public void Clear()
        {
            foreach (var l in new List<BarItemLink>(this)) Remove(l);
        }
    }
}
