using System.Windows.Forms;
using Quest.Compare.General.SysInterfaces.Progress;

namespace Quest.Compare.General.SysInterfaces
{
    /// <summary>
    /// A progress display that also offers an abort action.
    /// </summary>
    public interface IProgressStatus : ICommandProgress, ISynchronizedObj
    {
        /// <summary>
        /// Raised when the user asks to abort; it has an effect only while AbortEnable is true.
        /// </summary>
        event EventHandlerAdv Abort;
        bool AbortEnable
        {
            get;
            set;
        }
        void Init();                        // Must be executed in main (parent) thread
        void Deinit();                        // Must be executed in main (parent) thread.

        void RepaintProgress();                // Must be executed in main (parent) thread.

        IProgressHelper ProgressImageHelper
        {
            get;
            set;
        }
    }
}
