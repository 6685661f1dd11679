/*
 * Holds the state for one comparison: the parent TestObjectChanges, the reflected property being
 * compared, a fallback compare delegate, and three object lists for added, removed and changed
 * entries. The class does no work itself. Every member can be replaced through its setter, so
 * callers may swap in or share lists.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

using Quest.Toad.Doe.Testing.Scripting;

namespace Quest.Toad.Doe.Testing.Changes
{
    public class TestCompareContext
    {
        private List<Object> added = new List<Object>();
        private List<Object> removed = new List<Object>();
        private List<Object> changed = new List<Object>();
        private TestObjectChanges parent;
        private PropertyInfo propertyInfo;
        /// <summary>
        /// The delegate receives the parent changes object and two values.
        /// </summary>
        private Action<TestObjectChanges, Object, Object> defaultCompareMethod;

        /// <summary>
        /// The constructor leaves the three lists alone, so each new context starts with its own
        /// separate empty lists.
        /// </summary>
        public TestCompareContext(Action<TestObjectChanges, Object, Object> defaultCompareMethod, TestObjectChanges parent, PropertyInfo propertyInfo)
        {
            this.propertyInfo = propertyInfo;
            this.parent = parent;
            this.defaultCompareMethod = defaultCompareMethod;
        }

        public TestObjectChanges Parent
        {
            get { return parent; }
            set { this.parent = value; }
        }

        public Action<TestObjectChanges, Object, Object> DefaultCompareMethod
        {
            get { return defaultCompareMethod; }
            set { defaultCompareMethod = value; }
        }

        public PropertyInfo PropertyInfo
        {
            get { return propertyInfo; }
            set { this.propertyInfo = value; }
        }

        public List<Object> Added
        {
            get { return added; }
            set { added = value; }
        }

        public List<Object> Changed
        {
            get { return changed; }
            set { changed = value; }
        }

        public List<Object> Removed
        {
            get { return removed; }
            set { removed = value; }
        }
    }
}
