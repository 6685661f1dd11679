/*
 * Exposes a SQL script stored in version control as a tree item whose comment and text come from
 * the repository rather than from a database. Comment and Source each get a RepositoryManager for
 * this item and look up the object it handles. Comment reads the newest history entry. Source
 * reads either that entry's script or the working-copy file, depending on SourceIsLocalCopy.
 * GetTrls gives the item exactly one child, built by ScriptControl.CreateTrl.
 */
using System.Collections.Generic;
using System.IO;
using Quest.Toad.Db;
using Quest.Toad.Dov;
using Quest.Toad.Gui;
using Quest.Toad.Trl;
using Quest.Toad.VersionControl;

namespace Quest.Toad.ChangeHistory.SqlScript
{
    public sealed class SqlScriptTrl : ObjectTrl, ITrlChangeHistory, ITrlComment, ITrlSource, ITrlExpandable
    {
        /// <summary>
        /// Backing field for SourceIsLocalCopy. It starts false, so Source reads the last revision
        /// until a caller sets it.
        /// </summary>
        private bool sourceIsLocalCopy;
        public SqlScriptTrl(TrlParser parser, IConnection conn) : base(parser, conn)
        {
            this.ImageIndex = 290;

            // Only the parser constructor sets Description, decoding the path that SqlScriptScheme
            // extracts from this item; the string constructor leaves it to the base class.
            Description = TrlParser.Decode(SqlScriptScheme.GetPath(this));
        }

        public SqlScriptTrl(string trl, IConnection conn) : base(trl, conn)
        {
            ImageIndex = 290;
        }

        #region ITrlChangeHistory implementation

        public bool OnlyInChangeHistoryProject
        {
            get
            {
                return true;
            }
        }
        #endregion

        #region ITrlComment implementation

        public string Comment
        {
            get
            {
                RepositoryManager vcm = RepositoryManager.GetManager(this, true);
                if (vcm != null)
                {
                    IDatabaseObject dbObject = vcm.GetHandledObject(this);
                    if (dbObject != null)
                    {
                        // One entry is requested and index 0 is taken as the latest revision; a
                        // missing manager, object or history all yield a null comment.
                        List<IDatabaseObjectHistory> historyList = dbObject.GetHistory(1);
                        if (historyList != null && historyList.Count > 0)
                        {
                            return historyList[0].Comment;
                        }
                    }
                }
                return null;
            }
        }

        #endregion

        #region ITrlSource implementation

        /// <summary>
        /// When true, Source reads the script from the local working copy instead of the last revision.
        /// </summary>
        public bool SourceIsLocalCopy
        {
            get { return this.sourceIsLocalCopy; }
            set { this.sourceIsLocalCopy = value; }
        }

        /// <summary>
        /// Returns the script of the last revision, or the local working copy when SourceIsLocalCopy is set.
        /// </summary>
        public string Source
        {
            get
            {
                RepositoryManager vcm = RepositoryManager.GetManager(this, true);
                if (vcm != null)
                {
                    IDatabaseObject dbObject = vcm.GetHandledObject(this);
                    if (dbObject != null)
                    {
                        string path = null;
                        string revision;
                        if (this.sourceIsLocalCopy)
                        {
                            // GetTrlLocation fills path with the working-copy location. When it
                            // returns false, an empty string is returned, which lets callers tell
                            // "no local file" apart from the null of "no manager or object".
                            if (vcm.GetTrlLocation(this, out revision, out path, false))
                            {
                                return File.ReadAllText(path);
                            }
                            return string.Empty;
                        }
                        else
                        {
                            List<IDatabaseObjectHistory> historyList = dbObject.GetHistory(1);
                            // An empty history falls through to the null at the end.
                            if (historyList.Count > 0)
                            {
                                return historyList[0].CreateScript;
                            }
                        }
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Returns exactly the same text as Source, so it follows SourceIsLocalCopy as well.
        /// </summary>
        public string RecreateSource
        {
            get { return this.Source; }
        }

        public bool IsExpandable
        {
            get { return false; }
        }
        #endregion

        public override TrlCollection GetTrls()
        {
            return new TrlCollection(new ITrl[] { ScriptControl.CreateTrl(this) });
        }
    }
}
