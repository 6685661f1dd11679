/*
 * Links key columns of a parent FastTable to the same number of key columns in a child FastTable.
 * GetView turns one parent row into a FastView over the child table, restricted to the child
 * values that match that row's parent keys.
 */
namespace Quest.FastData
{
    public sealed class FastRelation
    {
        private string name;

        private readonly FastTable parentTable;
        private readonly FastColumn[] parentColumns;

        private readonly FastTable childTable;
        private readonly FastColumn[] childColumns;

        public FastRelation(string name, FastTable parentTable, FastColumn[] parentColumns,
                            FastTable childTable, FastColumn[] childColumns)
        {
            // Both column lists must be non-empty and of equal length, since GetView pairs them by
            // position; for example, two parent columns with one child column throw here.
            if (parentColumns.Length != childColumns.Length || parentColumns.Length == 0)
            {
                throw new FastDataException("Invalid column specification of relation");
            }

            this.name = name;
            this.parentTable = parentTable;
            this.parentColumns = parentColumns;
            this.childTable = childTable;
            this.childColumns = childColumns;
        }

        /// <summary>
        /// Name is the only member that can change after construction; the tables and column arrays
        /// are readonly.
        /// </summary>
        public string Name
        {
            get { return name; }
            set
            {
                name = value;
            }
        }

        public FastTable ParentTable
        {
            get
            {
                return parentTable;
            }
        }

        /// <summary>
        /// Returns the very array given to the constructor, not a copy, so changes to its elements
        /// affect this relation.
        /// </summary>
        public FastColumn[] ParentColumns
        {
            get
            {
                return parentColumns;
            }
        }

        public FastTable ChildTable
        {
            get
            {
                return childTable;
            }
        }

        public FastColumn[] ChildColumns
        {
            get
            {
                return childColumns;
            }
        }

        /// <summary>
        /// Pairs the i-th child column with the i-th parent column. Example: if the child key is at
        /// position 2 of the child table and the parent row holds 17 in the paired parent column,
        /// the view gets columns {2} and values {17}.
        /// </summary>
        public FastView GetView(FastRow sourceRow)
        {
            var columns = new int[childColumns.Length];
            var values = new object[parentColumns.Length];

            for (int i = 0; i < columns.Length; i++)
            {
                int index = childTable.Columns.IndexOf(childColumns[i]);
                // A child column passed to the constructor is not checked against the child table
                // until a view is built, so a mismatch surfaces only here.
                if (index < 0)
                {
                    throw new FastDataException(string.Format("Destination column {0} not part of destination table in view", childColumns[i].ColumnName));
                }
                columns[i] = index;
                values[i] = sourceRow[parentColumns[i]];
            }

            var view = new FastView(childTable, columns, values);
            return view;
        }
    }
}
