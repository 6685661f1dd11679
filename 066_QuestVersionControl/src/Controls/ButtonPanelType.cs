/*
 * Button sets a button panel can show, such as OkCancel used by the password dialog. Each set has
 * a Help variant, and most have an Expand-prefixed variant.
 */
namespace Quest.VersionControl.Controls {
	public enum ButtonPanelType {
		Ok,
		OkHelp,
		OkCancel,
		OkCancelHelp,
		Cancel,
		CancelHelp,
		OkCancelApply,
		OkCancelApplyHelp,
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
		Custom,	
	}
}
