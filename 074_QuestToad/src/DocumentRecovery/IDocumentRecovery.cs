/*
 * Pairs a document's file name with an auto-recovery file name, and saves or loads recovery
 * content at a path the caller gives.
 */
namespace Quest.Toad.DocumentRecovery
{
    public interface IDocumentRecovery
    {
        string FileName
        {
            get;
            set;
        }

        string AutoRecoveryFileName
        {
            get;
            set;
        }

        void SaveAutoRecoveryFile(string file);
        void LoadAutoRecoveryFile(string file);
    }
}
