/*
 * Static helpers for the explain-plan code: counting and trimming strings, checking XML and
 * reformatting it with indentation, reporting process bitness, and showing WinForms open and save
 * dialogs. The dialog helpers chain through overloads that fill in a default filter and title. The
 * three-argument version builds the dialog and returns the chosen path, or an empty string on
 * cancel. Each XML load sets XmlResolver to null, so parsing fetches no external resources.
 */
using System;
using System.Text;
using System.Xml;
using System.IO;
using System.Windows.Forms;

namespace Quest.Toad.ExplainPlan
{
	public class CommonExplainUtils
	{
		public const string C_Enter = "\r\n";
		public const string C_Filter_ALL_TXT_SQL_XML = "All Document (*.*)|*.*|TXT Document (*.txt)|*.txt|SQL Document (*.sql)|*.sql|XML Document (*.xml)|*.xml";
		public const string C_Filter_XML = "XML Document (*.xml)|*.xml";
		public const string C_Filter_ICON = "Icon (*.ico)|*.ico";

		public static string ApplicationPath
		{
			get
			{
				return AppDomain.CurrentDomain.SetupInformation.ApplicationBase;
			}
		}

		public static bool IsDebuging
		{
			get
			{
				bool inDebugMode = false;
				return inDebugMode;
			}
		}

		public static int MatchStringCount(string aSource, string aMatch)
		{
			// Splitting on the match yields one more piece than there are occurrences: "a,b,c"
			// split on "," gives 3 pieces, so the count is 2. Occurrences do not overlap, and a
			// null source throws.
			string[] ss = aSource.Split(new string[] { aMatch }, StringSplitOptions.None);
			int count = 0;
			count = ss.Length - 1;
			return count;
		}

		public static string TrimStringLength(string aText)
		{
			// A text over 1000 characters is cut to its first 1000 and gets "..." appended, so the
			// result is at most 1003 characters long. Null input throws.
			if (aText.Length > 1000)
			{
				return aText.Substring(0, 1000) + "...";
			}
			return aText;
		}

		public static bool IsValidXML(string aXML)
		{
			// This overload always shows a message box on invalid input.
			return IsValidXML(aXML, true);
		}

		public static bool IsValidXML(string aXML, bool aShowError)
		{
			bool isValid = false;
			// Null or empty input counts as invalid, and no message is shown.
			if (!String.IsNullOrEmpty(aXML))
			{
				try
				{
					XmlDocument doc = new XmlDocument();
					doc.XmlResolver = null;
					doc.LoadXml(aXML);
					isValid = true;
				}
				catch (Exception ex)
				{
					// Any parse exception is swallowed. When aShowError is true, the user sees its
					// message in a warning box.
					if (aShowError)
					{
						MessageBox.Show("Not a valid xml. Error Message: " + ex.Message, "XML Warning");
					}
				}
			}
			return isValid;
		}

		public static string FormatXML(string aSourceXML)
		{
			string formatXML = aSourceXML;
			// Null or empty input is returned unchanged.
			if (!String.IsNullOrEmpty(aSourceXML))
			{
				try
				{
					XmlDocument doc = new XmlDocument();
					doc.XmlResolver = null;
					doc.LoadXml(aSourceXML);
					StringBuilder newXMLBuilder = new StringBuilder();
					XmlWriterSettings setting = new XmlWriterSettings();
					// The output is indented four spaces per nesting level and collected in the
					// StringBuilder.
					setting.Indent = true;
					setting.IndentChars = "    ";
					using (var builder = new BaseExplainPlanConverter.StringWriterWithEncoding(newXMLBuilder, Encoding.UTF32))
					{
						using (var writer = XmlWriter.Create(builder, setting))
						{
							doc.WriteContentTo(writer);
							writer.Close();
						}
						builder.Close();
					}
					// This is read only after both writers are closed, so all their buffered
					// output is already in the builder.
					formatXML = newXMLBuilder.ToString();
				}
				catch (Exception ex)
				{
					// Any parse or write failure is rethrown wrapped, with the original kept as
					// the inner exception.
					throw new QExplainWrappingException(ex.Message, ex);
				}
			}
			return formatXML;
		}

		public static string Platform
		{
			get
			{
				// Pointer size gives the process bitness: 8 bytes means "x64" and 4 bytes means
				// "x86".
				if (IntPtr.Size == 8)
				{
					return "x64";
				}
				else if (IntPtr.Size == 4)
				{
					return "x86";
				}
				else
				{
					return "unknown";
				}

			}
		}

		public static string ShowOpenFileDialog(string aFilePath)
		{
			string filter = C_Filter_ALL_TXT_SQL_XML;
			return ShowOpenFileDialog(aFilePath, filter);
		}

		public static string ShowOpenFileDialog(string aFilePath, string aFilter)
		{
			string title = "Open";
			return ShowOpenFileDialog(title, aFilePath, aFilter);
		}

		public static string ShowOpenFileDialog(string aTitle, string aFilePath, string aFilter)
		{
			string filePath = "";
			using (OpenFileDialog dialog = new OpenFileDialog())
			{
				dialog.Title = aTitle;
				dialog.Filter = aFilter;
				// A non-empty path becomes the initial directory, and its file-name part is
				// preselected: for "C:\dir\plan.xml" the name is "plan.xml".
				if (!String.IsNullOrEmpty(aFilePath))
				{
					dialog.InitialDirectory = aFilePath;
					dialog.FileName = Path.GetFileName(aFilePath);
				}
				// The result stays an empty string unless the user confirms with OK.
				if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
				{
					filePath = dialog.FileName;
				}
			}
			return filePath;
		}

		public static string ShowSaveFileDialog(string aFilePath)
		{
			string filter = C_Filter_ALL_TXT_SQL_XML;
			return ShowSaveFileDialog(aFilePath, filter);
		}

		public static string ShowSaveFileDialog(string aFilePath, string aFilter)
		{
			string title = "Save";
			return ShowSaveFileDialog(title, aFilePath, aFilter);
		}

		public static string ShowSaveFileDialog(string aTitle, string aFilePath, string aFilter)
		{
			string filePath = "";
			using (SaveFileDialog dialog = new SaveFileDialog())
			{
				dialog.Title = aTitle;
				dialog.Filter = aFilter;
				if (!String.IsNullOrEmpty(aFilePath))
				{
					dialog.InitialDirectory = aFilePath;
					dialog.FileName = Path.GetFileName(aFilePath);
				}
				// FilterIndex counts from one, so 2 picks the second filter pair; with the default
				// filter that is TXT.
				dialog.FilterIndex = 2;
				if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
				{
					filePath = dialog.FileName;
				}
			}
			return filePath;
		}
	}
}
