/*
 * Imports rows from a named SharePoint list through the ReaderBase pipeline. Preview loads and
 * full reads both go through one shared loader, and each first sets rowLimit and isPreview so the
 * loader runs in the mode of the current call.
 */
using System.Collections;
using System.ComponentModel;
using System.IO;
using Microsoft.SharePoint.Client;
using Quest.Toad.Db;
using Quest.Toad.Util;
using Quest.FastData;

namespace Quest.Toad.ImportExport.Readers
{
    public sealed partial class ReaderSharePointList : ReaderBase
    {
        private int rowLimit;
        private bool isPreview;

        public ReaderSharePointList(Hashtable columnMaps, FileInfo fInfo, Connection connection, string spListName)
            : base(columnMaps, fInfo, connection)
        {
            SPListName = spListName;
            FormatTypeIndex = (int)SupportedImportFileTypes.SharePointLists;

            //Setting defaults
            ExcludeReadOnlyColumns = true;
        }

        public string SPListName { get; set; }

        /// <summary>
        /// DefaultValue does not assign a value. Of these flags, only ExcludeReadOnlyColumns is set
        /// in the constructor, so the others start as false.
        /// </summary>
        [DefaultValue(true)]
        public bool ExcludeHiddenColumns { get; set; }

        [DefaultValue(true)]
        public bool ExcludeReadOnlyColumns { get; set; }

        [DefaultValue(true)]
        public bool ExcludeTitleColumnsETC { get; set; }

        [DefaultValue(true)]
        public bool ExcludeCreateModifyInfo { get; set; }

        #region ReaderBase members
        protected override void LoadPreviewTable(int minRows, object previewTable)
        {
            rowLimit = minRows;
            isPreview = true;
            LoadSPListItemsToTable(previewTable);
        }

        protected override void ReadFileImplementation(FastTable targetTable)
        {
            // A full read uses a fixed limit of 2000, while a preview uses the requested minimum
            // row count.
            rowLimit = 2000;
            isPreview = false;
            LoadSPListItemsToTable(targetTable);
        }
        #endregion
    }

}
