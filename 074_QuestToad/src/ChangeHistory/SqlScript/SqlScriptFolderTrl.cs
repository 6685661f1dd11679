/*
 * Represents a folder node in the change-history tree for SQL scripts. The constructor takes the
 * display name from the last segment of the location and the description from the scheme path.
 * GetTrls lists the folder's direct, non-deleted children, taken from the version-control
 * repository manager. When the manager is missing or fails, the folder shows an empty child list
 * instead of raising an error.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Quest.Toad.Trl;
using Quest.Toad.Db;
using Quest.Toad.VersionControl;

namespace Quest.Toad.ChangeHistory.SqlScript
{
    public sealed class SqlScriptFolderTrl : BaseTrl, ITrlImages, ITrlList, ITrlChangeHistory, ITrlExpandable
    {
        public SqlScriptFolderTrl(ITrlParser parser, IConnection connection)
            : base(parser, connection)
        {
            // The backward search starts at Length - 2, so the final character is skipped. For
            // "a/b/folder/" it finds the slash at index 3, and Name becomes "folder". With no
            // earlier slash, Name is left unset.
            int index = Location.LastIndexOf('/', Location.Length - 2);
            if (index >= 0)
                Name = TrlParser.Decode(Location.Substring(index + 1, Location.Length - index - 2));
            Description = TrlParser.Decode(SqlScriptScheme.GetPath(this));
        }

        public SqlScriptFolderTrl(string location, IConnection connection) : 
            this(new TrlParser(location), connection)
        {
        }

        #region ITrlImages members

        public int ImageIndex
        {
            get { return 36; }
        }

        public int SelectedImageIndex
        {
            get { return ImageIndex; }
        }

        public int StateImageIndex
        {
            get { return -1; }
        }

        #endregion

        #region ITrlList members

        public TrlCollection GetTrls()
        {
            List<Quest.Toad.VersionControl.IDatabaseObject> objects = null;

            RepositoryManager manager = RepositoryManager.GetManager(this, true);
            if (manager != null)
            {
                // A VersionControlException from the repository is swallowed, and the folder then
                // shows no children.
                try
                {
                    objects = manager.GetHandledObjects(this);
                }
                catch (Quest.VersionControl.Common.VersionControlException)
                {
                }
            }

            if (objects == null)
                objects = new List<Quest.Toad.VersionControl.IDatabaseObject>();

            TrlCollection subTrls = new TrlCollection();

            foreach (Quest.Toad.VersionControl.IDatabaseObject obj in objects)
            {
                if (obj.Deleted)
                    continue;

                ITrl subTrl = obj.Trl;
                // Only the part after this folder's location is searched for a slash, and a
                // trailing slash is not counted. Under "x/f/", both "x/f/t.sql" and "x/f/sub/" are
                // kept, but "x/f/sub/t.sql" is not. The prefix itself is never compared.
                int length = subTrl.Location.Length - Location.Length;
                if (subTrl.Location.EndsWith(@"/"))
                    length--;

                if (subTrl.Location.IndexOf('/', Location.Length, length) < 0)
                    subTrls.Add(subTrl);
            }

            return subTrls;
        }

        #endregion

        #region ITrlChangeHistory members

        public bool OnlyInChangeHistoryProject
        {
            get { return true; }
        }

        #endregion

        #region ITrlExpandable members

        public bool IsExpandable
        {
            get { return true; }
        }

        #endregion
    }
}
