/*
 * Zips a chosen set of files, and optionally one whole directory, into a single archive during a
 * workflow run. Execute first turns each entry of the Files list into a path, by variable
 * substitution and wildcard expansion or by report lookup. It drops duplicates and paths not on
 * disk, then builds an Ionic.Zip archive with optional password encryption and saves it under a
 * suffixed full path. The saved path is written back into Items[0], and the ArchiveName setter
 * keeps that item's description in step with the name. Files and ArchiveFiles both expose the same
 * backing list, for the designer and for serialization.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Workflow.ComponentModel;
using System.Workflow.ComponentModel.Compiler;
using Quest.Toad.ActionManagement;
using Quest.Toad.Automation;
using Quest.Toad.Notification;
using Quest.Toad.Util;
using Quest.Toad.Workflow.UI;
using Ionic.Zip;

namespace Quest.Toad.Workflow.Activities
{
    [ActivityValidator(typeof(ArchiveActivityValidator))]
    [ToolboxCaption(typeof(ArchiveActivity), "Zip Files")]
    [ToolboxBitmap(typeof(ArchiveActivity), "Archive.ArchiveActivityImage.png")]
    [ToolboxItem(typeof(FileToolBoxItem))]
    [ToolBoxOrder(4)]
    [Designer(typeof(ArchiveActivityDesigner))]
    [SnippetAttribute(typeof (ArchiveActivitySnippet))]
    [InstanceNameBase("Archive_")]
    [Description("Zip selected files or folder")]
    public sealed class ArchiveActivity : BaseActivity, IAttachment
    {
        /// <summary>
        /// Backing list shared by Files and ArchiveFiles: the ArchiveFiles setter refills this
        /// instance in place, while the Files setter swaps in a new list reference.
        /// </summary>
        private List<FileDescription> files = new List<FileDescription>();
        private string archiveName = string.Empty;
        private string password = string.Empty;
        /// <summary>
        /// Defaults to true, so an existing file named by archiveName is deleted before a new
        /// archive is built.
        /// </summary>
        private bool overwrite = true;
        /// <summary>
        /// Read only when a password is set; otherwise the archive is written without encryption.
        /// </summary>
        private ZipType encryption;
        private string archiveThisDirectory = string.Empty;
        private bool hidePassword = true;
        /// <summary>
        /// Passed to GenerateSuffixBasedFileName when the final archive path is built.
        /// </summary>
        private string suffix = string.Empty;

        /// <summary>
        /// Always returns Closed. Per-file and per-directory failures are logged and skipped, and
        /// any other exception goes to HandleException.
        /// </summary>
        protected override ActivityExecutionStatus Execute(ActivityExecutionContext executionContext)
        {
            if (Global.BatchMode)
            {
                // The log entry name is built from the runtime type, e.g.
                // "Automation.ArchiveActivity".
                ActionInvoker.AppendLogEntry("Automation." + executionContext.Activity.GetType().Name, null);
            }
            ToadWorkflowService service = executionContext.GetService<ToadWorkflowService>();
            try
            {
                // Makes relative source paths, and the "." used for wildcard patterns with no
                // directory, resolve against the running script's folder.
                if (!string.IsNullOrEmpty(ToadFile.CurrentScriptPath))
                    System.IO.Directory.SetCurrentDirectory(ToadFile.CurrentScriptPath);
                
                // Work starts if there is at least one file entry or a directory to add; otherwise
                // only the "No files to archive" error is logged.
                if ((files.Count > 0) || !string.IsNullOrEmpty(archiveThisDirectory))
                {
                    List<string> srcFiles = new List<string>();
                    string path;
                    foreach (FileDescription file in files)
                    {
                        // Entries with no Description are literal paths or patterns; entries with
                        // a Description are resolved as reports through FindReport.
                        if (string.IsNullOrEmpty(file.Description))
                        {
                            path = BindVariableCheck.SubstituteVarsAndCheck(this, file.FileName);
                            //Check if has wildcard characters
                            if (path.Contains("*") || path.Contains("?"))
                            {
                                // The directory part may hold no wildcard: only the file name part
                                // is passed to GetFiles as the search pattern. A pattern with no
                                // directory part is searched in the current directory.
                                string dirName = System.IO.Path.GetDirectoryName(path);
                                System.IO.DirectoryInfo info = new System.IO.DirectoryInfo(string.IsNullOrEmpty(dirName) ? "." : dirName);
                                foreach (System.IO.FileInfo matchedFile in info.GetFiles(System.IO.Path.GetFileName(path)))
                                {
                                    // Matches are stored in relative form, and IndexOf compares
                                    // exact strings. So the same file reached by two spellings,
                                    // such as "a.txt" and ".\a.txt", is kept twice.
                                    var relPath = ToadFile.GenerateRelativePath(matchedFile.FullName);
                                    if (srcFiles.IndexOf(relPath) == -1)
                                        srcFiles.Add(relPath);
                                }
                            }
                            else
                            {
                                if (srcFiles.IndexOf(path) == -1)
                                    srcFiles.Add(path);
                            }
                        }
                        else
                        {
                            path = ToadFile.FindReport(this, file);
                            if (srcFiles.IndexOf(path) == -1)
                                srcFiles.Add(path);
                        }
                    }
                    // Loops over a copy because the body rewrites elements of srcFiles, and
                    // writing into a List<T> while enumerating that same list throws
                    // InvalidOperationException.
                    foreach (string file in srcFiles.ToArray())
                    {
                        if (!string.IsNullOrEmpty(file) && System.IO.File.Exists(file))
                        {
                            service.LogVerboseMessage(487,
                                Global.GetString(typeof (ArchiveActivity),
                                    "File to archive: {0}: Size: {1}",
                                    file, new FileDescription(file).Size));
                        }
                        else
                        {
                            service.LogMessage(487,
                                Global.GetString(typeof (ArchiveActivity), "File not found: {0}", file));
                            // Missing or empty paths are marked with a leading "/" and removed by
                            // the next loop. IndexOf finds this element because duplicates were
                            // already filtered out.
                            srcFiles[srcFiles.IndexOf(file)] = "/"+file;
                        }
                    }

                    // Walks backwards so removals don't shift indices not yet visited. For ["a",
                    // "/b", "c"]: i=2 keeps "c", i=1 removes "/b", i=0 keeps "a", leaving ["a",
                    // "c"].
                    for (int i = srcFiles.Count - 1; i >= 0; i--)
                    {
                       
                        if(srcFiles[i].StartsWith("/"))
                            srcFiles.Remove(srcFiles[i]);
                    }

                    // The count is logged after missing files have been dropped, so it reflects
                    // what will actually be added.
                    service.LogVerboseMessage(487, Global.GetString(typeof (ArchiveActivity), "{0} files to archive", srcFiles.Count));
                    // When Overwrite is false, the existing file is left in place and the ZipFile
                    // below is built over it.
                    if (overwrite && System.IO.File.Exists(archiveName))
                    {
                        System.IO.File.Delete(archiveName);
                    }
                   
                    // The name given here is only the starting point; the archive is written to
                    // the path computed at Save.
                    using (ZipFile zip = new ZipFile(archiveName))
                    {
                        service.LogVerboseMessage(487, "Start archiving");

                        if (!string.IsNullOrEmpty(password))
                        {
                            zip.Password = password;
                            // Encryption is chosen before the entries are added, so it applies to
                            // them; any unknown ZipType falls back to PkzipWeak.
                            switch (encryption)
                            {
                                case ZipType.Standard:
                                    zip.Encryption = EncryptionAlgorithm.PkzipWeak;
                                    break;
                                case ZipType.AES_128:
                                    zip.Encryption = EncryptionAlgorithm.WinZipAes128;
                                    break;
                                case ZipType.AES_256:
                                    zip.Encryption = EncryptionAlgorithm.WinZipAes256;
                                    break;
                                default:
                                    zip.Encryption = EncryptionAlgorithm.PkzipWeak;
                                    break;
                            }
                        }
                        // The directory path gets variable substitution too. A failure here is
                        // logged as an error and the individual files are still added.
                        if(!string.IsNullOrEmpty(ArchiveThisDirectory))
                        {
                            try
                            {
                                zip.AddDirectory(BindVariableCheck.SubstituteVarsAndCheck(this, ArchiveThisDirectory));
                            }
                            catch (System.Exception ex)
                            {
                                service.LogMessage(LogMessageLevel.Error,
                                    ex.Message);
                            }
                        }
                        foreach (string file in srcFiles)
                        {
                            try
                            {
                                // The empty directory-in-archive argument puts every file at the
                                // archive root. An AddFile failure, such as a second file with a
                                // name already in the archive, is logged and that file is skipped.
                                zip.AddFile(System.IO.Path.GetFullPath(file), string.Empty);
                            }
                            catch (System.Exception ex)
                            {
                                service.LogMessage(LogMessageLevel.Error,
                                    ex.Message);
                            }
                        }
                       
                        // The name is variable-substituted, made into a full path, and only then
                        // given the suffix, so the suffix applies to the resolved name.
                        string archiveFullName = ToadFile.GenerateFullPath(BindVariableCheck.SubstituteVarsAndCheck(this, archiveName));
                        archiveFullName = BindVariableCheck.GenerateSuffixBasedFileName(this, archiveFullName, Suffix);
                        zip.Save(archiveFullName);
                        // Points the attachment item at the file actually written, including its
                        // suffix, instead of the configured name.
                        Items[0].FileName = archiveFullName;

                        // The bare file name is the link text, the full path is the target, and
                        // clicking it calls service.OpenFile.
                        service.LogMessage(487, 
                            Global.GetString(typeof (ArchiveActivity), "Created archive, click <link> to view file."),
                            System.IO.Path.GetFileName(archiveFullName), 
                            archiveFullName,
							new OutputLinkHandler(service.OpenFile));
                    }
                }
                else
                    service.LogMessage(LogMessageLevel.Error,
                        Global.GetString(typeof(ArchiveActivity),
                            "No files to archive"));
            }
            catch (System.Exception ex)
            {
                // Failures anywhere outside the per-item catches end up here, and the activity
                // still reports Closed below.
                HandleException(ex, service);
            }
            return ActivityExecutionStatus.Closed;
        }

        public override Type SnippetType()
        {
            // Matches the type given in the class's Snippet attribute.
            return typeof (ArchiveActivitySnippet);
        }

        #region Properties

        [Description("Please specify acrhive file name")]
        [PropertyOrder(1)]
        [DisplayName("Archive Name")]
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Editor(typeof (SelectFileEditor), typeof (System.Drawing.Design.UITypeEditor))]
        public string ArchiveName
        {
            get { return archiveName; }
            set
            {
                // The field is assigned first so that GetItemDescription below reads the new name.
                archiveName = value;
                // A non-empty name refreshes the first item's description; an empty name clears
                // all items.
                if (!string.IsNullOrEmpty(archiveName))
                {
                    Items[0].Description = GetItemDescription();
                }
                else
                    Items.Clear();
            }
        }

        [Description(
            "True if the destination file can be overwritten; otherwise, False"
            )]
        [PropertyOrder(2)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Browsable(true)]
        [DisplayName("Overwrite?")]
        public bool Overwrite
        {
            get { return overwrite; }
            set { overwrite = value; }
        }

        [Description("Please specify encryption type")]
        [PropertyOrder(3)]
        [Browsable(true)]
        [DisplayName("Encryption")]
        [TypeConverter(typeof (EnumDescriptionConverter))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [DefaultValue(ZipType.Standard)]
        public ZipType Encryption
        {
            get { return encryption; }
            set { encryption = value; }
        }

        [Description("Please specify password if a password is required")]
        [PropertyOrder(4)]
        [Browsable(true)]
        [DisplayName("Password")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public string Password
        {
            get { return password; }
            set { password = value; }
        }

        [Description("Show password in designer")]
        [PropertyOrder(5)]
        [Browsable(true)]
        [DisplayName("Hide Password?")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public bool HidePassword
        {
            get { return hidePassword; }
            set { hidePassword = value; }
        }
      
        [Description("Zip all files in this directory")]
        [PropertyOrder(6)]
        [Browsable(true)]
        [DisplayName("Directory")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Editor(typeof (SelectFolderEditor), typeof (System.Drawing.Design.UITypeEditor))]
        public string ArchiveThisDirectory
        {
            get { return archiveThisDirectory; }
            set { archiveThisDirectory = value;}
        }

		[Description("Please specify source files.")]
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Editor(typeof(AttachmentEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [PropertyOrder(7)]
        public List<FileDescription> Files
        {
            get { return files; }
            set { files = value; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Browsable(false)]
        
        public FileDescription[] ArchiveFiles
        {
            // Returns a copy, so changes to the returned array don't reach the list. This visible
            // array is what gets serialized, since Files is marked Hidden.
            get { return files.ToArray(); }
            set
            {
                // Clears and refills rather than replacing the reference, so anyone holding the
                // list from Files sees the new contents. A null value makes AddRange throw
                // ArgumentNullException after the list has already been cleared.
                files.Clear();
                files.AddRange(value);
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Description("Please specify file suffix. Suffix is used to generate unique name.")]
        [PropertyOrder(8)]
        [Browsable(true)]
        [Editor(typeof(SuffixPropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]

        public string Suffix
        {
            get { return suffix; }
            set { suffix = value; }
        }


        #endregion

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override int ActivityIcon
        {
            // Fixed icon index for this activity type.
            get { return 1; }
        }

        protected override string GetItemDescription()
        {
            // For example, Name "Archive_1" and ArchiveName "C:\out\data.zip" give "Archive_1:
            // data.zip".
            return Name + ": " + System.IO.Path.GetFileName(ArchiveName);
        }
    }
}
