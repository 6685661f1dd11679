/*
 * Kinds of project item, from projects and folders to connections and views.
 */
namespace Quest.Toad.ProjectManager
{
    public enum ProjectItemType
    {
        Project,
        Folder,
        Directory,
        File,
        Url,
        ToDoList,
        ToDoItem,
		Trl,
        Connection,
        ToadView
    }
}
