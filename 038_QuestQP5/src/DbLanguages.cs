namespace Quest.QP5 {
    /// <summary>
    /// Dialect offsets added to Language.LANG_SQL when a shell is made; DB_TD is the
    /// cross-connection dialect (Language.DataHub).
    /// </summary>
    public enum DbLanguages {
        DB_TD = Language.DataHub
    }
}
