/*
 * Holds one workbook's worksheet names and named ranges. Both lists start empty, and the
 * properties return the lists themselves, so callers fill them in place.
 */
using System.Collections.Generic;

namespace Quest.Toad.ImportExport.Writers {
	//---------------------------------------------------------------------------
	internal class ExcelInfoNode {
		string workbook;
		List<string> worksheets;
		List<NamedRange> namedRanges;

		public ExcelInfoNode(string workbook) {
			this.workbook = workbook;
			worksheets = new List<string>();
			namedRanges = new List<NamedRange>();
		}

		public List<string> Worksheets {
			get { return worksheets; }
		}

		public List<NamedRange> NamedRanges {
			get { return namedRanges; }
		}
	}
}
