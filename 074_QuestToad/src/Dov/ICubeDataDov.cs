/*
 * Save and execute actions for a query, with IsSaveEnabled reporting whether saving is available.
 */
namespace Quest.Toad.Dov
{
    public interface ICubeDataDov
    {
        bool IsSaveEnabled
        {
            get;
        }

        void SaveQuery();
        void ExecuteQuery();
    }
}
