/*
 * Holds the rules for picking files from one folder and applies them in GetFiles. The rules are a
 * name pattern, an optional last-write date range and one full path to leave out. GetFiles lists
 * the folder, filters each file, records how many it kept in FileCount and returns them. FileCount
 * stays zero until GetFiles has run.
 */
using System;
using System.IO;
using Quest.Toad.Exceptions;
using Quest.Toad.Util;
using System.Linq;

namespace Quest.Toad.ImportExport
{
    [Serializable()]
    public sealed class FolderFilterOptions
    {
        public bool UseDate { get; set; }
        
        public DateTime FromDate { get; set; }
        
        public DateTime ToDate { get; set; }
        
        public string FileFilter { get; set; }
        
        public DirectoryInfo Folder { get; set; }
        
        public FileFormatType ImportFilter { get; set; }

        private Int32 fileCount = 0;
        
        public Int32 FileCount
        {
            get { return fileCount; }
        }
        
        public string ExcludeFile { get; set; }

        public FileInfo[] GetFiles()
        {
            System.Collections.Generic.List<FileInfo> result = new System.Collections.Generic.List<FileInfo>();

            // Folder must be set, because it is read outside the try block; a folder that does not
            // exist gives an empty array.
            if (Folder.Exists)
            {
                try
                {
                    FileInfo[] files;
                    if (!string.IsNullOrEmpty(FileFilter))
                    {
                        string fileFilterExtension = Path.GetExtension(FileFilter);                        
                        // Example: for *.txt the extension .txt has no wildcard, so the Where
                        // keeps only names whose extension is exactly .txt in any case, and drops
                        // a name such as a.txtx that the pattern can also match.
                        if (!string.IsNullOrEmpty(fileFilterExtension) && !fileFilterExtension.Contains("*") && !fileFilterExtension.Contains("?"))
                            //filefilter contains extension without wildcards
                            files = Folder.GetFiles(FileFilter).Where(str => Path.GetExtension(str.Name).Equals(fileFilterExtension, StringComparison.InvariantCultureIgnoreCase)).ToArray();
                        else
                            //filefilter contains wildcard or no extension at all
                            files = Folder.GetFiles(FileFilter);

                    }
                    else
                    {
                        files = Folder.GetFiles();
                    }

                    // Reset on each call, so FileCount counts only the files kept by the latest
                    // listing.
                    this.fileCount = 0;
                    foreach (FileInfo fi in files)
                    {
                        // If there is a date filter, make sure the current file is within the date range
                        if (UseDate)
                        {
                            // Make sure we have the times set correctly
                            this.FromDate = new DateTime(FromDate.Year, FromDate.Month, FromDate.Day, 0, 0, 0);
                            // FromDate and ToDate are rewritten on the object itself to cover
                            // whole days; for example, a FromDate at 14:30 becomes midnight of
                            // that day.
                            this.ToDate = new DateTime(ToDate.Year, ToDate.Month, ToDate.Day, 23, 59, 59);

                            // Both ends are strict, so a file written at exactly midnight of
                            // FromDate or at 23:59:59 of ToDate is left out.
                            if (!(fi.LastWriteTime > this.FromDate && fi.LastWriteTime < this.ToDate))
                            {
                                continue;
                            }
                        }
                        //keep file if ExcludeFile is empty or not equal
                        if (string.IsNullOrEmpty(ExcludeFile) || !fi.FullName.Equals(ExcludeFile))
                        {
                            // ExcludeFile is compared with the full path using a case-sensitive
                            // ordinal comparison, so it must be given in exactly the same form.
                            result.Add(fi);
                            this.fileCount++;
                        }
                    }
                }
                catch (UnauthorizedAccessException uaex)
                {
                    // Access and not-found errors are shown to the user, and any other exception
                    // is ignored; in every case, the files kept before the error are returned.
                    Global.DisplayMessage(Global.GetString(GetType(), "Unauthorized Access"), 
                                          uaex);
                }
                catch (FileNotFoundException fnfex)
                {
                    Global.DisplayMessage(Global.GetString(GetType(), "File Not Found"), 
                                          fnfex);
                }
                catch (Exception)
                {
                }
            }

            return result.ToArray();
        }
    }
}
