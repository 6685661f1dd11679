/*
 * Splits an Excel name's RefersTo formula into sheet, first column and first row, and treats names
 * as equal by Name alone. Parsing tries the full reference, then row-only, then column-only; the
 * subclass supplies patterns for quoted sheet names.
 */
using System.Text.RegularExpressions;

namespace Quest.Toad.ImportExport.Writers {
	//---------------------------------------------------------------------------
	internal class NamedRange {
		string worksheet;
		string column;
		string row;

		public NamedRange(string name, string formula) {
			Name = name;
			// With a null or empty formula nothing is parsed, and Worksheet, Column and Row stay
			// null rather than empty.
			if (!string.IsNullOrEmpty(formula)) {
				parseNamedRange(formula);
			}
			Formula = formula;
		}
		
		/// <summary>
		/// These patterns are read from the base constructor, where C# already calls the overrides,
		/// so an override must not rely on subclass fields.
		/// </summary>
		protected virtual string pattern {
			// "=Sheet1!$B$3:$D$9" gives Sheet1, B and 3; sheet names must be word characters, and
			// the text after the colon is not checked.
			get { return "^=(\\w+)\\!\\$([A-Z]+)\\$(\\d+)\\:(\\.*)"; }
		}
		protected virtual string patternOnlyColumn {
			get { return "^=(\\w+)\\!\\$([A-Z]+)\\:(\\.*)"; }
		}
		protected virtual string patternOnlyRow {
			get { return "^=(\\w+)\\!\\$(\\d+)\\:(\\.*)"; }
		}

		//---------------------------------------------------------------------------
		private bool parseNamedRangeOnlyColumn(string formula) {
			Regex regex = new Regex(patternOnlyColumn);
			Match parts = regex.Match(formula);
			bool textfound = parts.Success;
			if (textfound) {
				worksheet = parts.Groups[1].Value;
				column = parts.Groups[2].Value;
				// "=Sheet1!$B:$B" gives column B and row 1.
				row = "1";
			}
			return textfound;
		}

		//---------------------------------------------------------------------------
		private bool parseNamedRangeOnlyRow(string formula) {
			Regex regex = new Regex(patternOnlyRow);
			Match parts = regex.Match(formula);
			bool textfound = parts.Success;
			if (textfound) {
				worksheet = parts.Groups[1].Value;
				row = parts.Groups[2].Value;
				// "=Sheet1!$3:$9" gives row 3 and column A.
				column = "A";
			}
			return textfound;
		}

		//---------------------------------------------------------------------------
		private void parseNamedRange(string formula) {
			Regex regex = new Regex(pattern);
			Match parts = regex.Match(formula);
			// A single cell such as "=Sheet1!$A$1" has no colon, so it fails all three patterns
			// and all three fields become empty strings.
			if (parts.Success) {
				worksheet = parts.Groups[1].Value;
				column = parts.Groups[2].Value;
				row = parts.Groups[3].Value;
			} else if (parseNamedRangeOnlyRow(formula) || parseNamedRangeOnlyColumn(formula)) {
			} else {
				worksheet = string.Empty;
				column = string.Empty;
				row = string.Empty;
			}
		}

		public override bool Equals(object obj) {
			NamedRange nr = obj as NamedRange;
		    // Agrees with GetHashCode; two names with different formulas count as equal.
		    return nr != null && nr.Name.Equals(Name);
		}

		public override int GetHashCode() {
			return Name == null ? 0 : Name.GetHashCode();
		}

		public string Formula {
			get;
			private set;
		}

		public string Worksheet {
			get { return worksheet; }
		}
		
		public string Column {
			get { return column; }
		}

		public string Row {
			get { return row; }
		}

		public string Name {
			get;
			private set;
		}
	}

	//---------------------------------------------------------------------------
	internal class NamedRangeForFile : NamedRange {
		public NamedRangeForFile(string name, string formula): base(name, formula) {
		
		}

		protected override string pattern {
			// For example, "='Sheet1'!$A$1:$B$2" gives Sheet1, A and 1.
			get { return "^=\\'(\\w+)\\'\\!\\$([A-Z]+)\\$(\\d+)\\:(\\.*)"; }
		}

		protected override string patternOnlyColumn {
			get { return "^=\\'(\\w+)\\'\\!\\$([A-Z]+)\\:(\\.*)"; }
		}

		protected override string patternOnlyRow {
			get { return "^=\\'(\\w+)\\'\\!\\$(\\d+)\\:(\\.*)"; }
		}
	}
}
