/*
 * Shows an import or export run's outcome as a document window, filled entirely by one results
 * control built from the status objects, XML template and summary text.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using Quest.Toad.Gui;
using Quest.Toad.Util;

namespace Quest.Toad.ImportExport
{
	/// <summary>A document showing the result of an import or export run.</summary>
	public class SummaryForm : DocumentForm
	{
		public SummaryForm(IEnumerable<StatusObject> objects, XmlDocument template, string summary)
		{
			Caption = Global.GetString(typeof(SummaryForm), "Import/Export Summary");
			FinishedControl results = new FinishedControl(objects, template, summary, false, false);
			// Docking to fill makes the results control resize with the window.
			results.Dock = DockStyle.Fill;
			Controls.Add(results);
		}
	}
}
