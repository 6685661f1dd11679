/*
 * Reads items of one SharePoint list into either a FastTable or a DataTable. The list's fields and
 * its items are fetched together in a single server round trip. The fields are then filtered by
 * the exclude options, and the kept fields become the table's columns only if the table has none
 * yet. Each item then becomes a row whose values follow the same field order, passed to AddRow.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using Microsoft.SharePoint.Client;
using Quest.FastData;
using Quest.Toad.SharePoint;

namespace Quest.Toad.ImportExport.Readers
{
    public sealed partial class ReaderSharePointList
    {
        // Fields every list carries for its own bookkeeping, left out with ExcludeTitleColumnsETC
        // and ExcludeCreateModifyInfo.
        private static readonly string[] titleFields = { "Title", "LinkTitle", "LinkTitleNoMenu", "ContentType", "Attachments", "ID" };
        private static readonly string[] createModifyFields = { "Created", "Modified", "Author", "Editor" };

        /// <summary>
        /// Reads up to rowLimit items of the list from the configured site into the table: the
        /// fields the exclude options keep become its columns when it has none, and each item a row.
        /// </summary>
        private void LoadSPListItemsToTable(object table)
        {
            // Only fastTable is tested later, so any table that is not a FastTable takes the
            // DataTable path.
            FastTable fastTable = table as FastTable;
            DataTable dataTable = table as DataTable;
            ClientContext clientContext = SharePointUtil.GetClientContext(SharePointSettings.Instance.Server);
            List list = clientContext.Web.Lists.GetByTitle(SPListName);
            // Load only queues these requests, and ExecuteQuery sends them together, so neither
            // list.Fields nor items may be read before it.
            clientContext.Load(list.Fields);
            ListItemCollection items = list.GetItems(CamlQuery.CreateAllItemsQuery(rowLimit));
            clientContext.Load(items);
            clientContext.ExecuteQuery();

            List<Field> fields = new List<Field>();
            foreach (Field field in list.Fields)
            {
                // A field is dropped if any enabled option matches it; the name checks use
                // InternalName and need an exact, case-sensitive match.
                if ((ExcludeHiddenColumns && field.Hidden) || (ExcludeReadOnlyColumns && field.ReadOnlyField)
                    || (ExcludeTitleColumnsETC && Array.IndexOf(titleFields, field.InternalName) >= 0)
                    || (ExcludeCreateModifyInfo && Array.IndexOf(createModifyFields, field.InternalName) >= 0))
                    continue;
                fields.Add(field);
            }
            int columnCount = fastTable != null ? fastTable.Columns.Count : dataTable.Columns.Count;
            // Columns that already exist are kept as they are, so each row's values must line up
            // with them by position.
            if (columnCount == 0)
            {
                foreach (Field field in fields)
                {
                    if (fastTable != null)
                        fastTable.Columns.Add(field.Title);
                    else
                        dataTable.Columns.Add(field.Title);
                }
            }
            foreach (ListItem item in items)
            {
                // Values are added in the order of fields, so value i lands in column i.
                ArrayList values = new ArrayList();
                foreach (Field field in fields)
                    values.Add(item[field.InternalName]);
                if (fastTable != null)
                    AddRow(fastTable, values);
                else
                    AddRow(dataTable, values);
            }
        }
    }
}
