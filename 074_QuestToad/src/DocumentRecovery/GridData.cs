/*
 * Holds one row of document recovery data for a grid: the document's file name, an integer
 * document type, its last save time as text, and its RecoveryInfo. Each property only reads and
 * writes its backing field.
 */
namespace Quest.Toad.DocumentRecovery
{
    public class GridData
    {
        private string documentFileName;
        private int documentType;
        private string lastSaveTime;
        private RecoveryInfo recoveryInfo;

        public string DocumentFileName
        {
            get { return documentFileName; }
            set { documentFileName = value; }
        }

        public int DocumentType
        {
            get { return documentType; }
            set { documentType = value; }
        }

        public string LastSaveTime
        {
            get { return lastSaveTime; }
            set { lastSaveTime = value; }
        }

        public RecoveryInfo RecoveryInfo
        {
            get { return recoveryInfo; }
            set { recoveryInfo = value; }
        }
    }
}
