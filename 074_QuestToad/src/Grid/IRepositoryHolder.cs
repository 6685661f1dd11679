/*
 * Gives callers the connection, the DevExpress PersistentRepository and the current FastRow. It
 * also lets them read LOBs, replace the current editor with another RepositoryItem (passing an
 * editing flag), or set a new edit value.
 */
using DevExpress.XtraEditors.Repository;
using Quest.FastData;
using Quest.Toad.Db;

namespace Quest.Toad.Grid
{
    public interface IRepositoryHolder
    {
        IConnection Connection
        {
            get;
        }

        PersistentRepository Repositories
        {
            get;
        }

        FastRow GetCurrentRow();

        void ReadLobs();

        void ReplaceCurrentEditor(RepositoryItem newRepository, bool editing);

        void SetNewEditValue(object newValue);
    }
}
