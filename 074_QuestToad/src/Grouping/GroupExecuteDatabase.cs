/*
 * Wraps a database name as a group-execution target; the name is fixed at construction and is also
 * its display text.
 */
namespace Quest.Toad.Grouping
{
    sealed class GroupExecuteDatabase : IGroupExecuteTarget
    {
        private string name;

        public string Name
        {
            get { return name; }
        }

        public GroupExecuteDatabase(string name)
        {
            this.name = name;
        }


        public override string ToString()
        {
            return Name;
        }
    }
}
