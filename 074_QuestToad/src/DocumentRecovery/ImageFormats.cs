namespace Quest.Toad.DocumentRecovery
{
    /// <summary>
    /// The kinds of document that can be recovered, as shown in the recovery list.
    /// </summary>
    public enum ImageFormats
    {
        SQLEditorDocument,
        QueryBuilder,
        ERDiagramDocument
    }
}
