using System;

namespace Quest.Toad.Filter
{
    /// <summary>
    /// The SQL literal an enum value of a filter stands for, such as "'BTREE'".
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class SqlLiteralAttribute : Attribute
    {
        private readonly string literal;

        public SqlLiteralAttribute(string literal)
        {
            this.literal = literal;
        }

        public string Literal
        {
            get { return literal; }
        }
    }
}
