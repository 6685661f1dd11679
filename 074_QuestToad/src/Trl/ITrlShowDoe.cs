/*
 * An item type that shows a dialog for an array of items and an action type, returning the
 * dialog's DialogResult.
 */
using System.Windows.Forms;
using Quest.Toad.Doe.Base;
using Quest.Toad.Doe.Components;

namespace Quest.Toad.Trl
{
	public interface ITrlShowDoe : ITrlType
	{
		DialogResult Show(object oSender, ITrl[] aitrls, EnumActionType enumActionType, DoeCustomTagArgs doeCustomTagArgs);
	}
}
