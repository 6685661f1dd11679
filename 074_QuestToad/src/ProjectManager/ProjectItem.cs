/*
 * Represents one entry in the project manager tree. An entry can be a TRL-addressed object, a
 * folder with child items, a to-do entry with text, due date and completion flag, or a connection
 * node. The TRL object is created lazily from the stored path through the Trl property, and
 * UnresolveTrl can drop it for a later rebuild. Because the resolved object is not serialized, the
 * same rebuild covers deserialization. The image index is also worked out on first read, and the
 * item kind, the folder test and the sort order all build on it.
 */
using System;
using System.Text;
using Quest.Toad.Trl;
using Quest.Toad.Util;
using Quest.Toad.Exceptions;
using Quest.Toad.Grouping;
using Quest.Toad.Db;

namespace Quest.Toad.ProjectManager
{
    [Serializable()]
    public sealed class ProjectItem : IComparable<ProjectItem>
    {
        private int id;
        private string label;
        private string trlPath;
        private string text;
        private bool completed;
        private DateTime dueDate;
        /// <summary>
        /// Defaults to true; only the setter changes it.
        /// </summary>
        private bool isPathValid = true;
        /// <summary>
        /// Excluded from serialization, so after deserialization it is null and the Trl getter
        /// rebuilds it from trlPath and folderItemType.
        /// </summary>
        [NonSerialized()]
        private ITrl trl;

        private string folderItemType;

        /// <summary>
        /// -1 means not yet determined; ImageIndex fills it in on first read.
        /// </summary>
        private int imageIndex = -1;

        public int Id
        {
            get { return id; }
        }

        /// <summary>
        /// Starts as an empty collection, so ChildItems only falls back to the TRL when a
        /// constructor passed null.
        /// </summary>
        private ProjectItemCollection childItems = new ProjectItemCollection();

        public ITrl Trl
        {
            // Creates the TRL on first access and caches it; a connection failure surfaces as an
            // InformationException with a localized message.
            get
            {
                if (trl == null)
                {
                    try
                    {
                        if (!string.IsNullOrEmpty(folderItemType))
                            trl = new ProjectTrl(trlPath, folderItemType);
                        else
                            trl = TrlScheme.CreateTrl(trlPath);
                    }
                    catch (InformationException)
                    {
                        throw new InformationException(Global.GetString(GetType(), "Couldn't establish connection to inspect object"));
                    }
                }
                return trl;
            }
            // Replacing the TRL also overwrites the stored path and label with the new object's
            // values.
            set
            {
                trl = value;
                trlPath = trl.Location;
                label = trl.Description;
            }
        }

        public int ImageIndex
        {
            // Example: if the path's scheme needs a connection and none is open, resolving is
            // skipped, so trl stays null unless a constructor supplied one, and a non-null path
            // yields 50.
            get
            {
                if (imageIndex == -1)
                {
                    TrlScheme sch = TrlScheme.SchemeHandler(TrlParser.GetScheme(trlPath));

                    // Avoid re-establishing connection to a database if the path
                    // is for an open connection/session.
                    //
                    if (sch != null)
                    {
                        if (!sch.NeedConnection || TrlScheme.ResolveOpenConnection(trlPath) != null)
                        {
                            // Reading Trl only forces its lazy creation, so the cast below sees a
                            // resolved object.
                            Trl.GetType();
                        }
                    }

                    ITrlImages trlimg = trl as ITrlImages;
                    // Only an ITrlImages result is cached, and a result of -1 is looked up again.
                    // The fallback of 50 is returned without being stored, so the whole check runs
                    // again on the next read.
                    if (trlimg != null)
                        imageIndex = trlimg.ImageIndex;

                    // If its a local file but we don't have an image to match it with,
                    // return an image for a generic SQL item.  (If it was a ProjectTrl
                    // we better have an image for it!)
                    else if (trlPath != null)
                        return 50;
                }

                // Still -1 when neither an image nor a path is available.
                return imageIndex;
            }
            set
            {
                imageIndex = value;
            }
        }

        /// <summary>
        /// Returns the TRL only if it is already resolved, without triggering creation or a
        /// connection.
        /// </summary>
        public ITrl ResolvedTrl
        {
            get { return trl; }

        }

        /// <summary>
        /// The next Trl read recreates the object from the stored path and folder item type.
        /// </summary>
        public void UnresolveTrl()
        {
            trl = null;
        }

        public string Label
        {
            get { return label; }
            set { label = value; }
        }

        public string TrlPath
        {
            get { return trlPath; }
        }

        public string Text
        {
            get { return text; }
            set { text = value; }
        }

        public bool Completed
        {
            get { return completed; }
            set { completed = value; }
        }

        public DateTime DueDate
        {
            get { return dueDate; }
            set { dueDate = value; }
        }


        public bool IsPathValid
        {
            get { return isPathValid; }
            set { isPathValid = value; }
        }

        public string FolderItemType
        {
            get { return folderItemType; }
        }

        /// <summary>
        /// Returns -1 when the TRL offers no connection-free image, leaving ImageIndex to decide on
        /// first read.
        /// </summary>
        private int GetDefaultImage(ITrl trl)
        {
            ITrlImagesNoConnection itrl = trl as ITrlImagesNoConnection;
            if (itrl != null) return itrl.ImageIndexNoConnection;
            return -1;
        }

