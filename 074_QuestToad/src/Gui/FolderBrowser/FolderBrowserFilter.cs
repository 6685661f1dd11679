/*
 * Decides whether a folder-browser entry should be hidden, using an ordered collection of file
 * filter specifications that each apply to files, folders or both and carry a regular expression.
 */
using System;

namespace Quest.Toad.Gui.FolderBrowser
{
    public class FolderBrowserFilter
    {
        bool applyFilter = false;
        FileFilterSpecificationCollection items;

        public bool ApplyFilter
        {
            set
            {
                applyFilter = value;
            }
            get
            {
                return applyFilter;
            }
        }

        /// <summary>
        /// Returns true only when at least one applicable specification exists and none of them
        /// matches; the first match stops the loop with false. With file filters for .sql and .txt,
        /// a.sql gives false and a.log gives true; with no applicable filter the result is false.
        /// ApplyFilter is not consulted here.
        /// </summary>
        public virtual bool ShouldFilter(String file, bool isFolder)
        {
            bool ret = false;
            if (items.Count > 0)
            {
                foreach (FileFilterSpecification filter in items)
                {
                    if (isFolder)
                    {
                        if (filter.ApplyToFolder)
                        {
                            if (filter.RegularExpression.IsMatch(file))
                            {
                                ret = false;
                                break;
                            }
                            ret = true;
                        }
                    }
                    else
                    {
                        if (filter.ApplyToFile)
                        {
                            if (filter.RegularExpression.IsMatch(file))
                            {
                                ret = false;
                                break;
                            }
                            ret = true;
                        }
                    }
                }
            }

            return ret;
        }

        public FileFilterSpecificationCollection Items
        {
            get
            {
                return items;
            }
        }

        public FolderBrowserFilter()
        {
            items = new FileFilterSpecificationCollection();
        }

        /// <summary>
        /// Keeps the given collection itself rather than a copy; a null collection makes
        /// ShouldFilter throw.
        /// </summary>
        public FolderBrowserFilter(FileFilterSpecificationCollection items)
        {
            this.items = items;
        }
    }
}
