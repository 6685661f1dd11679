/*
 * Builds a TRL for a repository file that has no object in the current view, so such a file can
 * still be listed and its text read. Create takes the object type from the file's parent folder
 * and the names from the configured create-file pattern. When the pattern does not match or fails,
 * it falls back to an UNKNOWN path built from the whole file path. Instances come only from
 * Create, which stores the file path that Source reads on every access.
 */
using System;
using System.IO;
using Quest.Toad.Db;
using Quest.Toad.Notification;
using Quest.Toad.Trl;
using System.Text.RegularExpressions;

namespace Quest.Toad.VersionControl
{
    public sealed class NotInViewTrl : BaseTrl, ITrlSource, ITrlExpandable
    {
        private RepositoryManager _manager;
        private String _repositoryFilePath;

        private NotInViewTrl(string trl, IConnection conn)
            : base(trl, conn)
        {
        }

        public static NotInViewTrl Create(IConnection conn, string filePath, RepositoryManager manager)
        {
            NotInViewTrl result = null;

            string type = Path.GetFileName(Path.GetDirectoryName(filePath));
            string toadType = "VCNEWFILE";
            foreach (var folder in manager.Setting.ProjectSetting.TypeLocations)
            {
                if (folder.Subtype.ToUpperInvariant() == "CREATE")
                {
                    if ((folder.CurrentFolder ?? folder.DefaultFolder) == type)
                    {
                        toadType = folder.Type;
                        break;
                    }
                }
            }

            try
            {
                // Turns the pattern into a regex: dots and brackets become literals and each
                // placeholder becomes a greedy named group. So {Schema}.{Object Name} becomes
                // (?<Schema>.*)\.(?<ObjectName>.*), and the name dbo.Orders yields Schema dbo and
                // ObjectName Orders.
                var regexStr = manager.Setting.ProjectSetting.FileFormatCreate.Replace(".", "\\.").Replace("[", "\\[").Replace("]", "\\]").Replace(
                        "{Database}", "(?<Database>.*)").Replace("{Schema}", "(?<Schema>.*)").Replace(
                        "{Object Name}", "(?<ObjectName>.*)");

                Regex reg = new Regex(regexStr, RegexOptions.Compiled);

                var match = reg.Match(Path.GetFileNameWithoutExtension(filePath));

                if (match.Success)
                {
                    var db = match.Groups["Database"].Value;
                    var sc = match.Groups["Schema"].Value;
                    var ob = match.Groups["ObjectName"].Value;

                    // SQL Server puts the database in the first segment and appends the schema
                    // after a double slash; other connection types put the schema in that first
                    // segment.
                    var url = conn.TypeTrlPath + toadType + "/" + TrlParser.Encode(conn.Type == "SqlServer" ? db : sc) + "/" + TrlParser.Encode(ob);
                    if (conn.Type == "SqlServer")
                    {
                        url = url + "//" + TrlParser.Encode(sc);
                    }
                    result = new NotInViewTrl(url, conn);
                }
            }
            catch (Exception ex)
            {
                // Any failure while building or matching the pattern is reported and leaves result
                // null, so the fallback below still produces a TRL.
                NotificationManager.PreProcessException(new FormatException(string.Format("Unable to parse file {0} using pattern \"{1}\"", filePath, manager.Setting.ProjectSetting.FileFormatCreate), ex));
            }

            if (result == null)
            {
                result = new NotInViewTrl(conn.TypeTrlPath + "VCNEWFILE/UNKNOWN/" + TrlParser.Encode(filePath), conn);
            }
            result._manager = manager;
            result._repositoryFilePath = filePath;

            return result;
        }

        public string Source
        {
            get
            {
                string result;

                // Returns null once the file has been removed from disk.
                if (File.Exists(GetRepositoryFilePath()))
                {
                    result = File.ReadAllText(GetRepositoryFilePath());
                }
                else
                {
                    result = null;
                }

                return result;
            }
        }

        string ITrlSource.RecreateSource
        {
            get
            {
                return this.Source;
            }
        }

        bool ITrlExpandable.IsExpandable
        {
            get
            {
                return false;
            }
        }

        internal string GetRepositoryFilePath()
        {
            return _repositoryFilePath;
        }
    }
}
