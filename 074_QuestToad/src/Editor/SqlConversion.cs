/*
 * Converts SQL text to and from a string-literal form described by named templates, and loads and
 * saves those templates as XML. SqlToEmbeddedSql expands a template row by row. The first SQL line
 * goes into the %SqlText% row, and the %SqlTextNext% row repeats once for each later line.
 * ProcessSqlEndLines picks the line or statement terminator for each row. EmbeddedSqlToSql
 * reverses this line by line: it strips terminators and pulls out the delimited text. Both
 * directions find their template through GetTemplate, which reads the static list that
 * GetTemplates fills once from disk and SaveTemplates replaces.
 */
using System;
using Microsoft.Win32;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using Quest.Toad.Exceptions;
using Quest.Toad.Gui.Confirmations;
using Quest.Toad.Notification;
using Quest.Toad.Settings;
using Quest.Toad.Util;

namespace Quest.Toad.Editor {
    public static class SqlConversion {
        /// <summary>
        /// Placeholder tokens matched case-insensitively in template text. %SqlVar% and %SqlLength%
        /// are substituted on every row, while the other tokens mark where SQL lines and
        /// terminators go.
        /// </summary>
        private const string sqlVar = "%SqlVar%";
        private const string sqlLength = "%SqlLength%";
        private const string sqlText = "%SqlText%";
        private const string sqlTextNext = "%SqlTextNext%";
        private const string endLine = "%EndLine%";
        private const string endStmt = "%EndStmt%";

        /// <summary>
        /// Lazily filled template cache. It is null until the first GetTemplates call, then reused
        /// until SaveTemplates assigns a new list.
        /// </summary>
        private static List<SqlConversionTemplate> templates;

        /// <summary>
        /// This method converts SQL to a language that has an embeddable version such as PL/SQL
        /// </summary>
        public static string SqlToEmbeddedSql(string value) {
            // When no default is configured, DefaultTemplate prompts the user and yields null, and
            // the overload below then returns null without converting.
            return SqlToEmbeddedSql(value, DefaultTemplate);
        }

