/*
 * Chooses the view for a trl and supplies a grid view for list trls that cannot show themselves.
 * ImplementView returns the trl itself when it is an ITrlShow; otherwise a list trl is wrapped in
 * ObjectListShowTrl, whose Show creates or reuses an ObjectListDov and hands it the trl and a
 * SubFolder filter. ObjectListDov's GetDataObject turns the list's children into a FastTable with
 * one row per child and the child trl kept in a hidden last column. InternalCreateTrlCallback
 * reads that last column back to get a clone of a row's trl, and the popup menu is rebuilt from
 * the selected rows' trls each time it opens.
 */
using System;
using DevExpress.XtraBars;
using Quest.Toad.Cache;
using Quest.Toad.Dov;
using Quest.Toad.Filter;
using Quest.Toad.Util;
using Quest.Toad.Util.Iterators;
using Quest.Toad.Trl;
using Quest.Toad.DatabaseBrowser;

namespace Quest.Toad.Presentation
{
    /// <summary>
    /// Registered only for ITrlShow requests, as GetSupportedTypes declares.
    /// </summary>
    public sealed class DefaultTrlShowFactory : ViewFactory
    {
        protected override object ImplementView(Type type, ITrl trl, object context)
        {
            ITrlShow ts = trl as ITrlShow;

            // A list trl with no show ability gets the grid wrapper, and context becomes its
            // SubFolder filter (null when context is not a string); a trl that is neither yields
            // null.
            if (ts == null && (trl is ITrlList))
            {
                return new ObjectListShowTrl(trl, context as String);
            }

            return ts;
        }

        protected override Type[] GetSupportedTypes()
        {
            return new Type[] { typeof(ITrlShow) };
        }

        internal class ObjectListDov : BaseGridViewControl
        {
            public ObjectListDov()
            {
                // Hides every link already on the popup menu, so the menu shows only what
                // BeforePopupMenu renders for the selected rows.
                CreateTrlCallback = InternalCreateTrlCallback;

                foreach (BarItemLink bil in new IterIsolate(this.PopupMenu.ItemLinks))
                {
                    bil.Visible = false;
                }

                PopupMenu.BeforePopup += BeforePopupMenu;
            }

            private void BeforePopupMenu(object sender, System.ComponentModel.CancelEventArgs e)
            {
                ITrl[] trls = GetDataTrls();

                // With nothing selected no actions are rendered and the menu keeps only its hidden
                // links.
                if (trls.Length > 0)
                {
                    TrlActions.RenderTrls(this, PopupMenu, trls, false);
                }
            }

            private static ITrl InternalCreateTrlCallback(ITrl parent, Quest.FastData.FastRow row)
            {
                if (parent != null)
                {
                    // The trl sits in the last column because GetDataObject always adds the hidden
                    // "Trl" column after Name and any extra columns; a clone is returned, not the
                    // stored object.
                    return TrlScheme.CloneTrl((ITrl)row[row.Table.Columns.Count-1]);
                }

                return null;
            }

            public override ITrl Trl
            {
                set
                {
                    // The previous trl is read before assignment so it can be removed from
                    // BrowserSettings after the new one has been added and assigned.
                    ITrl oldset = Trl;

                    if (value != null)
                    {
                        BrowserSettings.Instance.AddAllColumnsTrl(value);
                    }

                    if (CacheSettings.Instance.DisableCaching)
                    {
                        // With caching disabled the control gets a fresh trl built from the same
                        // Location and Connection instead of the passed object.
                        base.Trl = value != null ? TrlScheme.CreateTrl(value.Location, value.Connection) : null;
                    }
                    else
                    {
                        base.Trl = value;
                    }

                    if (oldset != null)
                    {
                        BrowserSettings.Instance.RemoveAllColumnsTrl(oldset);
                    }
                }

                get
                {
                    return base.Trl;
                }
            }

            /// <summary>
            /// When non-null, only children that are ITrlType with an equal SubFolder get rows.
            /// </summary>
            public string OnlyType { get; set; }

