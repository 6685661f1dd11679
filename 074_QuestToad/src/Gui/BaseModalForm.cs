namespace Quest.Toad.Gui
{
	/// <summary>
	/// Base of the forms that are only shown modally.
	/// </summary>
	public class BaseModalForm : BaseDialogForm
	{
	}
}
