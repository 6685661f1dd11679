using System.Collections;

using Quest.Compare.Schema.Common.PlInterfaces;

namespace Quest.Compare.Schema.Common.Pl
{
    /// <summary>
    /// The branches under one pair node, in the order they are shown.
    /// </summary>
    public class CNSItemsList : ArrayList, ICNSItemsList
    {
        public CNSItemsList() : base()
        {}
    }
}
