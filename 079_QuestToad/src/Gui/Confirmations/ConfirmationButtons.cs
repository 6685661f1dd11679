namespace Quest.Toad.Gui.Confirmations
{
    /// <summary>
    /// Summary description for ConfirmationButtons.
    /// </summary>
    public enum ConfirmationButtons
    {
        /// <summary>
        /// The numbers are explicit so stored values keep their meaning; do not renumber.
        /// </summary>
        Ok =
            0,

        OkCancel =
            1,

        /// <summary>
        /// The Only* members offer just the named buttons.
        /// </summary>
        OnlyOkCancel =
            2,

        Cancel =
            3,

        RetryAbort =
            4,

        YesNo =
            5,

        YesNoCancel =
            6,

        OnlyYesNo =
            7,

        OnlyYesNoCancel =
            8,

        /// <summary>Single buttons, for ConfButtons built from several of them.</summary>
        Yes = 9,
        No = 10,
        NoYes = 11,
        CancelOk = 12,
        NoYesRemember = 13,
        NoDontAskYes = 14,
        YesNo_Question = 15,
        NoWithYes = 16,
        YesNoButtonsDefaultNo = 17,
        /// <summary>A message without a choice: OK only.</summary>
        None = 18,
        Null = None,
        OK = Ok,
        OKCancel = OkCancel,
        /// <summary>Yes and No; the form offers "Do not show this again" as for every kept confirmation.</summary>
        YesNoDontAskAgain = YesNo,
        YesNoRemember = YesNo,
        OKButton = Ok,
        OKOnly = Ok,
        /// <summary>A message closed with its one button.</summary>
        Close = Ok,
        YesOrNo = YesNo,
        SaveOrCancel = OkCancel
    }
}
