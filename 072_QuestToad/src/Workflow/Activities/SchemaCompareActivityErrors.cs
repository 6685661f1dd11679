namespace Quest.Toad.Workflow.Activities
{
    /// <summary>
    /// Error numbers of a schema compare step's validation errors; the entry control places each
    /// error beside its field by number.
    /// </summary>
    public enum SchemaCompareActivityErrors
    {
        NoProject = 100,
        NotStructuredProject = 200,
        InvalidFileName = 300,
        Suffix = 400,
        MacroInDetailFilePathOnly = 500,
        InvalidOutputFileType = 600,
        InvalidScript = 700
    }
}
