namespace Quest.QP5 {
    /// <summary>
    /// What the engine keeps quiet about when it starts (Shell.Init); PIF_NONE keeps nothing quiet.
    /// </summary>
    public enum ParseInfoQuietFlag {
        PIF_NONE = 0
    }
}
