namespace Quest.QP5 {
    /// <summary>
    /// Opaque native handle type; only pointers to it are passed.
    /// </summary>
    public struct QP5S_MESSAGE {
    }
}
