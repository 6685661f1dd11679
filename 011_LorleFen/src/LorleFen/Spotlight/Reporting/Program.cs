using System;
using System.Windows.Forms;

namespace LorleFen.Spotlight.Reporting
{
    static class Program
    {
        /// <summary>
        /// Shows the report for the configuration file named on the command line. Errors that reach
        /// the message loop, and a Crystal runtime that cannot be loaded, end in the error dialog.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.ThreadException += new System.Threading.ThreadExceptionEventHandler(GlobalExceptionTrap.Application_ThreadException);
            try
            {
                Application.Run(new frmReport());
            }
            catch (Exception ex)
            {
                GlobalExceptionTrap.HandleApplicationException(ex);
            }
        }
    }
}
