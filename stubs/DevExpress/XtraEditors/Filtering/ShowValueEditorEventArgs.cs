// Stand-in for DevExpress: the editor a filter control shows for a condition's value; a handler may give its own.
using System;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors.Filtering
{
    public class ShowValueEditorEventArgs : EventArgs
    {
        public ShowValueEditorEventArgs(ClauseNode node, RepositoryItem repositoryItem) { CurrentNode = node; RepositoryItem = repositoryItem; }

        public ClauseNode CurrentNode { get; }
        public RepositoryItem RepositoryItem { get; }
        public RepositoryItem CustomRepositoryItem { get; set; }
    }

    public delegate void ShowValueEditorEventHandler(object sender, ShowValueEditorEventArgs e);
}
