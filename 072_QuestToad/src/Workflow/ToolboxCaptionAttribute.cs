/*
 * Attribute, allowed once per class or interface and inherited by subclasses, that pairs a type
 * with a caption name such as "Pause" for the toolbox; CaptionTypeName returns that name.
 */
using System;

namespace Quest.Toad.Workflow
{
    /// <summary>
    /// Caption shown for an activity in the toolbox
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface, AllowMultiple = false, Inherited = true)]
    internal class ToolboxCaptionAttribute : Attribute
    {
        private Type captionType;
        private string captionTypeName;

        public ToolboxCaptionAttribute(Type captionType, string captionTypeName)
        {
            this.captionType = captionType;
            this.captionTypeName = captionTypeName;
        }

        public string CaptionTypeName
        {
            get { return this.captionTypeName; }
        }
    }
}
