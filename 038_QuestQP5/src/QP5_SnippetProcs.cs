namespace Quest.QP5 {
    /// <summary>
    /// Operation codes of the native QP5Proc16 entry point; stubs/QP5/qp5.c uses the same numbers.
    /// </summary>
    internal enum QP5_SnippetProcs {
        QP5_SNIPPET_GET_COL_NO = 4500,
        QP5_SNIPPET_GET_LINE_NO = 4501,
        QP5_SNIPPET_GET_OFFSET = 4502,
        QP5_SNIPPET_GET_SIZE = 4503,
        QP5_SNIPPET_GET_TEXT = 4504,
        QP5_SNIPPET_NEXT_SNIPPET = 4505
    }
}
