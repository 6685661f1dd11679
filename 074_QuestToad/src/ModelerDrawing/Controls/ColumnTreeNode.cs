/*
 * Tree node that shows a model column, and keeps the column it was built from along with a focus
 * flag.
 */
using System;

using Quest.Toad.ModelerDrawing.DrawingControls;

namespace Quest.Toad.ModelerDrawing.Controls
{
    public class ColumnTreeNode:System.Windows.Forms.TreeNode
    {
        private ColumnObject column;

        public ColumnTreeNode(string text)
            : base(text)
        {
            // Name is the node's key, so the node can be found by its text.
            this.Name = text;
        }

        public ColumnTreeNode()
            : base()
        {
        }

        public ColumnTreeNode(ColumnObject column) : this()
        {
            this.column = column;

            string text;
            
            // Columns whose first category is "Calculated Fields" show their alias and others show
            // their name; the same text becomes both the label and the key.
            if (column.Categories != null && column.Categories.Length > 0 && column.Categories[0].Equals("Calculated Fields"))
            {
                text = column.Alias;
            }
            else
            {
                text = column.Name;
            }

            Text = text;
            Name = text;
            Checked = column.Checked;
        }

        public ColumnObject Column
        {
            get { return column; }
        }

        public bool IsFocused { get; set; }
    }
}
