/*
 * Carries one fixed, localized message and no other data, so callers can catch it separately from
 * other BaseException types.
 */
using Quest.Toad.Exceptions;
using Quest.Toad.Util;

namespace Quest.Toad.ImportExport
{
    /// <summary>The user stopped the import.</summary>
    public sealed class ImportCancelException : BaseException
    {
        public ImportCancelException() : base(Global.GetString(typeof(ImportCancelException), "The import was cancelled.")) { }
    }
}
