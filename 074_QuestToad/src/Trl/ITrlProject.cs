/*
 * A project container that lists its items, adds an ITrl, and copies, removes, renames and moves
 * items, a move placing an item before another.
 */
using Quest.Toad.ProjectManager;

namespace Quest.Toad.Trl
{
	public interface ITrlProject
	{
		ProjectItemCollection GetProjectItems();

		void RemoveItem(ProjectItem item);
		void MoveItem(ProjectItem item, ProjectItem insertBeforeItem);
		ProjectItem CopyFrom(ProjectItem originalItem);
		ProjectItem AddTrl(ITrl trl);
		void RenameItem(ProjectItem item, string newLabel);
	}
}
