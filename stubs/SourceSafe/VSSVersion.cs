// Stand-in for Microsoft Visual SourceSafe automation (SSAPI): versions and check-outs.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Quest.Toad.Interop.SSAPI
{
    public interface IVSSVersion
    {
        VSSItem VSSItem { get; }
        string Username { get; }
        DateTime Date { get; }
        string Comment { get; }
        int VersionNumber { get; }
    }

    public interface IVSSVersions : IEnumerable
    {
    }

    public interface IVSSCheckout
    {
        string Comment { get; }
        DateTime Date { get; }
        string Machine { get; }
        string Username { get; }
    }

    public interface IVSSCheckouts : IEnumerable
    {
    }

    internal sealed class VSSVersion
    {
        internal string Content;
        internal string Username;
        internal string Comment;
        internal DateTime Date;
    }

    internal sealed class VSSVersionView : IVSSVersion
    {
        private readonly VSSVersion version;
        private readonly VSSItemClass item;

        internal VSSVersionView(VSSVersion version, VSSItemClass item)
        {
            this.version = version;
            this.item = item;
        }

        public VSSItem VSSItem { get { return item; } }
        public string Username { get { return version.Username; } }
        public DateTime Date { get { return version.Date; } }
        public string Comment { get { return version.Comment; } }
        public int VersionNumber { get { return item.VersionNumber; } }
    }

    internal sealed class VSSVersions : IVSSVersions
    {
        private readonly List<VSSVersionView> versions;

        internal VSSVersions(List<VSSVersionView> versions)
        {
            this.versions = versions;
        }

        public IEnumerator GetEnumerator()
        {
            return versions.GetEnumerator();
        }
    }

    internal sealed class VSSCheckout : IVSSCheckout
    {
        public string Comment { get; set; }
        public DateTime Date { get; set; }
        public string Machine { get; set; }
        public string Username { get; set; }
    }

    internal sealed class VSSCheckouts : IVSSCheckouts
    {
        private readonly VSSCheckout checkout;

        internal VSSCheckouts(VSSCheckout checkout)
        {
            this.checkout = checkout;
        }

        public IEnumerator GetEnumerator()
        {
            // Enumerates at most one check-out, the one given, or none when it is null, whereas
            // SourceSafe can list several check-outs of one file.
            return (checkout == null ? new VSSCheckout[0] : new[] { checkout }).GetEnumerator();
        }
    }
}
