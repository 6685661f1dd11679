/*
 * Possible results of parsing an ActiveX script: success, or one of three failures.
 */
namespace Quest.DBAdmin.MsSql.SqlNsJM.PL.JobStep {
    public enum ActiveXParseResult
    {
        Successful,
        ScriptControlLibraryIsNotInstalled,
        ScriptLanguageIsNotInstalled,
        SyntaxError
    }
}
