/*
 * Defines a workflow activity that reads one or more text files, replaces a search string in their
 * content, and writes each result to a destination folder, optionally deleting the source
 * afterwards. The replacement can be literal text, the text of another file, or a variable's
 * value. The operations are kept in a list of description objects, and Execute walks that list in
 * order, expanding wildcard source names into the matching files. The flat properties such as
 * Find, Replace and DestinationFolder each read and write only the first operation, while
 * SetDescriptions serializes the whole list. The Items list of output files is reconciled against
 * the operations' destination names each time it is read, and Execute stores the written path in
 * the matching entry.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Design;
using System.IO;
using System.Text;
using System.Workflow.ComponentModel;
using System.Workflow.ComponentModel.Compiler;
using System.Workflow.Activities;
using System.Workflow.Runtime;
using System.Windows.Forms.Design;
using Quest.FastData;
using Quest.Toad;
using Quest.Toad.Automation;
using Quest.Toad.ActionManagement;
using Quest.Toad.Notification;
using Quest.Toad.Util;
using Quest.Toad.Workflow.UI;

namespace Quest.Toad.Workflow.Activities
{
    /// <summary>
    /// Find and replace strings in a file or files
    /// </summary>
    [ToolboxBitmap(typeof(FindAndReplaceFileActivity), "FindAndReplaceFile.FindAndReplaceFileActivityImage.png")]
    [ToolBoxOrder(5)]
    [ToolboxCaption(typeof(FindAndReplaceFileActivity), "Find and Replace")]
    [InstanceNameBase("Find_Replace_")]
    [Description("Find and replace text in a file or files")]
    [ActivityValidator(typeof(FindAndReplaceFileActivityValidator))]
    [Designer(typeof(FindAndReplaceFileActivityDesigner))]
    [Snippet(typeof(FindAndReplaceFileActivitySnippet))]
    [ToolboxItem(typeof(FileToolBoxItem))]
    public sealed class FindAndReplaceFileActivity : BaseActivity, IAttachment
    {
        /// <summary>
        /// Execute runs the operations in list order. The constructor makes sure the list holds at
        /// least one entry and points back to this activity.
        /// </summary>
        private FindAndReplaceDescriptionList descriptions = new FindAndReplaceDescriptionList();
        /// <summary>
        /// Backing store for Items. Reading Items reconciles it against the operations' destination
        /// file names, so entries are added and removed there.
        /// </summary>
        private List<FileDescription> items = new List<FileDescription>();

        /// <summary>
        /// Sets the first operation.
        /// </summary>
        public FindAndReplaceFileActivity()
        {
            // The field initializer has just created the list, so its owner is set here. Both list
            // setters repeat this check because they replace or refill the list.
            if (descriptions.OwningActivity == null)
            {
                descriptions.OwningActivity = this;
            }
            // A new activity always starts with one operation. With the list still empty,
            // GetUniqueDescription names it "Find/Replace - 1".
            if (descriptions.Count == 0)
            {
                descriptions.Add(new FindAndReplaceDescription(GetUniqueDescription(descriptions)));
            }
        }

        /// <summary>
        /// Returns a unique description
        /// </summary>
        /// <param name="descriptions">the collection of operations</param>
        /// <returns>the unique description</returns>
        public static string GetUniqueDescription(FindAndReplaceDescriptionList descriptions)
        {
            // Candidate names are this template with a one-based index. The method returns the
            // first candidate that no existing operation uses, compared case-insensitively.
            string baseDescription = "Find/Replace - {0}";
            int descriptionIndex = 1;
            bool found = false;

            // With no operations the search is skipped and descriptionIndex stays 1.
            if (descriptions.Count > 0)
            {
                // Example: with existing names "Find/Replace - 1" and "find/replace - 3", i=1
                // matches and i=2 does not, so the result is "Find/Replace - 2". Gaps are filled
                // before higher numbers are used.
                for (int i = 1; i < int.MaxValue; i++)
                {
                    foreach (FindAndReplaceDescription desc in descriptions)
                    {
                        // Both sides are lower-cased, so a name that differs only in case counts
                        // as taken.
                        if (desc.Description.ToLower().Equals(string.Format(baseDescription, i).ToLower()))
                        {
                            found = true;
                            break;
                        }
                    }

                    if(!found)
                    {
                        descriptionIndex = i;
                        break;
                    }
                    // Reset so that the next index is judged only on its own matches.
                    found = false;
                }
            }

            return string.Format(baseDescription, descriptionIndex);
        }

        /// <summary>
        /// The execute operation.  This performs the find and replace operations.
        /// </summary>
        /// <param name="executionContext">the activity context</param>
        /// <returns>the activity state</returns>
        protected override ActivityExecutionStatus Execute(ActivityExecutionContext executionContext)
        {
            // In batch mode each run of this activity is logged under its type name before any
            // work starts.
            if (Global.BatchMode)
            {
                ActionInvoker.AppendLogEntry("Automation." + executionContext.Activity.GetType().Name, null);
            }

            // The workflow service is used only for log messages and for the link that opens the
            // written file.
            ToadWorkflowService toad = executionContext.GetService<ToadWorkflowService>() as ToadWorkflowService;
            try
            {
                // Relative paths below resolve against the process's current directory. That
                // directory is moved to the script's folder first when one is known, which affects
                // the whole process.
                if (!string.IsNullOrEmpty(ToadFile.CurrentScriptPath))
                {
                    Directory.SetCurrentDirectory(ToadFile.CurrentScriptPath);
                }

                int descriptionCount = 0;

                foreach (FindAndReplaceDescription desc in Descriptions)
                {
                    // Variables in the source path are substituted before the wildcard test, so a
                    // variable may itself supply a pattern.
                    string sourceFileName = BindVariableCheck.SubstituteVarsAndCheck(this, desc.SourceFileName);
                    // A '?' or '*' anywhere in the substituted name turns on wildcard mode. In
                    // that mode each matched file keeps its own name at the destination and
                    // DestinationFileName is ignored.
                    bool wildCard = sourceFileName.Contains("?") || sourceFileName.Contains("*");

                    // An empty destination folder means the current directory, which is the script
                    // folder when one was set above.
                    string destFolder = !string.IsNullOrEmpty(desc.DestinationFolder) ? desc.DestinationFolder : Directory.GetCurrentDirectory();
                    string destFileName = string.Empty;
                    if (!wildCard)
                    {
                        // For a single file, an empty destination name falls back to the source's
                        // file name, e.g. "in\a.txt" gives "a.txt".
                        destFileName = !string.IsNullOrEmpty(desc.DestinationFileName) ? desc.DestinationFileName : Path.GetFileName(sourceFileName);
                    }

                    string sourceDir = Path.GetDirectoryName(sourceFileName);
                    // The directory part of the source path, or the current directory when there
                    // is none, is searched using the file-name part as the pattern. A plain name
                    // matches at most one file, and a name that matches nothing in an existing
                    // directory produces no output for this operation.
                    foreach (string inputFile in Directory.GetFiles(string.IsNullOrEmpty(sourceDir) ? Directory.GetCurrentDirectory() : sourceDir, Path.GetFileName(sourceFileName)))
                    {
                        if (wildCard)
                        {
                            // In wildcard mode the output takes each input's own file name,
                            // overwriting the value from the previous match.
                            destFileName = Path.GetFileName(inputFile);
                        }

                        StringBuilder fileContent = new StringBuilder();
                        string value = string.Empty;

                        // The file is first read with StreamReader's default encoding detection so
                        // its text can be tested for the automation-script markers.
                        using (StreamReader reader = new StreamReader(inputFile))
                        {
                            value = reader.ReadToEnd();
                        }

                        // Ordinary text keeps what was just read. Content that starts with an XML
                        // declaration and contains the script root element is read again as
                        // UTF-16, and the same test decides later whether the output is written as
                        // UTF-16.
                        if (!value.StartsWith("<?xml version=") || !value.Contains("<ToadAutomationScript"))
                        {
                            fileContent.Append(value);
                        }
                        else
                        {
                            using (StreamReader reader = new StreamReader(inputFile, Encoding.Unicode))
                            {
                                fileContent.Append(reader.ReadToEnd());
                            }
                        }

                        // The find string also gets variable substitution. When it is empty, none
                        // of the three replacement modes runs, but the file is still copied or
                        // moved below.
                        string find = BindVariableCheck.SubstituteVarsAndCheck(this, desc.Find);
                        // Literal replacement applies only when neither a replacement file nor a
                        // variable is named.
                        if (!string.IsNullOrEmpty(find) && string.IsNullOrEmpty(desc.ReplaceFile) && string.IsNullOrEmpty(desc.ReplaceVar))
                        {
                            string repl = BindVariableCheck.SubstituteVarsAndCheck(this, desc.Replace);
                            // StringBuilder.Replace is ordinal and case-sensitive, and it replaces
                            // every occurrence, e.g. find "a" and replace "b" turn "aXa" into
                            // "bXb".
                            fileContent.Replace(find, repl);

                            // In literal mode only, the whole content after replacement goes
                            // through the same substitution used for the paths and the find
                            // string. This covers text that was already in the file as well as the
                            // inserted replacement.
                            String fileReplaced = BindVariableCheck.SubstituteVarsAndCheck(this, fileContent.ToString());
                            fileContent = new StringBuilder(fileReplaced);

                            toad.LogMessage(LoggingLevel.Info, Global.GetString(GetType(), "Found all occurences of \"{0}\" and replaced with \"{1}\"", find, repl));
                        }

                        // File mode runs only if the replacement file exists. Its path is used
                        // without substitution and resolves against the current directory. If the
                        // file is missing, this step is skipped without a log message.
                        if (!string.IsNullOrEmpty(find) && !string.IsNullOrEmpty(desc.ReplaceFile) && File.Exists(desc.ReplaceFile))
                        {
                            StringBuilder insert = new StringBuilder();
                            using (StreamReader reader = new StreamReader(desc.ReplaceFile))
                            {
                                insert.Append(reader.ReadToEnd());
                            }

                            // The inserted text is the replacement file's entire content, read
                            // with default encoding detection.
                            fileContent.Replace(find, insert.ToString());
                            toad.LogMessage(LoggingLevel.Info, Global.GetString(GetType(), "Found all occurences of \"{0}\" and replaced with \"{1}\" content", find, desc.ReplaceFile));
                        }

                        // Variable mode runs whenever ReplaceVar is set, regardless of
                        // ReplaceFile. If both are set and the file exists, the file's text is
                        // inserted first, so the variable step then replaces only occurrences of
                        // the find string that the inserted text brought in.
                        if (!string.IsNullOrEmpty(find) && !string.IsNullOrEmpty(desc.ReplaceVar))
                        {
                            VariableDescription variable = BindVariableCheck.FindVariable(this, desc.ReplaceVar);
                            // A variable holding a table is inserted as its CSV text. A SQL
                            // variable without a table only logs a message. Any other variable's
                            // value is cast to string.
                            FastTable dataTable = variable.Variable_ObjectValue as FastTable;

                            if (dataTable != null)
                            {
                                fileContent.Replace(find, dataTable.ToCsv());
                            }
                            else if (variable.Variable_Type == VarType.Sql)
                            {
                                toad.LogMessage(LoggingLevel.Info, Global.GetString(GetType(), "No result set to replace"));
                            }
                            else
                            {
                                // A null value removes every occurrence, because
                                // StringBuilder.Replace treats a null replacement as empty. A
                                // non-string value makes the cast throw, which ends the whole run
                                // through the catch below.
                                fileContent.Replace(find, (string)variable.Variable_ObjectValue);
                            }
                            toad.LogMessage(LoggingLevel.Info, Global.GetString(GetType(), "Found all occurences of \"{0}\" and replaced with \"{1}\" value", find, desc.ReplaceVar));
                        }

                        // destFolder cannot be empty here because of the current-directory
                        // fallback above.
                        if (!string.IsNullOrEmpty(sourceFileName) && !string.IsNullOrEmpty(destFolder))
                        {
                            toad.LogVerboseMessage(LoggingLevel.Info, Global.GetString(GetType(), "Destination file name: {0}", destFileName));

                            // The combined destination path goes through variable substitution, so
                            // both the folder and the name may contain variable references.
                            string destFile = BindVariableCheck.SubstituteVarsAndCheck(this, Path.Combine(destFolder, destFileName));

                            // The path is then adjusted by the operation's suffix setting, and the
                            // overwrite and existence checks below use this adjusted path.
                            destFile = BindVariableCheck.GenerateSuffixBasedFileName(this, destFile, desc.Suffix);
                            toad.LogVerboseMessage(LoggingLevel.Info, Global.GetString(GetType(), "Destination folder name: {0}", destFolder));

                            // With Overwrite set, the target is deleted first; File.Delete does
                            // nothing if the file is absent. Otherwise an existing target throws,
                            // and the catch below stops processing the remaining files and
                            // operations.
                            if (desc.Overwrite)
                            {
                                File.Delete(destFile);
                                toad.LogVerboseMessage(LoggingLevel.Info, Global.GetString(GetType(), "File deleted: {0}", destFile));
                            }
                            else if (File.Exists(destFile))
                            {
                                throw new ApplicationException(Global.GetString(GetType(), "File {0} exists.", destFile));
                            }

                            if (desc.Move)
                            {
                                toad.LogVerboseMessage(LoggingLevel.Info, Global.GetString(GetType(), "File will be moved"));
                                // In move mode the source is deleted after the result is written.
                            }
                            else
                            {
                                toad.LogVerboseMessage(LoggingLevel.Info, Global.GetString(GetType(), "File will be copied and not moved"));
                            }

                            // The encoding test is repeated on the replaced content. An edit that
                            // removes the XML header or the script element therefore changes how
                            // the file is written.
                            value = fileContent.ToString();
                            //set the target file type
                            if (!value.StartsWith("<?xml version=") || !value.Contains("<ToadAutomationScript"))
                            {
                                // File.WriteAllText without an encoding writes UTF-8 without a
                                // byte order mark.
                                File.WriteAllText(destFile, fileContent.ToString());
                            }
                            else
                            {
                                File.WriteAllText(destFile, fileContent.ToString(), Encoding.Unicode);
                            }

                            // The source is deleted only after the output has been written. It is
                            // kept when source and destination resolve to the same full path
                            // (compared ignoring case), because deleting it would remove the file
                            // just written.
                            if (desc.Move && !string.Equals(Path.GetFullPath(inputFile), Path.GetFullPath(destFile), StringComparison.OrdinalIgnoreCase))
                            {
                                File.Delete(inputFile);
                            }

                            //tell user where target file is
                            toad.LogMessage(LoggingLevel.Info, Global.GetString(GetType(), "{0} file {1} to {2}", desc.Move ? "Moved" : "Copied", inputFile, destFile));

                            // Reading Items here reconciles the list first, so every operation has
                            // an entry, matched by activity name plus the operation's configured
                            // destination name. When several files match one operation, the entry
                            // ends up holding the path written last.
                            int fd = Items.FindIndex((FileDescription cfd) => { return cfd.Description.Equals(Name + ": " + desc.DestinationFileName); });
                            if (fd >= 0)
                            {
                                Items[fd].FileName = destFile;
                            }

                            // The message carries the link text, the target path and a handler
                            // that opens the file from the log.
                            toad.LogMessage(LoggingLevel.Info, Global.GetString(GetType(), "Find and Replace finished, click <link> to view file."), Path.GetFileName(destFile), destFile, new OutputLinkHandler(toad.OpenFile));
                        }
                    }
                    descriptionCount++;
                }
            }
            catch (Exception ex)
            {
                // Any failure ends the whole activity. Files already written stay on disk, and the
                // activity still returns Closed.
                HandleException(ex, toad);
            }

            return ActivityExecutionStatus.Closed;
        }

        /// <summary>
        /// Returns the snippet type.
        /// </summary>
        /// <returns>The snippet type</returns>
        public override Type SnippetType()
        {
            // Returns the same type named in the Snippet attribute on the class.
            return typeof(FindAndReplaceFileActivitySnippet);
        }

        /// <summary>
        /// Gets or sets the descriptions..
        /// </summary>
        [DisplayName("Operations")]
        [Browsable(true)]
        [Editor(typeof(FindAndReplaceFileActivityEditor), typeof(UITypeEditor))]
        [Description("Please specify a collection of Find&Replace operations.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public FindAndReplaceDescriptionList Descriptions
        {
            get
            {
                return descriptions;
            }
            set
            {
                // The incoming list replaces the field. Its owner is set only if it has none yet.
                descriptions = value;
                if (descriptions.OwningActivity == null)
                {
                    descriptions.OwningActivity = this;
                }

                // Wildcard operations have their destination name cleared, matching Execute, which
                // names each wildcard output after its input.
                foreach (FindAndReplaceDescription desc in descriptions)
                {
                    if (desc.SourceFileName.Contains("?") || desc.SourceFileName.Contains("*"))
                    {
                        desc.DestinationFileName = string.Empty;
                    }
                }
            }
        }

        /// <summary>
        /// Array form of the operations that the designer serializes, since Descriptions itself is
        /// hidden from serialization. The setter clears the list and refills it from the array
        /// without the wildcard clean-up done by the Descriptions setter.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public FindAndReplaceDescription[] SetDescriptions 
        { 
            get
            {
                return descriptions.ToArray();
            } 
            set
            {
                if (descriptions.OwningActivity == null)
                {
                    descriptions.OwningActivity = this;
                }
                descriptions.Clear();
                descriptions.AddRange(value);
            } 
        }

        /// <summary>
        /// Source file name
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public string SourceFileName
        {
            get
            {
                if (descriptions.Count > 0)
                {
                    return descriptions[0].SourceFileName;
                }
                return string.Empty;
            }
            set
            {
                // Before the source changes, an empty destination name is filled from the current
                // first source's file name. The DestinationFileName setter ignores an empty
                // result.
                if (string.IsNullOrEmpty(DestinationFileName))
                {
                    DestinationFileName = Path.GetFileName(SourceFileName);
                }

                // A new source is stored only when the first operation has none yet, so once set,
                // it cannot be changed through this property. The destination name from above is
                // copied along with it.
                if (descriptions.Count > 0  && !string.IsNullOrEmpty(value) && string.IsNullOrEmpty(descriptions[0].SourceFileName))
                {
                    descriptions[0].DestinationFileName = DestinationFileName;
                    descriptions[0].SourceFileName = value;
                }
            }
        }

        /// <summary>
        /// Destination folder.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Browsable(false)]
        public string DestinationFolder
        {
            get
            {
                if (descriptions.Count > 0)
                {
                    return descriptions[0].DestinationFolder;
                }
                return string.Empty;
            }
            set
            {
                // Null or empty values are ignored, so this property and the other string
                // properties below can never clear a field of the first operation. Their getters
                // return an empty string when there are no operations.
                if (descriptions.Count > 0 && !string.IsNullOrEmpty(value))
                {
                    descriptions[0].DestinationFolder = value;
                }
            }
        }

        /// <summary>
        /// Destination file name.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Browsable(false)]
        public string DestinationFileName
        {
            get
            {
                if (descriptions.Count > 0)
                {
                    return descriptions[0].DestinationFileName;
                }
                return string.Empty;
            }
            set
            {
                if (descriptions.Count > 0 && !string.IsNullOrEmpty(value))
                {
                    // Only the file-name part is kept, e.g. "C:\out\b.txt" stores "b.txt".
                    descriptions[0].DestinationFileName = Path.GetFileName(value);
                }
            }
        }

        /// <summary>
        /// Suffix
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Browsable(false)]
        public string Suffix
        {
            get
            {
                if (descriptions.Count > 0)
                {
                    return descriptions[0].Suffix;
                }
                return string.Empty;
            }
            set
            {
                if (descriptions.Count > 0 && !string.IsNullOrEmpty(value))
                {
                    descriptions[0].Suffix = value;
                }
            }
        }

        /// <summary>
        /// Overwrite flag.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public bool Overwrite
        {
            get
            {
                if (descriptions.Count > 0)
                {
                    return descriptions[0].Overwrite;
                }
                return false;
            }
            set
            {
                // Unlike the string properties, this one also writes false, so the flag can be
                // cleared through it.
                if (descriptions.Count > 0)
                {
                    descriptions[0].Overwrite = value;
                }
            }
        }

        /// <summary>
        /// Move file flag.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Browsable(false)]
        public bool Move
        {
            get
            {
                if (descriptions.Count > 0)
                {
                    return descriptions[0].Move;
                }
                return false;
            }
            set
            {
                // False is written as well, so Move can be turned off through this property.
                if (descriptions.Count > 0)
                {
                    descriptions[0].Move = value;
                }
            }
        }

        /// <summary>
        /// Find me strings.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public string Find
        {
            get
            {
                if (descriptions.Count > 0)
                {
                    return descriptions[0].Find;
                }
                return string.Empty;
            }
            set
            {
                if (descriptions.Count > 0 && !string.IsNullOrEmpty(value))
                {
                    descriptions[0].Find = value;
                }
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Browsable(false)]
        public string Replace
        {
            get
            {
                if (descriptions.Count > 0)
                {
                    return descriptions[0].Replace;
                }
                return string.Empty;
            }
            set
            {
                if (descriptions.Count > 0 && !string.IsNullOrEmpty(value))
                {
                    descriptions[0].Replace = value;
                }
            }
        }

        /// <summary>
        /// Replace content of the file.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public string ReplaceFile
        {
            get
            {
                if (descriptions.Count > 0)
                {
                    return descriptions[0].ReplaceFile;
                }
                return string.Empty;
            }
            set
            {
                if (descriptions.Count > 0 && !string.IsNullOrEmpty(value))
                {
                    descriptions[0].ReplaceFile = value;
                }
            }
        }

        /// <summary>
        /// Replace content of the bind variable.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public string ReplaceVar
        {
            get
            {
                if (descriptions.Count > 0)
                {
                    return descriptions[0].ReplaceVar;
                }
                return string.Empty;
            }
            set
            {
                if (descriptions.Count > 0 && !string.IsNullOrEmpty(value))
                {
                    descriptions[0].ReplaceVar = value;
                }
            }
        }

        /// <summary>
        /// Return file descriptions.
        /// Use Descriptions collection to populate this collection.
        /// Items are populated on demand
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public override List<FileDescription> Items
        {
            get
            {
                // The first step removes each entry whose description no longer equals the
                // activity name, ": " and some operation's destination name. The loop walks
                // backwards so that RemoveAt does not shift indexes not yet visited.
                if (items.Count > 0)
                {
                    //first remove outdated values
                    for (int i = items.Count - 1; i >= 0; i--)
                    {
                        bool found = false;
                        foreach (FindAndReplaceDescription desc in Descriptions)
                        {
                            if (items[i].Description.Equals(Name + ": " + desc.DestinationFileName))
                            {
                                found = true;
                                break;
                            }
                        }
                        if (!found)
                        {
                            items.RemoveAt(i);
                        }
                    }
                }

                //then iterate all values and add non-existant
                foreach (FindAndReplaceDescription desc in Descriptions)
                {
                    // Each operation without a matching entry then gets a new one with no file
                    // name. Operations that share a destination name share one entry.
                    if (items.Find((FileDescription fd) => { return fd.Description.Equals(Name + ": " + desc.DestinationFileName); }) == null)
                    {
                        FileDescription rfd = new FileDescription();
                        rfd.Description = Name + ": " + desc.DestinationFileName;
                        items.Add(rfd);
                    }
                }
                //then sort
                items.Sort(CompareFileDescriptions);
                // The stored list itself is returned, sorted by description, so changes made by
                // callers such as Execute persist until reconciliation drops the entry.
                return items;
            }
        }

        /// <summary>
        /// Orders null entries before any non-null one. Otherwise it compares descriptions with the
        /// culture-sensitive string.Compare.
        /// </summary>
        private static int CompareFileDescriptions(FileDescription x, FileDescription y)
        {
            if (x == null)
            {
                if (y == null)
                {
                    return 0;
                }
                return -1;
            }
            else
            {
                if (y == null)
                {
                    return 1;
                }
                return string.Compare(x.Description, y.Description);
            }
        }

        /// <summary>
        /// Icon index to use.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public override int ActivityIcon
        {
            get
            {
                return 18;
            }
        }
    }
}
