// Stand-in for edtFTPnet: its debug log, written to System.Diagnostics.Trace.
namespace EnterpriseDT.Util.Debug
{
    public class Logger
    {
        private readonly string name;

        private Logger(string name)
        {
            this.name = name;
        }

        public static Logger GetLogger(System.Type type)
        {
            return new Logger(type.Name);
        }

        public void Debug(string message)
        {
            // Every message is written, whereas edtFTPnet's logger writes only at its set log
            // level.
            System.Diagnostics.Trace.WriteLine(name + ": " + message);
        }
    }
}
