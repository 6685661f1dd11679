using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Workflow.ComponentModel.Design;

namespace Quest.Toad.Workflow
{
    /// <summary>
    /// Toolbox item of a saved template: the toolbox builds it with the template's activity type
    /// and the snippet, and dropping it creates the activity the snippet loads.
    /// </summary>
    [Serializable]
    public sealed class SnippetToolboxItem : ActivityToolboxItem
    {
        [NonSerialized]
        private Snippet snippet;

        public SnippetToolboxItem(Type activityType, Snippet snippet)
            : base(activityType)
        {
            this.snippet = snippet;
        }

        protected override IComponent[] CreateComponentsCore(IDesignerHost host)
        {
            if (snippet == null)
            {
                return base.CreateComponentsCore(host);
            }
            return new IComponent[] { snippet.Load() };
        }
    }
}
