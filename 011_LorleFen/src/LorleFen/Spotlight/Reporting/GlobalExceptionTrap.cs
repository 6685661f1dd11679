using System;
using System.Windows.Forms;
using System.Resources;

namespace LorleFen.Spotlight.Reporting
{
    /// <summary>
    /// Global exception handling that shows unexpected errors in a dialog.
    /// </summary>
    public static class GlobalExceptionTrap
    {
        /// <summary>
        /// Method to handle thread exceptions in a windows forms application.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public static void Application_ThreadException(object sender, System.Threading.ThreadExceptionEventArgs e)
        {
            // Collects the message and stack trace for every level of the inner-exception chain,
            // separated by "---".
            System.Text.StringBuilder details = new System.Text.StringBuilder();
            for (Exception exc = e.Exception; exc != null; exc = exc.InnerException)
            {
                details.AppendLine(exc.Message);
                details.AppendLine(exc.StackTrace);
                details.AppendLine("---");
            }

            // DialogSubTitle is not set here, so the designer's default subtitle is shown.
            GlobalExceptionForm dlg = new GlobalExceptionForm()
            {
                Message = e.Exception.Message,
                Details = details.ToString(),
                ShowDetails = false
            };

            dlg.ShowDialog();
            // Any exception that reaches this handler ends the application once the dialog is
            // closed.
            Application.Exit();
        }

        /// <summary>
        /// Initializes the Message, the exception details within the dialog depending on the 
        /// exception type passed to this callback method.
        /// </summary>
        /// <param name="Ex">Exception initiating the callback.</param>
        public static void HandleApplicationException(Exception Ex)
        {
            //The following string is just to initialize
            //the GlobalExceptionForm
            string strInnerExceptionMsg = "";

			//custom handling for FileNotFoundExceptions when running 
			//inside CR designer
            string dialogSubtitle = "";
            string message = "";
			// This is a case-sensitive match on the message text. Every other exception gets the
			// generic subtitle and its own message.
			if (Ex is System.IO.FileNotFoundException && Ex.Message.IndexOf("Crystal") != -1)
			{
				dialogSubtitle = "SAP Crystal Reports Runtime is required.";

				message = "One of the Crystal Reports runtime files could not be found. SAP Crystal Reports runtime is required to be installed to run the Spotlight Reports. Please visit the SAP Crystal Reports internet site for a free downloadable runtime.";
			}
			else
			{
				//subtitle
                dialogSubtitle = "An unexpected error occurred.";             
				
				//main message
				message = Ex.Message;	
			}
			//sets the inner exception message 
			//if there are any
            if (Ex.InnerException != null)
            {
                // Only the first inner exception's message is included, without its stack trace.
                strInnerExceptionMsg = Ex.InnerException.Message;
            }

			//prepares the details text inside the dialog
			//if the user wants to have those
			string detailsText = Ex.Message + System.Environment.NewLine + Ex.StackTrace + System.Environment.NewLine + strInnerExceptionMsg;

			//creates and shows the dialog			
			GlobalExceptionForm GlobalException = new GlobalExceptionForm()
			{
				DialogSubTitle = dialogSubtitle,
				Message = message,
				Details = detailsText,
				ShowDetails = false
			};

			// Unlike Application_ThreadException, this returns after the dialog closes and does
			// not exit the application.
			GlobalException.ShowDialog();
        }
    }
}
