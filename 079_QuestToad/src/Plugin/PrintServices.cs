/*
 * Keeps one process-wide set of printer settings, page settings and print dialogs, each created on
 * first use and reused afterwards, and routes every page setup, preview and print request through
 * them. Each Invoke method first checks that a printer is installed, offering to open the printers
 * panel and returning Abort if none is. Otherwise it attaches the shared settings to the document
 * and shows the dialog owned by the main form. The GetPrintDocument overloads build documents
 * already wired to the same shared settings, including documents that print an image of a control.
 */
namespace Quest.Toad.Plugin
{
	using System.Diagnostics;
	using System.Drawing;
	using System.Drawing.Printing;
	using System.Windows.Forms;
	using Quest.Toad.Animation;
	using Quest.Toad.Gui.Confirmations;
	using Quest.Toad.Printing;

	public static class PrintServices
	{
		private static PrinterSettings printerSettings;
		public static PrinterSettings PrinterSettings
		{
			get
			{
				if (printerSettings == null)
				{
					printerSettings = new System.Drawing.Printing.PrinterSettings();
				}

				return printerSettings;
			}
		}

		private static PageSettings pageSettings;
		public static PageSettings PageSettings
		{
			get
			{
				if (pageSettings == null)
				{
					// Page settings are built from PrinterSettings, so reading this property first
					// also creates the shared printer settings.
					pageSettings = new System.Drawing.Printing.PageSettings(PrinterSettings);
				}

				return pageSettings;
			}
		}

		private static PrintDialog printDialog;
		public static PrintDialog PrintDialog
		{
			get
			{
				if (printDialog == null)
				{
					printDialog = new System.Windows.Forms.PrintDialog();
					printDialog.AllowPrintToFile = true;
					printDialog.AllowSelection = true;
					printDialog.AllowSomePages = true;
					printDialog.ShowHelp = false;
					printDialog.ShowNetwork = true;
				}

				return printDialog;
			}
		}

		private static PrintPreviewDialog printPreviewDialog;
		public static PrintPreviewDialog PrintPreviewDialog
		{
			get
			{
				if (printPreviewDialog == null)
				{
					printPreviewDialog = new System.Windows.Forms.PrintPreviewDialog();
				}

				return printPreviewDialog;
			}
		}

		private static PageSetupDialog pageSetupDialog;
		public static PageSetupDialog PageSetupDialog
		{
			get
			{
				if (pageSetupDialog == null)
				{
					pageSetupDialog = new System.Windows.Forms.PageSetupDialog();
					pageSetupDialog.AllowMargins = true;
					pageSetupDialog.AllowOrientation = true;
					pageSetupDialog.AllowPaper = true;
					pageSetupDialog.AllowPrinter = true;
					pageSetupDialog.ShowHelp = false;
					pageSetupDialog.ShowNetwork = true;
				}

				return pageSetupDialog;
			}
		}

		public static void DisplayInvalidPrinterMessage()
		{
			string caption = PluginImplementation.GetString(typeof(PrintServices), "Print Services");
			string text = PluginImplementation.GetString(typeof(PrintServices), "Before you can perform printer related tasks such as page setup or printing a document, you need to install a printer.\r\n\r\nDo you want to install a printer now?");

			DialogResult dr = ConfirmationForm.Show(ConfirmationButtons.YesNo, SystemIcons.Question, caption, text);
			// Only a Yes answer starts Control.exe with the Printers argument; any other answer
			// simply returns.
			if (dr == DialogResult.Yes)
				Process.Start("Control.exe", "Printers");
		}

		public static DialogResult InvokePageSetupDialog()
		{
			if (PrinterSettings.InstalledPrinters.Count == 0)
			{
				DisplayInvalidPrinterMessage();
				// Abort tells callers that no dialog was shown, which keeps this case apart from
				// OK or Cancel coming from a real dialog.
				return DialogResult.Abort;
			}

			// Without a document, the dialog is handed the shared page and printer settings
			// directly, so the user's choices apply to those shared objects.
			PageSetupDialog.PageSettings = PageSettings;
			PageSetupDialog.PrinterSettings = PrinterSettings;
			return PageSetupDialog.ShowDialog(Plugin.MainForm.GetForm());
		}

		public static DialogResult InvokePageSetupDialog(PrintDocument printDocument)
		{
			if (PrinterSettings.InstalledPrinters.Count == 0)
			{
				DisplayInvalidPrinterMessage();
				return DialogResult.Abort;
			}

			// The document receives the shared settings before it is given to the dialog, so the
			// dialog works on the same settings every other print path uses.
			InitializePrintDocument(printDocument);
			PageSetupDialog.Document = printDocument;
			return PageSetupDialog.ShowDialog(Plugin.MainForm.GetForm());
		}

		public static DialogResult InvokePrintPreviewDialog(PrintDocument printDocument)
		{
			if (PrinterSettings.InstalledPrinters.Count == 0)
			{
				DisplayInvalidPrinterMessage();
				return DialogResult.Abort;
			}

			InitializePrintDocument(printDocument);
			PrintPreviewDialog.Document = printDocument;
			return PrintPreviewDialog.ShowDialog(Plugin.MainForm.GetForm());
		}

		public static DialogResult InvokePrintDialog(PrintDocument printDocument)
		{
			if (PrinterSettings.InstalledPrinters.Count == 0)
			{
				DisplayInvalidPrinterMessage();
				return DialogResult.Abort;
			}

			InitializePrintDocument(printDocument);
			PrintDialog.Document = printDocument;
			return PrintDialog.ShowDialog(Plugin.MainForm.GetForm());
		}

		public static void InitializePrintDocument(PrintDocument printDocument)
		{
			// Both settings properties are replaced by the shared objects, and a null document
			// throws here.
			printDocument.DefaultPageSettings = PageSettings;
			printDocument.PrinterSettings = PrinterSettings;
		}

		public static PrintDocument GetPrintDocument()
		{
			PrintDocument printDocument = new PrintDocument();
			InitializePrintDocument(printDocument);
			return printDocument;
		}

		public static PrintDocument GetPrintDocument(Control control)
		{
			Image image = Gdi.ControlToImage(control);
			// A control's image is always printed with fitToPage set to true.
			return GetPrintDocument(image, true);
		}

		public static PrintDocument GetPrintDocument(Image image, bool fitToPage)
		{
			ImagePrintDocument printDocument = new ImagePrintDocument(image);
			printDocument.FitToPage = fitToPage;
			InitializePrintDocument(printDocument);
			return printDocument;
		}
	}
}
