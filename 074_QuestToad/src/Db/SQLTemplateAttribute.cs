using System;

namespace Quest.Toad.Db
{
    /// <summary>
    /// Documents the statement a static Sql field holds (its Init method registers it): what it
    /// does, for which database and version, and its text.
    /// </summary>
    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public sealed class SQLTemplateAttribute : Attribute
    {
        public SQLTemplateAttribute(string description, string database, string category, string templateDatabase, string version, string sql)
        {
        }
    }
}
