using System;
using Quest.Toad.Db;
using Quest.Toad.Trl;
using System.IO;
using Quest.Toad.Util;
using Quest.Toad.Gui;

namespace Quest.Toad.Db.ScriptDebugger
{
    public sealed class ScriptTrl : BaseTrl, ITrlCode, ITrlSource
    {
        public const string ScriptType = "script";

        /// <summary>
        /// Holds either a rooted file path or the string form of an open document's Id. The
        /// Path.IsPathRooted check decides between the two throughout this class.
        /// </summary>
        private string path;
        private string type;
        private string editorText;

        private void UpdateName()
        {
            // A rooted path names a file, so the name is its file name: "C:\scripts\a.sql" gives
            // "a.sql". Any other path is taken as a document id, and if no open document matches,
            // Name is left as it was.
            if (Path.IsPathRooted(path))
                Name = Path.GetFileName(path);
            else
            {
                foreach (DocumentForm doc in Global.MainForm.Documents)
                {
                    if (doc.Id.ToString() == path)
                    {
                        this.Name = doc.DocumentCaption();
                        break;
                    }
                }
            }
        }


        #region ScriptTrl
        /// <summary>
        /// Create a new script TRL
        /// </summary>
        /// <param name="type"> The type of script </param>
        /// <param name="path">the path of the script</param>
        /// <param name="connection">the connection</param>
        public ScriptTrl(string type, string path, IConnection connection)
            : base(type + "://" + path, connection)
        {
            this.type = type;
            this.path = path;
            
            // UpdateName reads the path field, so it must run after the fields are assigned.
            UpdateName();
        }
        #endregion
        #region ScriptTrl
        /// <summary>
        /// Create a script TRL from its URL
        /// </summary>
        /// <param name="location">The URL</param>
        /// <param name="connection">The conneciton</param>
        public ScriptTrl(string location, IConnection connection)
            : base(location, connection)
        {
            int pos = location.IndexOf("://");
            this.type = location.Substring(0, pos);
            this.path = location.Substring(pos + 3);
            UpdateName();
        }
        #endregion

        #region FileNameOrId
        public string FileNameOrId
        {
            get { return path; }
        }
        #endregion

        #region Language
        public string Language
        {
            get { return type; }
        }
        #endregion


        #region CanDebugInformation
        /// <summary>
        /// Determines if the script is in debug mode
        /// </summary>
        /// <returns></returns>
        public bool CanDebugInformation()
        {
            // Returns true for every script, whatever its type or path.
            return true;
        }
        #endregion

        #region TextFromServer
        /// <summary>
        /// Gets the text from server.
        /// </summary>
        public string TextFromServer
        {
            get { return this.Source; }
            set { this.editorText = value; }
        }
        #endregion

        #region Source
        public string Source
        {
            get
            {
                // The file is read again on every access, so the result follows its current
                // contents. File.OpenText throws if the file is missing or unreadable.
                if (Path.IsPathRooted(path))
                {
                    using (StreamReader file = File.OpenText(path))
                    {
                        return file.ReadToEnd();
                    }
                }

                // Only a matching document that is an EditorForm yields text; a match that is some
                // other form keeps the search going.
                foreach (DocumentForm doc in Global.MainForm.Documents)
                {
                    if (doc.Id.ToString() == path)
                    {
                        Quest.Toad.Editor.EditorForm edit = doc as Quest.Toad.Editor.EditorForm;
                        if (edit != null)
                            return edit.EditorText;
                    }
                }
                
                // Returns an empty string, not null, when no editor document matches.
                return string.Empty;
            }
        }
        #endregion

        #region RecreateSource
        public string RecreateSource
        {
            get { return this.Source; }
        }
        #endregion
    }
}
