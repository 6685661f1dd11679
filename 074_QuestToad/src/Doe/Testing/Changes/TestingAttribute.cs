/*
 * Attribute that marks a member as an identifier and can name a comparison method; both values can
 * be changed after construction.
 */
using System;

namespace Quest.Toad.Doe.Testing.Changes
{
    public class TestingAttribute : Attribute
    {
        public TestingAttribute(bool identifier = false)
        {
            IsIdentifier = identifier;
        }
        public TestingAttribute(string methodName, bool identifier = false)
        {
            IsIdentifier = identifier;
            CompareMethod = methodName;
        }


        public bool IsIdentifier
        {
            get;
            set;
        }
        /// <summary>
        /// Stays null when the constructor without a method name is used.
        /// </summary>
        public string CompareMethod
        {
            get;
            set;
        }
    }
}
