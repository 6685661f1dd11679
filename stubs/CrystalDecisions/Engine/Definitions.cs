// Stand-in for Crystal Reports (CrystalDecisions.CrystalReports.Engine): the parts of a report's
// definition (sections, report objects, parameter fields, summary, print options) and the
// collection that holds them by position and by name.
using System;
using System.Collections;
using System.Collections.Generic;
using CrystalDecisions.Shared;

namespace CrystalDecisions.CrystalReports.Engine
{
    public class ReportItems<T> : IEnumerable<T> where T : class
    {
        private readonly List<T> items = new List<T>();
        private readonly Func<T, string> nameOf;

        internal ReportItems(Func<T, string> nameOf)
        {
            this.nameOf = nameOf;
        }

        public int Count
        {
            get { return items.Count; }
        }

        public T this[int index]
        {
            get { return items[index]; }
        }

        /// <summary>
        /// The item of that name, or null.
        /// </summary>
        public T this[string name]
        {
            get { return items.Find(item => nameOf(item) == name); }
        }

        internal void Add(T item)
        {
            items.Add(item);
        }

        public IEnumerator<T> GetEnumerator()
        {
            return items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class ReportDefinition
    {
        public ReportItems<Section> Sections { get; } = new ReportItems<Section>(section => section.Name);

        public ReportItems<ReportObject> ReportObjects { get; } = new ReportItems<ReportObject>(reportObject => reportObject.Name);
    }

    public class Section
    {
        public string Name { get; internal set; }

        internal string Kind;
        internal bool NewPageBefore;
        /// <summary>
        /// The parameter whose false value suppresses the section, or null.
        /// </summary>
        internal string ShownBy;
        internal readonly List<ReportObject> ReportObjects = new List<ReportObject>();
    }

    public class ReportObject
    {
        public string Name { get; internal set; }

        internal string Kind;
        internal string Text;
        internal string Source;
        internal string SubreportName;
    }

    public class DataDefinition
    {
        public ParameterFields ParameterFields { get; } = new ParameterFields();
    }

    public class SummaryInfo
    {
        public string ReportTitle { get; set; }
    }

    public class PrintOptions
    {
        public PaperOrientation PaperOrientation { get; set; }
    }
}