        /// <summary>
        /// Returns null for empty SQL or an empty template name, and an unknown name throws from
        /// GetTemplate. Otherwise it emits one output line per template row, except the
        /// %SqlTextNext% row, which yields one line per SQL line after the first.
        /// </summary>
        public static string SqlToEmbeddedSql(string value, string templateName) {
            if (value == null || value.Length == 0 || templateName == null || templateName.Length == 0)
                return null;

            // varLine/varChar hold the row and column of the %SqlText% token, and
            // textLine/textChar those of %SqlTextNext%; -1 means not found.
            int varLine = -1, varChar = -1, textLine = -1, textChar = -1;
            int sqlType;
            SqlConversionTemplate template = GetTemplate(templateName);
            string[] tempStrAry = GetTemplateRows(template.Template);

            #region Validate the template
            for (int i = 0; i < tempStrAry.Length; i++) {
                // Each while loop re-searches the row from the start after every replacement, so
                // every occurrence of the token on that row is substituted.
                sqlType = tempStrAry[i].IndexOf(sqlVar, StringComparison.OrdinalIgnoreCase);
                while (sqlType > -1) {
                    tempStrAry[i] = tempStrAry[i].Substring(0, sqlType) + template.SqlVar + tempStrAry[i].Substring(sqlType + sqlVar.Length);
                    sqlType = tempStrAry[i].IndexOf(sqlVar, StringComparison.OrdinalIgnoreCase);
                }

                sqlType = tempStrAry[i].IndexOf(sqlLength, StringComparison.OrdinalIgnoreCase);
                while (sqlType > -1) {
                    // %SqlLength% becomes the character count of the SQL exactly as passed in,
                    // before line endings are normalised below, so "ab\r\ncd" counts as 6.
                    tempStrAry[i] = tempStrAry[i].Substring(0, sqlType) + value.Length.ToString() + tempStrAry[i].Substring(sqlType + sqlLength.Length);
                    sqlType = tempStrAry[i].IndexOf(sqlLength, StringComparison.OrdinalIgnoreCase);
                }

                // Only the first %SqlText% on a row is recorded; finding it on a second row is
                // reported through NotificationManager.
                sqlType = tempStrAry[i].IndexOf(sqlText, StringComparison.OrdinalIgnoreCase);
                if (sqlType > -1) {
                    if (varLine > -1) {
                        NotificationManager.Exception(null, new InformationException(
                            Global.GetString(typeof (SqlConversion), "SQL Conversion template \"{0}\" is invalid:\nOnly one {1} variable is allowed", template.Name, sqlText)));
                    }

                    varLine = i;
                    varChar = sqlType;
                }

                sqlType = tempStrAry[i].IndexOf(sqlTextNext, StringComparison.OrdinalIgnoreCase);
                if (sqlType > -1) {
                    if (textLine > -1) {
                        NotificationManager.Exception(null, new InformationException(Global.GetString(
                            typeof (SqlConversion), "SQL Conversion template \"{0}\" is invalid:\nOnly one {1} variable is allowed", template.Name, sqlTextNext)));
                    }

                    textLine = i;
                    textChar = sqlType;
                }

            }

            // The template must contain %SqlText%, and a %SqlTextNext% row, if present, must come
            // after it; a breach of either rule is reported through NotificationManager.
            if (varLine == -1)
                NotificationManager.Exception(null, new InformationException(
                    Global.GetString(typeof (SqlConversion), "SQL Conversion template \"{0}\" is invalid:\n{1} variable not found", template.Name, sqlText)));
            if (textLine > -1 && textLine <= varLine)
                NotificationManager.Exception(null, new InformationException(Global.GetString(
                    typeof (SqlConversion), "SQL Conversion template \"{0}\" is invalid:\n{1} variable must be on a line following {2}", template.Name, sqlTextNext, sqlText)));

            #endregion

            // Normalising CRLF to LF first means splitting on '\n' leaves no stray '\r' in the
            // lines; a lone '\r' is not treated as a line break.
            value = value.Replace("\r\n", "\n");
            string[] sqlLines = value.Split("\n".ToCharArray());

            for (int i = 0; i < sqlLines.Length; i++) {
                // Each SQL line is escaped separately, so a delimiter inside the SQL cannot end
                // the literal early.
                sqlLines[i] = EscapeStringDelimiters(sqlLines[i], template);
            }

            StringBuilder results = new StringBuilder();
            string line;
            for (int i = 0; i < tempStrAry.Length; i++) {
                // The %SqlText% row takes the first SQL line. That line counts as the last one
                // only when the SQL has a single line, which decides whether it gets EndLine or
                // EndStmt.
                if (i == varLine) {
                    line = tempStrAry[i].Substring(0, varChar) + sqlLines[0] + tempStrAry[i].Substring(varChar + sqlText.Length);
                    line = ProcessSqlEndLines(line, template, sqlLines.Length == 1);
                    results.AppendLine(line);
                    continue;
                }
                else if (i == textLine) {
                    for (int sqlLineIndex = 1; sqlLineIndex < sqlLines.Length; sqlLineIndex++) {
                        line = tempStrAry[i].Substring(0, textChar) + sqlLines[sqlLineIndex] + tempStrAry[i].Substring(textChar + sqlTextNext.Length);
                        line = ProcessSqlEndLines(line, template, sqlLines.Length == sqlLineIndex + 1);
                        results.AppendLine(line);
                    }
                    continue;
                }

                results.AppendLine(tempStrAry[i]);
            }

            return results.ToString();
        }

        /// <summary>
        /// Resolves the first %EndLine% and %EndStmt% on an emitted row. On a row that is not last,
        /// %EndLine% becomes the template's EndLine and %EndStmt% is removed. On the last row,
        /// %EndLine% is removed and %EndStmt% becomes EndStmt.
        /// </summary>
        private static string ProcessSqlEndLines(string value, SqlConversionTemplate template, bool last) {
            int sqlType = value.IndexOf(endLine, StringComparison.OrdinalIgnoreCase);
            if (sqlType > -1)
                if (last)
                    value = value.Substring(0, sqlType) + value.Substring(sqlType + endLine.Length);
                else
                    value = value.Substring(0, sqlType) + template.EndLine + value.Substring(sqlType + endLine.Length);

            sqlType = value.IndexOf(endStmt, StringComparison.OrdinalIgnoreCase);
            if (sqlType > -1)
                if (last)
                    value = value.Substring(0, sqlType) + template.EndStmt + value.Substring(sqlType + endStmt.Length);
                else
                    value = value.Substring(0, sqlType) + value.Substring(sqlType + endStmt.Length);

            return value;
        }

