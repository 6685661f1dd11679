namespace Quest.QP5 {
    /// <summary>
    /// Operation codes of the native QP5Proc16 entry point; stubs/QP5/qp5.c uses the same numbers.
    /// </summary>
    internal enum QP5_PieceProcs {
        QP5_PIECE_NEXT_PIECE = 4000
    }
}
