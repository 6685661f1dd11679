namespace Quest.Toad.Controls
{
	/// <summary>
	/// Button layouts of ButtonPanelControl. Expand layouts add the expand button to the plain
	/// layout of the same name; names ending in Help add a Help button.
	/// </summary>
	public enum ButtonPanelType
	{
		Ok,
		OkHelp,
		OkCancel,
		OkCancelHelp,
		Cancel,
		CancelHelp,
		OkCancelApply,
		OkCancelApplyHelp,
		SendToEditorOkCancelHelp,
		ClearOkCancelHelp,
		RetryAbort,
		RetryAbortHelp,
		YesNo,
		YesNoHelp,
		YesNoCancel,
		YesNoCancelHelp,
		ExpandOk,
		ExpandOkCancel,
		ExpandOkCancelHelp,
		ExpandCancel,
		ExpandCancelHelp,
		ExpandOkCancelApply,
		ExpandOkCancelApplyHelp,
		ExpandRetryAbort,
		ExpandRetryAbortHelp,
		ExpandYesNo,
		ExpandYesNoHelp,
		ExpandYesNoCancel,
		ExpandYesNoCancelHelp,
		Custom
	}
}
