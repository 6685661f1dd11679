namespace Quest.Compare.Schema.Common.PlInterfaces
{
    /// <summary>
    /// There are only two states, with no partial or mixed value.
    /// </summary>
    public enum CheckStatus { None, Checked,
    // Other spellings: checked for synchronisation (the standard state) or skipped.
    CHECK_CHECKED = Checked, CheckStatus_Selected = Checked, chStandard = Checked,
    chSkipped = None
    };
}