            protected override object GetDataObject(ITrl parenttrl)
            {
                Quest.FastData.FastTable result = new Quest.FastData.FastTable();

                ITrlList ip = parenttrl as ITrlList;

                // The Name column is always index 0; row values are written to it by position.
                result.Columns.Add(Global.GetString(typeof(DefaultTrlShowFactory), "Name"));

                if (ip != null)
                {
                    ITrlFilter ft = ip as ITrlFilter;

                    bool first = false;
                    bool refreshAvailable = false;
                    // A list that is also a filter is read through the filter stored for this
                    // parent in the global filter context.
                    foreach (ITrl tr in ft != null ? ft.GetFilteredTrls(Global.Settings.FilterContext[parenttrl]) : ip.GetTrls())
                    {
                        if (OnlyType != null)
                        {
                            ITrlType tt = tr as ITrlType;

                            if (tt == null || tt.SubFolder != OnlyType)
                                continue;
                        }

                        ITrlExtraColumns iec = tr as ITrlExtraColumns;

                        // Columns are built once, from the first child that passes the OnlyType
                        // check; for example two extra columns give Name, extra, extra, Trl, so
                        // the trl lands at index 3. If no child passes, the table has only Name.
                        if (!first)
                        {
                            if (iec != null)
                            {
                                // The first child carries no extra column values while the parent
                                // reports some available, so the parent's cache entry is
                                // invalidated after the rows are built.
                                if (iec.ExtraColumns == null)
                                {
                                    ITrlExtraColumnsAvailable ca = parenttrl as ITrlExtraColumnsAvailable;

                                    if (ca != null && ca.ExtraColumnsAvailable != null && ca.ExtraColumnsAvailable.Count > 0)
                                    {
                                        refreshAvailable = true;
                                    }
                                }

                                if (iec.ExtraColumns != null)
                                {
                                    foreach (TrlExtraColumnValue tecv in iec.ExtraColumns)
                                    {
                                        TrlExtraColumn tec = tecv.ExtraColumn;

                                        Quest.FastData.FastColumn sourceColumn = tec.SourceColumn as Quest.FastData.FastColumn;

                                        if (sourceColumn != null)
                                        {
                                            // Copying the source column keeps its settings; only
                                            // name and caption are replaced with the extra
                                            // column's caption.
                                            Quest.FastData.FastColumn newColumn = new Quest.FastData.FastColumn(sourceColumn);
                                            newColumn.ColumnName = newColumn.Caption = tec.Caption;

                                            result.Columns.Add(newColumn);
                                        }
                                        else
                                        {
                                            result.Columns.Add(tec.Caption);
                                        }
                                    }
                                }
                            }

                            // Must stay the last column: both the row fill below and
                            // InternalCreateTrlCallback address it as Columns.Count-1.
                            result.Columns.Add(new Quest.FastData.FastColumn("Trl", typeof(ITrl)));
                            Quest.FastData.FastUtil.HideColumn(result, "Trl");

                            first = true;
                        }

                        Quest.FastData.FastRow fr = result.AddRowEmpty();

                        fr[0] = tr.DisplayName();

                        if (iec != null && iec.ExtraColumns != null)
                        {
                            foreach (TrlExtraColumnValue tecv in iec.ExtraColumns)
                            {
                                fr[tecv.Caption] = tecv.Value;
                            }
                        }

                        fr[result.Columns.Count-1] = tr;
                        fr.AcceptChanges();
                    }

                    if (refreshAvailable)
                    {
                        LiveCache.InvalidateCache(parenttrl);
                    }
                }

                return result;
            }

            public override ITrl GetContextTrl()
            {
                return Trl;
            }
        }

        internal class ObjectListShowTrl : ITrlShowExtended
        {
            private ITrl trl;
            string onlyType;

            public ObjectListShowTrl(ITrl trl, string onlyType)
            {
                this.trl = trl;
                this.onlyType = onlyType;
            }

            public System.Windows.Forms.Control Show()
            {
                return Show(null);
            }

            public System.Windows.Forms.Control Show(System.Windows.Forms.Control previous)
            {
                ObjectListDov tdvc = previous as ObjectListDov;

                if (tdvc == null)
                {
                    tdvc = new ObjectListDov();
                }

                // OnlyType is set before Trl so the filter is already in place if assigning Trl
                // rebuilds the rows.
                tdvc.OnlyType = this.onlyType;
                tdvc.Trl = trl;

                return tdvc;
            }
        }
    }
}
