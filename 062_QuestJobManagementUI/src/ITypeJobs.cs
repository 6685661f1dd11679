using System.Collections.Generic;
using System.Drawing;

namespace Quest.JobManagement.UI
{
    /// <summary>
    /// A list of known job types (icon, name filter, title) that the console matches jobs against.
    /// </summary>
    public interface ITypeJobs<T> : IList<T> where T : ITypeJobBase
    {
        T this[string filter] { get; }

        void Add(Image icon, string filter, string title);

        void Add(Image icon, string filter, TypeFilter filterType, string title);

        void FillCollection();

        ITypeJobs<T> Clone();
    }
}
