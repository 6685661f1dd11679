using System;
using System.Collections.Generic;
using System.Workflow.ComponentModel;

namespace Quest.Toad.Workflow.Activities
{
    /// <summary>
    /// The find-and-replace entries of one step, in order; the editors reach the step through
    /// OwningActivity (each entry's Parent is the list).
    /// </summary>
    [Serializable]
    public sealed class FindAndReplaceDescriptionList : List<FindAndReplaceDescription>
    {
        [NonSerialized]
        private Activity owningActivity;

        public Activity OwningActivity
        {
            get { return owningActivity; }
            set { owningActivity = value; }
        }

        public new void Add(FindAndReplaceDescription item)
        {
            item.Parent = this;
            base.Add(item);
        }

        public new void AddRange(IEnumerable<FindAndReplaceDescription> items)
        {
            foreach (FindAndReplaceDescription item in items)
            {
                Add(item);
            }
        }
    }
}
