using System;
using Quest.Toad.Db;

namespace Quest.DataCompare.UI
{
    public delegate void ScriptMyGeneratedEventHandler(object sender, ScriptMyGeneratedEventArgs e);

    /// <summary>
    /// A sync script was written: its text and the program's connection to the destination (null if none).
    /// </summary>
    public class ScriptMyGeneratedEventArgs : EventArgs
    {
        public string ScriptText { get; set; }
        public IConnection Connection { get; set; }
    }
}
