/*
 * Adapts single-file version-control actions to the list-based provider interface. Each helper
 * wraps the file, and for check-out also its revision, in one-element lists and calls the
 * provider. It then insists on exactly one result and throws InvalidOperationException otherwise.
 */
namespace Quest.VersionControl.Common
{
    using System;
    using System.Collections.Generic;

    public static class VersionControlUtil
    {
        /// <summary>
        /// Activator needs a public parameterless constructor, and a type that does not implement
        /// IVersionControlProvider fails at the cast with InvalidCastException.
        /// </summary>
        public static IVersionControlProvider CreateProvider(Type type)
        {
            return (IVersionControlProvider)Activator.CreateInstance(type);
        }

        public static IRevisionInfo CheckOut(IVersionControlProvider provider, string folder, string file, IRevisionInfo revision, IActionOptions options)
        {
            List<string> files = new List<string>();
            files.Add(file);
            List<IRevisionInfo> revisions = new List<IRevisionInfo>();
            revisions.Add(revision);
            // The revisions list parallels files by position; the list the provider returns
            // replaces it and must hold exactly one entry.
            revisions = provider.CheckOut(folder, files, revisions, options);
            if (revisions.Count != 1)
            {
                throw new InvalidOperationException("Should have 1 revision returned");
            }
            return revisions[0];
        }

        public static IRevisionInfo CheckIn(IVersionControlProvider provider, string folder, string file, IActionOptions options)
        {
            List<string> files = new List<string>();
            files.Add(file);
            List<IRevisionInfo> revisions = provider.CheckIn(folder, files, options);
            if (revisions.Count != 1)
            {
                throw new InvalidOperationException("Should have 1 revision returned");
            }
            return revisions[0];
        }

        public static IRevisionInfo Add(IVersionControlProvider provider, string folder, string file, IActionOptions options)
        {
            List<string> files = new List<string>();
            files.Add(file);
            List<IRevisionInfo> revisions = provider.Add(folder, files, options);
            if (revisions.Count != 1)
            {
                throw new InvalidOperationException("Should have 1 revision returned");
            }
            return revisions[0];
        }
    }
}
