/*
 * Adds to the paged control contract a SQL Server connection that the implementing control
 * exposes.
 */
using System.Windows.Forms;
using System.Data.SqlClient;

namespace Quest.DBAdmin.MsSql.SqlNsJM.UI
{
    public interface IPageAbleADOControl: IPageAbleControlBase
    {
        System.Data.SqlClient.SqlConnection Connection {get;}
    }
}
