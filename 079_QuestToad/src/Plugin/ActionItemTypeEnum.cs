/*
 * Kinds of action item: button, text, edit, check, two combo box kinds, and toggle.
 */
namespace Quest.Toad.Plugin
{
	public enum ActionItemTypeEnum
	{
		Button,
		Text,
		Edit,
		Check,
		ComboBox,
		ComboBoxEdit,
		Toggle
	}
}
