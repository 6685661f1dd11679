namespace Quest.QP5 {
    /// <summary>
    /// Each member's value equals its version number, so casting the enum to int gives the format
    /// version directly.
    /// </summary>
    public enum ParseInfoVersion {
        v32 = 32,
        v33 = 33
    }
}
