/*
 * Class-only attribute that stores one integer, set in the constructor and read through the
 * read-only ToolBoxOrder property.
 */
using System;

namespace Quest.Toad.Workflow {
    [AttributeUsage(AttributeTargets.Class)]
    public class ToolBoxOrderAttribute : Attribute {
        private readonly int _toolBoxOrder;
        public ToolBoxOrderAttribute(int toolBoxOrder) {
            _toolBoxOrder = toolBoxOrder;
        }
        public int ToolBoxOrder {
            get { return _toolBoxOrder; }
        }
    }
}
