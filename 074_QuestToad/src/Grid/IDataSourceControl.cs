/*
 * Exposes a control's data source together with the IConnection and FastData adapter it holds.
 */
using Quest.Toad.Db;

namespace Quest.Toad.Grid
{
    public interface IDataSourceControl
    {
        object DataSource
        {
            get;
        }

        IConnection Connection
        {
            get;
        }

        Quest.FastData.IFastDataAdapter Adapter
        {
            get;
        }
    }
}
