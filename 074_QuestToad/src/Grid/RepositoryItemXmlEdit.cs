using DevExpress.XtraEditors.Repository;

namespace Quest.Toad.Grid
{
	/// <summary>
	/// The expanded (popup) editor of XML cells: a memo popup, told apart from the string one by
	/// its type.
	/// </summary>
	public class RepositoryItemXmlEdit : RepositoryItemMemoExEdit
	{
	}
}
