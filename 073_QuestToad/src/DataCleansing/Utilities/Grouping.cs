/*
 * Serializable pair of strings, a group expression and its value, each starting empty and read or
 * written through plain properties.
 */
using System;

namespace Quest.Toad.DataCleansing.Utilities
{
    [Serializable]
    public class Grouping
    {
        string groupExpression = string.Empty;
        string groupValue = string.Empty;
        public Grouping()
        { }


        public string GroupExpression
        {
            get { return groupExpression; }
            set { groupExpression = value; }
        }

        public string GroupValue
        {
            get { return groupValue; }
            set { groupValue = value; }
        }
    }
}