        public ProjectItemType ProjectItemType
        {
            get
            {
                if (folderItemType == "ToadView")
                    return ProjectItemType.ToadView;

                if (ImageIndex == 32)
                    return ProjectItemType.Project;

                if (ImageIndex == 164 || ImageIndex == 165)
                    return ProjectItemType.Folder;

                if (folderItemType != null && folderItemType.Length > 0)
                {
                    if (folderItemType == "Standard")       // Must match system Folder path in Global Tree
                        return ProjectItemType.Folder;
                    else
                        return ProjectItemType.ToDoList;
                }
                return ProjectItemType.Trl;
            }
        }

        public bool IsFolder
        {
            // To-do lists count as folders too, so CompareTo sorts them with folders.
            get { return (ProjectItemType == ProjectItemType.Folder) || (ProjectItemType == ProjectItemType.ToDoList); }
        }

        public ProjectItemCollection ChildItems
        {
            get
            {
                // Only a constructor that passed a null collection reaches the TRL fallback, which
                // also returns null if the TRL is unresolved or not an ITrlProject.
                if (childItems != null) return childItems;
 
                ITrlProject itrl = trl as ITrlProject;
                if (itrl != null) return itrl.GetProjectItems();
                return null;
            }
        }

        // used to configure connect group control
        //
        private Node connectNode;

        public Node ConnectNode
        {
            get { return connectNode; }
            set { connectNode = value; }
        }

        // Constructor for the regular Database TRIL.
        //
        public ProjectItem(int id, ITrl trl)
        {
            this.id = id;
            this.trl = trl;
            imageIndex = GetDefaultImage(trl);
            this.label = trl.Description;
            this.trlPath = trl.Location;

            // Only project-scheme TRLs are cast to ProjectTrl to copy their folder item type.
            if (TrlParser.GetScheme(trl) == "project")
                folderItemType = ((ProjectTrl)trl).FolderItemType;
        }

        // Constructor for Navigator Group that doesn't make a connection
        // (Use default image.)
        //
        public ProjectItem(int id, ITrl trl, string label)
        {
            this.id = id;
            this.trl = trl;
            imageIndex = GetDefaultImage(trl);
            this.label = label;
            this.trlPath = trl.Location;
        }

        // Quick constructor for Navigator Group/Database Comparison item.
        public ProjectItem(int id, string trlPath, string label)
        {
            // No TRL is created here; Trl and ImageIndex resolve it from the path when first read.
            this.id = id;
            this.label = label;
            this.trlPath = trlPath;
        }

        // Constructor for use when the trl is a ToDoList item.
        //
        public ProjectItem(int id, string trlPath, string label, string text, DateTime dueDate, bool completed)
        {
            this.id = id;
            this.label = label;
            this.trlPath = trlPath;
            this.text = text;
            this.dueDate = dueDate;
            this.Completed = completed;
        }

        // With folderItemType
        //
        public ProjectItem(int id, string trlPath, string folderItemType, string label, string text, DateTime dueDate, bool completed)
        {
            this.id = id;
            this.label = label;
            this.folderItemType = folderItemType;
            this.trlPath = trlPath;
            this.text = text;
            this.dueDate = dueDate;
            this.Completed = completed;
        }


        // Folders have childItems.
        //
        public ProjectItem(int id, string trlPath, string label, ProjectItemCollection childItems)
        {
            this.id = id;
            this.label = label;
            this.trlPath = trlPath;
            // A null collection here makes ChildItems ask the TRL for its items instead.
            this.childItems = childItems;
        }

        // Folders have childItems.
        // With folderItemType
        //
        public ProjectItem(int id, string trlPath, string folderItemType, string label, ProjectItemCollection childItems)
        {
            this.id = id;
            this.folderItemType = folderItemType;
            this.label = label;
            this.trlPath = trlPath;
            this.childItems = childItems;
        }


        // This is to create a folder TRL.
        public ProjectItem(int id, ITrl trl, ProjectItemCollection childItems)
        {
            this.id = id;

            // Project TRLs leave imageIndex at -1 so the image comes from ITrlImages later, while
            // other TRLs take their connection-free default image.
            if (TrlParser.GetScheme(trl) == "project")
            {
                this.trl = trl as ProjectTrl;
                folderItemType = ((ProjectTrl)trl).FolderItemType;
            }
            else
            {
                this.trl = trl;
                imageIndex = GetDefaultImage(trl);
            }
            this.childItems = childItems;
            this.label = trl.Description;
            this.trlPath = trl.Location;
        }


        /// <summary>
        /// Label stays null, and the path is derived from the node's connection options.
        /// </summary>
        public ProjectItem(int id, Node node)
        {
            this.ConnectNode = node;
            this.id = id;
            this.trlPath = Provider.ConnectionTrl(node.ConnectOptions);
        }


        // Used when the trl is a ToDoList item AND it has a ConnectOptions.
        //
        public ProjectItem(int id, string trlPath, string folderItemType, string label, string text, DateTime dueDate, bool completed, Node node)
        {
            this.id = id;
            this.label = label;
            this.folderItemType = folderItemType;
            this.trlPath = trlPath;
            this.text = text;
            this.dueDate = dueDate;
            this.Completed = completed;
            this.ConnectNode = node;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            ProjectItem pi = (ProjectItem)obj;
            // Equality needs both the id and the path to match.
            return ((id == pi.id) && (pi.trlPath == trlPath));
        }

        #region IComparable<ProjectItem> Members

        public int CompareTo(ProjectItem other)
        {
            // Folders sort first because the negated flags compare false before true. Within the
            // same group, labels compare ordinally ignoring case, so "alpha" precedes "Beta".
            if (IsFolder == other.IsFolder)
                return String.Compare(Label, other.Label, StringComparison.OrdinalIgnoreCase);
            return (!IsFolder).CompareTo(!other.IsFolder);
        }

        #endregion
    }
}
