/*
 * Keeps the given process name, but WriteLog discards everything, so every log call has no effect.
 */
namespace Torritix.NamedPipeRPC
{
    public class MessagePumpLog
    {
        string processName;

        public MessagePumpLog(string processName)
        {
            this.processName = processName;
        }

        public void WriteLog(string output, params object[] parameters)
        {
        }
    }
}
