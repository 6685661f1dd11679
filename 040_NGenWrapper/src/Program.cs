using System;
using System.Windows.Forms;

namespace NGenWrapper
{
	static class Program
	{
		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static int Main(string[] args)
		{
			// Always wrap NGen wrapper in a try catch, so that any issues in the wrapper do not cause install or updates to fail.
			try
			{
				Application.EnableVisualStyles();
				Application.SetCompatibleTextRenderingDefault(false); 
				
				string mode = string.Empty;
				
				if(args.Length > 0)
				{
					Ngen.WriteToLog("# of args:=" + args.Length);
					Ngen.WriteToLog("args[0]=" + args[0]);
					
					// The match is exact and case sensitive. Only "silent" runs without a window;
					// any other first argument is handed to the form as its mode.
					if(args[0].Equals("silent"))
					{
						Ngen n = new Ngen();
						return n.RunNgen();
					}
					
					mode = args[0];
				}
				
				Form1 window = new Form1(mode);
				
				try
				{
					Application.Run(window);
					return window.RC;
				}
				finally
				{
					if (window != null)
						((IDisposable)window).Dispose();
				}
			}
			catch
			{
				// Any failure, including one inside the form, maps to -1 so the calling installer
				// sees a plain error code and keeps going.
				return -1;
			}
		}
	}
}
