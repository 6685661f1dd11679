namespace Quest.JobManagement.UI.Console
{
    /// <summary>
    /// The job whose history was loaded on demand, and how many entries came back.
    /// </summary>
    public class JobHistoryRequestedEventParams
    {
        public string ServerTitle;
        public string JobName;
        public string JobID;
        public int HistoryVolume;
    }
}
