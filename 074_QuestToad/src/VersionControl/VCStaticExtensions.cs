/*
 * Extension methods that give any TRL version control behaviour by delegating to its
 * RepositoryManager: its script text, its status, its display name and the manager itself. A TRL
 * without a manager is reported as not controlled.
 */
using System;
using System.IO;
using System.Linq;
using Quest.Toad.Trl;
using Quest.Toad.VersionControl.SqlScript;

namespace Quest.Toad.VersionControl
{
    internal static class VCStaticExtensions
    {
        public static string VCGetDbScript(this ITrl trl)
        {
            if (trl == null) throw new ArgumentNullException("trl");

            // Relies on GetDbScripts returning at least one entry for a single TRL, because First
            // throws on an empty result.
            return RepositoryManager.GetDbScripts(new[] { trl })
                .First().Value;
        }

        public static VersionControlStatus VCGetStatus(this ITrl trl)
        {
            if (trl == null) throw new ArgumentNullException("trl");

            RepositoryManager manager = trl.VCGetManager();

            return manager == null ? VersionControlStatus.NotControlled : manager.GetTrlStatus(trl);
        }

        public static string VCGetDisplayName(this ITrl trl)
        {
            return VCGetDisplayName(trl, true);
        }

        public static string VCGetDisplayName(this ITrl trl, bool withSchema)
        {
            if (trl == null) throw new ArgumentNullException("trl");

            if (trl.Parser.Type == "SQL")
            {
                // SQL script items show as a path: DatabaseObject joined with each Extra segment.
                // For example, scripts plus sub gives scripts\sub on Windows, and the extension is
                // forced to .sql for SqlScriptTrl.
                string result = trl.Parser.DatabaseObject;
                if (trl.Parser.Extra != null)
                {
                    foreach (var extra in trl.Parser.Extra)
                    {
                        result = Path.Combine(result, extra);
                    }
                }
                if (trl is SqlScriptTrl)
                {
                    result = Path.ChangeExtension(result, "sql");
                }
                return result;
            }
            else
            {
                switch (trl.Connection.Type)
                {
                    case "SqlServer":
                        // On SQL Server the prefix is the database taken from the second Extra
                        // element, so Sales and Orders give Sales.Orders; withSchema false drops
                        // that prefix.
                        string db = trl.Parser.Extra != null && trl.Parser.Extra.Length > 1 ? trl.Parser.Extra[1] : null;
                        if (db == null && trl.Parser.DatabaseObject == null)
                        {
                            return trl.Parser.Schema;
                        }
                        return (db != null && withSchema != false ? db + "." : string.Empty) + trl.Parser.DatabaseObject;

                    default:
                        var owner = trl.Parser.Schema;
                        // With neither owner nor object name this returns null.
                        if (owner == null && trl.Parser.DatabaseObject == null)
                        {
                            return owner;
                        }
                        return (owner != null && withSchema != false ? owner + "." : string.Empty) + trl.Parser.DatabaseObject;
                }
            }
        }

        public static RepositoryManager VCGetManager(this ITrl trl)
        {
            if (trl == null) return null;

            return RepositoryManager.GetManager(trl, true);
        }
    }
}
