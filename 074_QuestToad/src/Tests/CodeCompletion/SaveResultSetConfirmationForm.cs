namespace Quest.Toad.Tests.CodeCompletion
{
    using System.IO;
    using System.Windows.Forms;
    using Quest.Toad.Util;

    /// <summary>
    /// Asks for the file that the completion list of a code completion test is saved to, in the
    /// test result folder of <see cref="ExecuteTest"/>.
    /// </summary>
    public static class SaveResultSetConfirmationForm
    {
        /// <summary>True with the file name when the tester saves the count items.</summary>
        public static bool SaveConfirm(out string fileName, int count)
        {
            fileName = null;
            using (SaveFileDialog dialog = new SaveFileDialog())
            {
                dialog.Title = Global.GetString(typeof(SaveResultSetConfirmationForm), "Save result set ({0} items)", count);
                dialog.Filter = "XML (*.xml)|*.xml";
                if (Directory.Exists(ExecuteTest.TestResultFolder))
                    dialog.InitialDirectory = ExecuteTest.TestResultFolder;
                if (dialog.ShowDialog(Global.MainForm) != DialogResult.OK)
                    return false;
                fileName = dialog.FileName;
                return true;
            }
        }
    }
}
