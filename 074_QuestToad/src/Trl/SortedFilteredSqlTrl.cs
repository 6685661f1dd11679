using System;
using Quest.Toad.Db;

namespace Quest.Toad.Trl
{
    /// <summary>
    /// A filtered object list whose objects come sorted by name, whatever order the server
    /// returns them in (SHOW statements can't order their rows).
    /// </summary>
    public class SortedFilteredSqlTrl : FilteredSqlTrl
    {
        public SortedFilteredSqlTrl(string trl, IConnection conn)
            : base(trl, conn)
        {
        }

        public SortedFilteredSqlTrl(ITrlParser parser, IConnection conn)
            : base(parser, conn)
        {
        }

        public override TrlCollection GetTrls()
        {
            TrlCollection trls = base.GetTrls();
            trls.Sort(delegate(ITrl x, ITrl y) { return string.Compare(x.Name, y.Name, StringComparison.CurrentCultureIgnoreCase); });
            return trls;
        }
    }
}
