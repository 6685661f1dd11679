namespace Quest.QP5 {
    /// <summary>
    /// Operation codes of the native QP5Proc16 entry point; stubs/QP5/qp5.c uses the same numbers.
    /// </summary>
    internal enum QP5_ChunkProcs {
        QP5_CHUNK_PARSE_INFO_BUILD_FLAG = 3000,
        QP5_CHUNK_REQ_PARSE_INFO_VERSION = 3001
    }
}
