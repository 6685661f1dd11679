using System;
using System.Windows.Forms;

namespace Quest.Toad.Gui.FolderBrowser
{
    /// <summary>
    /// The dialog that picks a folder, on the framework's folder browser. Remote shares, an edit
    /// box and computer or printer browsing are asked for as options; the framework's dialog
    /// offers what it offers.
    /// </summary>
    public sealed class FolderBrowser : IDisposable
    {
        private readonly FolderBrowserDialog dialog = new FolderBrowserDialog();

        public bool NoNewFolderButton
        {
            get { return !dialog.ShowNewFolderButton; }
            set { dialog.ShowNewFolderButton = !value; }
        }

        public string Title
        {
            get { return dialog.Description; }
            set { dialog.Description = value; }
        }

        public bool ShowRemoteShares { get; set; }

        public bool ShowEditBox { get; set; }

        public bool BrowseForComputer { get; set; }

        public bool BrowseForPrinter { get; set; }

        /// <summary>The folder selected when the dialog opens.</summary>
        public string InitialPath { get; set; }

        public string SelectedPath
        {
            get { return dialog.SelectedPath; }
        }

        public DialogResult ShowDialog()
        {
            if (!string.IsNullOrEmpty(InitialPath))
                dialog.SelectedPath = InitialPath;
            return dialog.ShowDialog();
        }

        public void Dispose()
        {
            dialog.Dispose();
        }
    }
}
