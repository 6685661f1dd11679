namespace Quest.Toad.Gui
{
    /// <summary>
    /// Edit control for opening files.
    /// </summary>
    public interface IEditControlOpen
    {
        /// <summary>
        /// Opens the file in the edit control.
        /// </summary>
        /// <param name="file">File name. It can be local file path or trl.</param>
        void DoFileOpen(string file);
    }
}
