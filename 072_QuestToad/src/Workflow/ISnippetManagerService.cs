/*
 * Contract for a snippet store with a settable directory: it adds an activity under a name,
 * removes a Snippet, refreshes, and reports whether a name exists. The branch designer checks
 * SnippetExists before it calls AddSnippet.
 */
using System.ComponentModel.Design.Serialization;

using System.Workflow.Runtime.Hosting;
using System.Workflow.ComponentModel;
using System.Xml.Serialization;

using ActiproSoftware.SyntaxEditor;

using Quest.Toad.Editor;
using Quest.Toad.Gui.Dialogs;

namespace Quest.Toad.Workflow
{
    #region ISnippetManagerService
    public interface ISnippetManagerService
    {
        string SnippetsDirectory
        {
            get;
            set;
        }

        void AddSnippet(Activity activity, string snippetName);
        void RemoveSnippet(Snippet snippet);
        void RefreshSnippets();
        bool SnippetExists(string snippetName);
    }
    #endregion

}
