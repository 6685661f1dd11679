/*
 * Extension methods that read optional facets of an ITrl object. Most of them cast to one
 * capability interface with as and return a fixed fallback when the object lacks it instead of
 * throwing, so callers can query any TRL the same way. The cube checks and IsSchemaTypedTrl
 * compare Parser.Type strings, and BrowserParentDescription prefers a browser setting over the
 * object's own value.
 */
using System;

using Quest.Toad.DatabaseBrowser;
using Quest.Toad.Trl;

namespace Quest.Toad.Trl
{
    public static class TrlExtensions
    {
        /// <summary>
        /// Only ITrlList objects supply children; any other object gets a new empty collection.
        /// </summary>
        public static TrlCollection GetTrls(this ITrl trl)
        {
            var trlList = trl as ITrlList;

            if (trlList != null)
            {
                return trlList.GetTrls();
            }
            else
            {
                return new TrlCollection();
            }
        }
        
        /// <summary>
        /// Both cube checks require the connection to support cubes. A CUBE parser type marks a
        /// cube and a VIEW type marks a cube slice.
        /// </summary>
        public static bool IsCubeObject(this ITrl trl)
        {
            return trl.Connection.Capabilities.Cube && trl.Parser.Type == "CUBE";
        }

        public static bool IsCubeSlice(this ITrl trl)
        {
            return trl.Connection.Capabilities.Cube && trl.Parser.Type.Equals("VIEW");
        }

        public static TrlCollection GetColumnTrls(this ITrl trl)
        {
            var trlList = trl as ITrlColumnList;

            if (trlList != null)
            {
                return trlList.GetColumnTrls();
            }
            else
            {
                return new TrlCollection();
            }
        }

        /// <summary>
        /// All three image index methods return -1 when the object has no ITrlImages.
        /// </summary>
        public static int ImageIndex(this ITrl trl)
        {
            var trlImages = trl as ITrlImages;

            return trlImages == null ? -1 : trlImages.ImageIndex;
        }

        public static int SelectedImageIndex(this ITrl trl)
        {
            var trlImages = trl as ITrlImages;

            return trlImages == null ? -1 : trlImages.SelectedImageIndex;
        }

        public static int StateImageIndex(this ITrl trl)
        {
            var trlImages = trl as ITrlImages;

            return trlImages == null ? -1 : trlImages.StateImageIndex;
        }

        /// <summary>
        /// Objects without ITrlType count as in schema, yet IsSchemaTypedTrl below returns false
        /// for them.
        /// </summary>
        public static bool InSchema(this ITrl trl)
        {
            var trlType = trl as ITrlType;
            return trlType == null || trlType.InSchema;
        }

        /// <summary>
        /// True only for an ITrlType outside the schema whose parser type equals that of the
        /// connection's SchemaTrl.
        /// </summary>
        public static bool IsSchemaTypedTrl(this ITrl trl)
        {
            bool result = false;

            var trlType = trl as ITrlType;
            if (trlType != null && !trlType.InSchema)
            {
                result = trl.Parser.Type == trl.Connection.SchemaTrl.Parser.Type;
            }
            return result;
        }

        public static bool SystemObject(this ITrl trl)
        {
            var trlObject = trl as ITrlObject;

            return trlObject != null && trlObject.SystemObject;
        }

        public static string Comment(this ITrl trl)
        {
            var trlComment = trl as ITrlComment;

            return trlComment == null ? null : trlComment.Comment;
        }

        /// <summary>
        /// FilterName, DisplayName and ObjectListDescription fall back to the plain Name when the
        /// matching interface is absent.
        /// </summary>
        public static string FilterName(this ITrl trl)
        {
            var trlObject = trl as ITrlObject;

            return trlObject == null ? trl.Name : trlObject.FilterName;
        }

        public static string DisplayName(this ITrl trl)
        {
            var trlObject = trl as ITrlObject;

            return trlObject == null ? trl.Name : trlObject.DisplayName;
        }

        /// <summary>
        /// Defaults to true, so objects without ITrlObjectList are included in object lists.
        /// </summary>
        public static bool ObjectListInclude(this ITrl trl)
        {
            var trlObjectList = trl as ITrlObjectList;
            return trlObjectList == null || trlObjectList.ObjectListInclude;
        }

        public static string Datatype(this ITrl trl)
        {
            var trlDatatype = trl as ITrlDatatype;
            
            return trlDatatype == null ? null : trlDatatype.Datatype;
        }
        
        public static string ObjectListDescription(this ITrl trl)
        {
            var trlObjectList = trl as ITrlObjectList;

            return trlObjectList == null ? trl.Name : trlObjectList.ObjectListDescription;
        }

        public static bool PrimaryKey(this ITrl trl)
        {
            var trlColumn = trl as ITrlColumn;

            return trlColumn != null && trlColumn.PrimaryKey;
        }

        public static string Source(this ITrl trl)
        {
            var trlSource = trl as ITrlSource;

            return trlSource == null ? null : trlSource.Source;
        }

        /// <summary>
        /// The settings key is Connection.Type, a colon, then Parser.Type. The explicit cast throws
        /// if the stored entry is of another type.
        /// </summary>
        public static string BrowserParentDescription(this ITrl trl)
        {
            BrowserSettings.TabSetting tabSetting = (BrowserSettings.TabSetting)BrowserSettings.Instance.TypeSettings[trl.Connection.Type + ":" + trl.Parser.Type];

            // A found setting wins. Only a null setting falls back to ITrlType.ParentDescription,
            // and to null when that interface is absent too.
            if (tabSetting != null) return tabSetting.ParentDescription;

            var trlType = trl as ITrlType;
            return trlType == null ? null : trlType.ParentDescription;
        }
    }
}