        /// <summary>
        /// Puts the escape character before each delimiter occurrence, continuing the scan after
        /// every match. Example with both set to "'": "it's" finds the delimiter at 2 and appends
        /// "it" + "''", moves startOffset to 3, then appends "s", giving "it''s".
        /// </summary>
        private static string EscapeStringDelimiters(string value, SqlConversionTemplate template) {
            string delim = template.StringDelimiter;
            string send = "";
            int startOffset = 0;

            int delimLocation = value.IndexOf(delim);
            while (delimLocation > -1) {
                send = send + value.Substring(startOffset, delimLocation) + template.EscapeCharacter + template.StringDelimiter;

                startOffset = startOffset + delimLocation + delim.Length;
                // delimLocation is measured from startOffset, which is why the Substring above
                // uses it as a length counted from startOffset.
                delimLocation = value.Substring(startOffset).IndexOf(delim);
            }

            if (startOffset < value.Length) {
                send += value.Substring(startOffset);
            }
            return send;
        }

        /// <summary>
        /// Splits template text the same way the SQL is split, so row indices match between the
        /// validation loop and the output loop.
        /// </summary>
        private static string[] GetTemplateRows(string template) {
            template = template.Replace("\r\n", "\n");
            return template.Split("\n".ToCharArray());
        }

        /// <summary>
        /// This method converts SQL to a language that has an embeddable version such as PL/SQL
        /// </summary>
        public static string EmbeddedSqlToSql(string value) {
            return EmbeddedSqlToSql(value, DefaultTemplate);
        }

        /// <summary>
        /// Returns null for empty input or an empty name. For each line it strips terminators, then
        /// unescapes the text between the first and last string delimiter and appends it as one SQL
        /// line. Lines without such a pair, or with nothing between the delimiters, are dropped, so
        /// template rows holding no literal vanish.
        /// </summary>
        public static string EmbeddedSqlToSql(string value, string templateName) {
            if (value == null || value.Length == 0 || templateName == null || templateName.Length == 0)
                return null;

            int sIndex = -1, eIndex = -1;
            string tempStr;
            SqlConversionTemplate template = GetTemplate(templateName);

            StringBuilder results = new StringBuilder();

            value = value.Replace("\r\n", "\n");
            string[] embSqlLines = value.Split("\n".ToCharArray());
            foreach (string strAry in embSqlLines) {

                tempStr = RemoveSqlEndLines(strAry, template);

                // Example with delimiter "'": for "'select 1'", sIndex is 0 and eIndex is 9, so
                // Substring(1, 8) yields "select 1".
                sIndex = tempStr.IndexOf(template.StringDelimiter);
                eIndex = tempStr.LastIndexOf(template.StringDelimiter);

                if (sIndex > -1 && eIndex > sIndex + 1) {
                    tempStr = tempStr.Substring(sIndex + 1, eIndex - sIndex - 1);
                    tempStr = UnescapeStringDelimiters(tempStr, template);
                    results.AppendLine(tempStr);
                }
            }
            return results.ToString();
        }

        /// <summary>
        /// Removes only the last occurrence of EndStmt, then the last occurrence of EndLine, both
        /// matched case-insensitively. This undoes what ProcessSqlEndLines appended at the end of a
        /// row.
        /// </summary>
        private static string RemoveSqlEndLines(string value, SqlConversionTemplate template) {
            int sqlType = value.LastIndexOf(template.EndStmt, StringComparison.OrdinalIgnoreCase);
            if (sqlType > -1)
                value = value.Substring(0, sqlType) + value.Substring(sqlType + template.EndStmt.Length);

            sqlType = value.LastIndexOf(template.EndLine, StringComparison.OrdinalIgnoreCase);
            if (sqlType > -1)
                value = value.Substring(0, sqlType) + value.Substring(sqlType + template.EndLine.Length);

            return value;
        }

        /// <summary>
        /// Reverses EscapeStringDelimiters by turning each escape-plus-delimiter pair back into the
        /// bare delimiter; with both set to "'", "it''s" becomes "it's".
        /// </summary>
        private static string UnescapeStringDelimiters(string value, SqlConversionTemplate template) {
            string delim = template.EscapeCharacter + template.StringDelimiter;
            string send = "";
            int startOffset = 0;

            int delimLocation = value.IndexOf(delim);
            while (delimLocation > -1) {
                send = send + value.Substring(startOffset, delimLocation) + template.StringDelimiter;

                startOffset = startOffset + delimLocation + delim.Length;
                delimLocation = value.Substring(startOffset).IndexOf(delim);
            }

            if (startOffset < value.Length) {
                send += value.Substring(startOffset);
            }
            return send;
        }

