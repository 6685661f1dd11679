using ActiproSoftware.SyntaxEditor;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using DevExpress.XtraPrinting;

namespace Quest.Toad.Printing
{
	/// <summary>
	/// Printing of the core's grids, trees and editors with the application's shared page and
	/// printer settings (those of Plugin.PrintServices).
	/// </summary>
	public static class PrintServices
	{
		/// <summary>
		/// Shows the print preview of a grid (its rows) or of another control (its picture).
		/// </summary>
		public static void PrintDevExPrintable(Control control)
		{
			IPrintable printable = control as IPrintable;
			if (printable == null)
			{
				Plugin.PrintServices.InvokePrintPreviewDialog(Plugin.PrintServices.GetPrintDocument(control));
				return;
			}
			PrintableComponentLink link = new PrintableComponentLink(new PrintingSystem());
			link.Component = printable;
			link.Landscape = Plugin.PrintServices.PageSettings.Landscape;
			link.CreateDocument();
			link.ShowPreviewDialog();
		}

		/// <summary>A document that prints the text, line by line, with the shared settings.</summary>
		public static PrintDocument GetPrintDocument(string text)
		{
			PrintDocument document = Plugin.PrintServices.GetPrintDocument();
			string[] lines = (text ?? string.Empty).Replace("\r\n", "\n").Split('\n');
			int line = 0;
			document.BeginPrint += delegate { line = 0; };
			document.PrintPage += delegate(object sender, PrintPageEventArgs e)
			{
				using (Font font = new Font(FontFamily.GenericMonospace, 9))
				{
					float y = e.MarginBounds.Top;
					float height = font.GetHeight(e.Graphics);
					for (; line < lines.Length && y + height <= e.MarginBounds.Bottom; line++, y += height)
					{
						e.Graphics.DrawString(lines[line], font, Brushes.Black, e.MarginBounds.Left, y);
					}
				}
				e.HasMorePages = line < lines.Length;
			};
			return document;
		}

		/// <summary>Gives the editor's printouts the shared page and printer settings.</summary>
		public static void InitializePrintSettings(SyntaxEditor editor)
		{
			editor.PrintSettings.PageSettings = Plugin.PrintServices.PageSettings;
			editor.PrintSettings.PrinterSettings = Plugin.PrintServices.PrinterSettings;
		}
	}
}
