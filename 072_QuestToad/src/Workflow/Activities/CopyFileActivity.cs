/*
 * Workflow activity that copies or moves files into a folder when the workflow runs, with designer
 * properties that configure it. Execute resolves bind variables in the source, folder and name,
 * and creates the folder if needed. It then builds the list of source files, either all wildcard
 * matches or one file, and copies each into the folder, optionally deleting the source and adding
 * a suffix to the target name. The SourceFileName setter keeps DestinationFileName in step: it
 * fills the name from the source when empty and clears it for wildcard sources, which in turn
 * empties Items. Errors raised inside Execute are passed to HandleException.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.IO;
using System.Workflow.ComponentModel;
using System.Workflow.ComponentModel.Compiler;
using Quest.Toad.ActionManagement;
using Quest.Toad.Automation;
using Quest.Toad.Notification;
using Quest.Toad.Util;
using Quest.Toad.Workflow.Activities.Database;
using Quest.Toad.Workflow.UI;


namespace Quest.Toad.Workflow.Activities
{
    /// <summary>
    /// Copy or move one or more files
    /// </summary>
    [ToolBoxOrder(1)]
    [System.Drawing.ToolboxBitmap(typeof(CopyFileActivity), "CopyFile.CopyFileActivityImage.png")]
    [ToolboxCaption(typeof(CopyFileActivity), "Copy File")]
    [InstanceNameBase("Copy_")]
    [System.ComponentModel.Description("Copy or move one or more files")]
    [ActivityValidator(typeof(CopyFileActivityValidator))]
    [Designer(typeof(CopyFileActivityDesigner))]
    [Snippet(typeof(CopyFileActivitySnippet))]
    [ToolboxItem((typeof(FileToolBoxItem)))]
    public sealed class CopyFileActivity : BaseActivity, IAttachment
    {
        /// <summary>
        /// Copy or move one or more files
        /// </summary>
        /// <param name="executionContext">Workflow's execution context</param>
        /// <returns></returns>
        protected override ActivityExecutionStatus Execute(ActivityExecutionContext executionContext)
        {
            // In batch mode each run of the activity is recorded in the action log under
            // "Automation." plus the runtime type name.
            if (Global.BatchMode)
            {
                ActionInvoker.AppendLogEntry("Automation." + executionContext.Activity.GetType().Name, null);
            }
            
            // The workflow service is fetched before the try block so the catch block can log
            // through it.
            ToadWorkflowService toadWorkflowService = executionContext.GetService<ToadWorkflowService>();

            try
            {
                // Required settings are checked at run time as well as by the validator; the
                // exception thrown here is caught below and handed to HandleException.
                if (string.IsNullOrEmpty(SourceFileName))
                {
                    throw new Exception(Global.GetString(GetType(), "Source file is not specified"));                                    
                }
                // Bind variables in the source path are substituted here; the result may still
                // contain wildcards.
                string sourceFile = BindVariableCheck.SubstituteVarsAndCheck(this, SourceFileName);

                if (string.IsNullOrEmpty(DestinationFolder))
                {
                    throw new Exception(Global.GetString(GetType(), "Destination folder is not specified"));                                                        
                }

                string destFolder = BindVariableCheck.SubstituteVarsAndCheck(this, DestinationFolder);

                // Making the script's folder the process current directory lets relative source
                // and destination paths resolve against the script location; it also affects
                // Path.GetFullPath and the "." fallback below.
                if(!string.IsNullOrEmpty(ToadFile.CurrentScriptPath))
                {
                    Directory.SetCurrentDirectory(ToadFile.CurrentScriptPath);
                }

                //Create the folder if it doesn't exist
                if (!Directory.Exists(destFolder))
                {
                    // A missing destination folder, including missing parent folders, is created
                    // rather than treated as an error, and the creation is logged.
                    Directory.CreateDirectory(destFolder);

                    toadWorkflowService.LogMessage((int) MessageIds.CopyFileActivity,
                                                   Global.GetString(typeof (CopyFileActivity),
                                                                    "Folder '{0}' didn't exist. Created.", destFolder));                    
                }

                string destFile = string.Empty;
                // isWildStr selects between the two naming rules used in the loop below.
                bool isWildStr = false;

                List<FileInfo> fileList = new List<FileInfo>();

                // Any '*' or '?' marks a wildcard source: the directory part is listed, using the
                // file-name part as the search pattern. For example, "logs\*.txt" lists "logs"
                // with pattern "*.txt". A bare "*.txt" has no directory part, so "." (the current
                // directory set above) is listed. No match leaves the list empty and nothing is
                // copied.
                if (sourceFile.Contains("*") || sourceFile.Contains("?"))
                {
                    isWildStr = true;
                    DirectoryInfo dinfo = new DirectoryInfo(string.IsNullOrEmpty(Path.GetDirectoryName(sourceFile)) ? "." : Path.GetDirectoryName(sourceFile));
                    FileInfo[] filesFound = dinfo.GetFiles(Path.GetFileName(sourceFile));
                    foreach (FileInfo fi in filesFound)
                    {
                        fileList.Add(fi);
                    }                    
                }
                else
                {
                    // A single source is used as given without an existence check, so a missing
                    // file fails in File.Copy and reaches the catch; its target name comes from
                    // DestinationFileName after variable substitution.
                    fileList.Add(new FileInfo(sourceFile));
                    destFile = BindVariableCheck.SubstituteVarsAndCheck(this, DestinationFileName);
                }

                string finalFile;

                foreach (FileInfo file in fileList)
                {
                    if (isWildStr)
                    {
                        // In wildcard mode the matched file's full path becomes the source, and
                        // its own file name is kept under the destination folder, so
                        // DestinationFileName plays no part.
                        sourceFile = BindVariableCheck.SubstituteVarsAndCheck(this, file.FullName);
                        destFile = Path.Combine((Path.GetFullPath(destFolder)), Path.GetFileName(sourceFile));
                    }
                    else
                    {
                        // For a single file, only the file-name part of the chosen name is joined
                        // to the absolute destination folder. For example, folder "out", current
                        // directory C:\s and name "a.sql" give C:\s\out\a.sql.
                        destFile = Path.Combine((Path.GetFullPath(destFolder)), Path.GetFileName(destFile));
                    }

                    toadWorkflowService.LogVerboseMessage((int) MessageIds.CopyFileActivity,
                                                            Global.GetString(typeof(CopyFileActivity),
                                                                             "Destination file name: {0}", destFile));
                    // GenerateSuffixBasedFileName applies the Suffix setting to produce the path
                    // actually written; the comparison, copy and log entries below use this final
                    // name.
                    finalFile = BindVariableCheck.GenerateSuffixBasedFileName(this, destFile, Suffix);

                    toadWorkflowService.LogVerboseMessage((int) MessageIds.CopyFileActivity,
                                                            Global.GetString(typeof(CopyFileActivity),
                                                                             "Destination folder name: {0}", destFolder));

                    // Exact string comparison of the resolved paths; copying a file onto itself is
                    // refused before File.Copy runs.
                    if (sourceFile == finalFile)
                    {
                        throw new System.ApplicationException("Source file path and destination file path are the same. Please change destination");
                    }
                    if (Move)
                    {
                        toadWorkflowService.LogVerboseMessage((int)MessageIds.CopyFileActivity,
                                                        Global.GetString(GetType(),"File will be moved"));

                        // A move is a copy using the Overwrite flag followed by deleting the
                        // source, so if the copy throws (for example, an existing target with
                        // Overwrite false) the source stays in place.
                        File.Copy(sourceFile, finalFile, Overwrite);
                        File.Delete(sourceFile);
                        toadWorkflowService.LogMessage((int) MessageIds.CopyFileActivity,
                                                       Global.GetString(typeof (CopyFileActivity),
                                                                        "Moved file {0} to {1}", sourceFile, finalFile));
                    }
                    else
                    {
                        toadWorkflowService.LogVerboseMessage((int) MessageIds.CopyFileActivity,
                                                       Global.GetString(typeof(CopyFileActivity), 
                                                       "File will be copied and not moved"));

                        // With Overwrite false, File.Copy throws IOException if the target exists;
                        // that exception ends the whole loop through the catch below, and files
                        // already processed stay copied.
                        File.Copy(sourceFile, finalFile, Overwrite);
                        toadWorkflowService.LogMessage((int) MessageIds.CopyFileActivity,
                                                       Global.GetString(typeof (CopyFileActivity), "Copied file {0} to {1}", sourceFile, finalFile));
                    }

                    // For a single file, the first attachment item is updated to the final
                    // suffixed path that was written.
                    if (!isWildStr)
                    {
                        Items[0].FileName = finalFile;
                    }

                    // A completion entry with a link is logged for each file; the link text is the
                    // file name, and opening the link calls the service's OpenFile.
                    toadWorkflowService.LogMessage((int) MessageIds.CopyFileActivity,
                                                   Global.GetString(GetType(), "Copy File finished, click <link> to view file."),
                                                   Path.GetFileName(finalFile), finalFile,
                                                   toadWorkflowService.OpenFile);
                }
            }
            catch (System.Exception e)
            {
                // A failure in the checks, variable resolution or file I/O stops processing of the
                // remaining files, and HandleException decides what follows.
                HandleException(e, toadWorkflowService);

                // When relative paths are enabled in the automation settings, an extra hint about
                // them is logged after the error.
                if (AutomationSettings.Instance.UseRelativePaths)
                {
                    toadWorkflowService.LogMessage((int) MessageIds.InternalError,
                                                   "File format errors may be due to using relative paths. Check your script settings.");
                }
            }        

            // Closed is returned whenever control reaches here, so the activity finishes
            // synchronously.
            return ActivityExecutionStatus.Closed;
        }

        /// <summary>
        /// Gets the snippet type.
        /// </summary>
        /// <returns></returns>
        public override Type SnippetType()
        {
            // Matches the Snippet attribute declared on the class.
            return typeof (CopyFileActivitySnippet);
        }

        #region Dependency Properties

        /// <summary>
        /// Source file name.
        /// </summary>
        [Editor(typeof(SelectFileEditor), typeof(UITypeEditor))]
        [DisplayName("Source File")]
        [PropertyOrder(1)]
        [System.ComponentModel.Description("Please specify source file.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Browsable(true)]
        public string SourceFileName
        {
            get { return sourceFileName; }
            set
            {
                // Setting the source also derives the destination name. If none is set yet, it
                // defaults to the source's file name through the DestinationFileName setter, so
                // "C:\data\a.sql" gives "a.sql". A source containing '*' or '?' then clears the
                // name, because each match keeps its own name. An existing non-empty name is kept
                // for a non-wildcard source.
                sourceFileName = value;
                if (string.IsNullOrEmpty(destinationFileName))
                {
                    DestinationFileName = Path.GetFileName(SourceFileName);
                }

                if (sourceFileName.Contains("*") || sourceFileName.Contains("?"))
                {
                    destinationFileName = string.Empty;
                }
            }
        }

        /// <summary>
        /// Destination folder.
        /// </summary>
        [PropertyOrder(2)]
        [DisplayName("Copy to Folder")]
        [System.ComponentModel.Description("Please specify destinaton folder name")]        
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Editor(typeof(SelectFolderEditor), typeof(UITypeEditor))]        
        [Browsable(true)]
        public string DestinationFolder
        {
            get { return destinationFolder; }
            set
            {
                destinationFolder = value;
            }
        }

        /// <summary>
        /// Destination file name.
        /// </summary>
        [System.ComponentModel.Description("Please specify destinaton file name")]        
        [PropertyOrder(3)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]        
        [Browsable(true)]
        [DisplayName("Copy Name")]
        public string DestinationFileName
        {
            get { return destinationFileName; }
            set
            {
                // Only the file-name part is kept, so "C:\tmp\b.sql" is stored as "b.sql"; the
                // folder always comes from DestinationFolder.
                destinationFileName = Path.GetFileName(value);
            }
        }

        /// <summary>
        /// Gets or sets the suffix.
        /// </summary>
        /// <value>The suffix.</value>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Editor(typeof(SuffixPropertyEditor), typeof(UITypeEditor))]
        [PropertyOrder(4)]
        [Browsable(true)]
        [System.ComponentModel.Description("Please specify file suffix. Suffix is used to generate unique name.")]
        public string Suffix
        {
            get { return suffix; }
            set { suffix = value; }
        }


        /// <summary>
        /// Overwrite file.
        /// </summary>
        [System.ComponentModel.Description("True if the destination file can be overwritten; otherwise, False")]        
        [DisplayName("Overwrite?")]
        [PropertyOrder(6)]
        [Browsable(true)]
        public bool Overwrite
        {
            get { return overwrite; }
            set { overwrite = value; }
        }

        bool move = false;

        /// <summary>
        /// Gets or sets a value indicating whether [move].
        /// </summary>
        /// <value><c>true</c> if [move]; otherwise, <c>false</c>.</value>
        [System.ComponentModel.Description("True if the source file will be deleted; otherwise, False")]        
        [Browsable(true)]
        [PropertyOrder(5)]
        public bool Move
        {
            get
            {
                return move;
            }
            set
            {
                move = value;
            }
        }
        #endregion

        /// <summary>
        /// Gets the items.
        /// </summary>
        /// <value>The items.</value>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override List<FileDescription> Items
        {
            get
            {
                // Attachments are exposed only when both the folder and the file name are set.
                // Wildcard sources clear the name, so they report an empty list; that list is
                // newly created on each call, so changes made to it are not kept.
                if (!string.IsNullOrEmpty(DestinationFolder) && !string.IsNullOrEmpty(DestinationFileName))
                {
                    return base.Items;                    
                }
                return new List<FileDescription>();
            }
        }

        /// <summary>
        /// Gets the item description.
        /// </summary>
        /// <returns></returns>
        protected override string GetItemDescription()
        {            
            // The attachment description combines the activity name with the destination file name
            // as configured, without the suffix.
            return Name + ": " + DestinationFileName;
        }

        /// <summary>
        /// Gets the activity icon.
        /// </summary>
        /// <value>The activity icon.</value>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public override int ActivityIcon { get { return (int)BaseActivity.IconIndex.CopyFileIcon; } }

        string destinationFolder = string.Empty;
        string destinationFileName = string.Empty;
        string sourceFileName = string.Empty;
        /// <summary>
        /// Overwrite defaults to true, so existing targets are replaced unless the user turns it
        /// off; the suffix defaults to empty.
        /// </summary>
        bool overwrite = true;
        string suffix = string.Empty;
    }
}