        /// <summary>
        /// Returns the configured default template name. When none is set it asks whether to open
        /// the settings and returns null whatever the answer, so the pending conversion does
        /// nothing.
        /// </summary>
        private static string DefaultTemplate {
            get {
                if (EditorSettings.Instance.DefaultEmbeddedSqlTemplate == null) {
                    if (ConfirmationForm.Show(Confirmations.Generic, ConfirmationButtons.YesNo, SystemIcons.Question, Global.ApplicationTitle,
                        Global.GetString(typeof(SqlConversion), "The language has not been set for converting SQL.  Do you want to set the language template?")) == DialogResult.Yes) {
                        ActionApplicationCodeItem.ShowSettingsInternal();
                    }
                    return null;
                }
                return EditorSettings.Instance.DefaultEmbeddedSqlTemplate;
            }
        }

        /// <summary>
        /// Names are compared ignoring case; a name not in the loaded list throws
        /// InformationException rather than returning null.
        /// </summary>
        private static SqlConversionTemplate GetTemplate(string name) {
            foreach (SqlConversionTemplate template in GetTemplates()) {
                if (string.Compare(template.Name, name, true) == 0)
                    return template;
            }

            throw new InformationException(
                Global.GetString(typeof(SqlConversion), "Unable to locate template \"{0}\"", name));
        }

        public static List<SqlConversionTemplate> GetTemplates() {
            if (templates == null) {
                templates = new List<SqlConversionTemplate>();

                // The per-user file under ApplicationDataDirectory is what gets read and saved. If
                // it is missing it is seeded from the copy under ApplicationDirectory, and if
                // neither exists the list stays empty.
                string file = Path.Combine(Global.ApplicationDataDirectory, "Templates\\SqlCodeConversion.xml");
                if (!File.Exists(file)) {
                    string commonFile = Path.Combine(Global.ApplicationDirectory, "Templates\\SqlCodeConversion.xml");
                    if (File.Exists(commonFile))
                        File.Copy(commonFile, file);
                }

                if (File.Exists(file)) {
                    XmlDocument doc = new XmlDocument();
                    // A null XmlResolver stops XmlDocument from fetching external resources such
                    // as DTDs during Load.
                    doc.XmlResolver = null;
                    doc.Load(file);

                    // Each element child of the root is one template. Its element name, decoded
                    // with XmlConvert, is the template name, its attributes hold the substitution
                    // strings, and its inner text is the template body.
                    foreach (XmlNode node in doc.DocumentElement.ChildNodes) {
                        if (node is XmlElement) {
                            XmlElement element = (XmlElement)node;
                            SqlConversionTemplate template = new SqlConversionTemplate();
                            template.Name = XmlConvert.DecodeName(element.Name);
                            template.SqlVar = element.GetAttribute("sqlvar");
                            template.StringDelimiter = element.GetAttribute("stringdelimiter");
                            template.EscapeCharacter = element.GetAttribute("escapecharacter");
                            template.EndLine = element.GetAttribute("endline");
                            template.EndStmt = element.GetAttribute("endstmt");
                            template.Template = element.InnerText;

                            templates.Add(template);
                        }
                    }
                }
            }
            return templates;
        }

        /// <summary>
        /// Rewrites the whole per-user file from the given list. Names are encoded with
        /// XmlConvert.EncodeName, so names that are not valid element names round-trip through
        /// DecodeName in GetTemplates.
        /// </summary>
        public static void SaveTemplates(List<SqlConversionTemplate> templates) {
            XmlDocument doc = new XmlDocument();
            string file = Path.Combine(Global.ApplicationDataDirectory, "Templates\\SqlCodeConversion.xml");

            doc.AppendChild(doc.CreateProcessingInstruction("xml", "version=\"1.0\" encoding=\"utf-8\""));
            doc.AppendChild(doc.CreateElement("TEMPLATES"));

            foreach (SqlConversionTemplate t in templates) {
                XmlElement element = doc.CreateElement(XmlConvert.EncodeName(t.Name));
                element.SetAttribute("sqlvar", t.SqlVar);
                element.SetAttribute("stringdelimiter", t.StringDelimiter);
                element.SetAttribute("escapecharacter", t.EscapeCharacter);
                element.SetAttribute("endline", t.EndLine);
                element.SetAttribute("endstmt", t.EndStmt);
                element.InnerText = t.Template;

                doc.DocumentElement.AppendChild(element);
            }

            doc.Save(file);

            // The cache now holds the caller's list itself, so later changes to that list show up
            // in GetTemplates without another save.
            SqlConversion.templates = templates;
        }
    }
}
