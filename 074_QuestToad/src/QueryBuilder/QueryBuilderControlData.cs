/*
 * Rebuilds a saved query into the builder and keeps its connection in step with the rest of the
 * UI. The Connection setter can be vetoed by a ConnectionChanging handler; otherwise it updates
 * the TOP, Percent and Distinct controls, the script results, the editor and each nested builder
 * in modelList, then raises ConnectionChanged. The load helpers share state: LoadCriteriaDataSet
 * sets dataTableCriteria, dataTableTrl, dataTableVisibleIndex, dataTableConnections and
 * dataTableOrderBy. LoadConnections fills connectionMap and connectionSubstitutionMap from
 * dataTableConnections, and ResolveConnection reads both maps when LoadAssociatedTrls attaches TRL
 * objects to diagram tables and columns. LoadCriteriaGrid needs the diagram's tables and the
 * criteria tables, and ConvertVersionOneXml rewraps first-version XML into the element layout
 * these helpers read.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing.Design;
using System.Drawing.Printing;
using System.Globalization;
using System.IO;
using System.Web;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using DevExpress.Data;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraPrinting;
using Quest.Toad.ConnectionManager;
using Quest.Toad.Db;
using Quest.Toad.Exceptions;
using Quest.Toad.Gui;
using Quest.Toad.ModelerDrawing.DrawingControls;
using Quest.Toad.Util;
using Quest.Toad.Util.Iterators;
using Quest.Toad.Grouping;
using Quest.Toad.Notification;
using Quest.Toad.ScriptResults;
using Quest.Toad.Trl;
using ActiproSoftware.SyntaxEditor;
using Quest.Toad.Controls;

namespace Quest.Toad.QueryBuilder
{
    public sealed partial class QueryBuilderControl
    {
        /// <summary>
        /// Returns the list field itself, not a copy, so callers that add or remove entries change
        /// the control's own union list.
        /// </summary>
        public List<QueryBuilderControl> UnionList
        {
            get { return unionList; }
        }

        #region Events
        /// <summary>
        /// Handlers go into the inherited Events list under per-event key objects rather than
        /// delegate fields, so any code raising these events has to look the delegate up by the
        /// same key.
        /// </summary>
        public event UnionAddedEventHandler UnionAdded
        {
            add { Events.AddHandler(unionAddedEvent, value); }
            remove { Events.RemoveHandler(unionAddedEvent, value); }
        }

        public event EventHandler UnionUpdated
        {
            add { Events.AddHandler(unionUpdatedEvent, value); }
            remove { Events.RemoveHandler(unionUpdatedEvent, value); }
        }

        public event UnionEventHandler UnionRemoved
        {
            add { Events.AddHandler(unionRemovedEvent, value); }
            remove { Events.RemoveHandler(unionRemovedEvent, value); }
        }

        public event UnionEventHandler UnionChanged
        {
            add { Events.AddHandler(unionChangedEvent, value); }
            remove { Events.RemoveHandler(unionChangedEvent, value); }
        }

        public event SubQueryAddedEventHandler SubQueryAdded
        {
            add { Events.AddHandler(subQueryAddedEvent, value); }
            remove { Events.RemoveHandler(subQueryAddedEvent, value); }
        }

        public event EventHandler SubQueryUpdated
        {
            add { Events.AddHandler(subQueryUpdatedEvent, value); }
            remove { Events.RemoveHandler(subQueryUpdatedEvent, value); }
        }

        public event SubQueryEventHandler SubQueryRemoved
        {
            add { Events.AddHandler(subQueryRemovedEvent, value); }
            remove { Events.RemoveHandler(subQueryRemovedEvent, value); }
        }

        public event SubQueryEventHandler SubQueryChanged
        {
            add { Events.AddHandler(subQueryChangedEvent, value); }
            remove { Events.RemoveHandler(subQueryChangedEvent, value); }
        }
        #endregion
        #region Complex Properties

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string Xml
        {
            // Every read or write runs GetXml or SetXml; the attributes keep the property out of
            // the property grid and out of designer-generated code.
            get { return GetXml(); }
            set { SetXml(value); }
        }
		#endregion

        [Browsable(false)]
        public IConnection Connection
        {
            get { return connection; }
            set
            {
                // Compares references, so assigning the current connection again raises no events
                // and does not propagate anything.
                if (connection != value)
                {
                    // A ConnectionChanging subscriber can veto the switch by leaving CanChange
                    // false. The return then happens before the field or any UI changes, and
                    // ConnectionChanged is not raised.
                    ConnectionChangingEventHandler changing = (ConnectionChangingEventHandler)Events[connectionChangingEvent];
                    if (changing != null)
                    {
                        ConnectionChangingEventArgs cArgs = new ConnectionChangingEventArgs(value);
                        changing(this, cArgs);
                        if (!cArgs.CanChange)
                            return;
                    }

                    connection = value;
                    if (connection != null)
                    {
                        // Some entries test connection.Type and others test
                        // connection.Provider.Type. A connection whose provider type is "Access"
                        // shows the TOP panel whatever its own Type is.
                        pnlTOPKeyword.Visible = (connection.Type.Equals("Oracle") ||
                                                 connection.Type.Equals("SqlServer") ||
                                                 connection.Type.Equals("MySQL") ||
                                                 connection.Type.Equals("Sybase") ||
                                                 connection.Provider.Type.Equals("Access") ||
                                                 connection.Provider.Type.Equals("Excel") ||
                                                 connection.Type.Equals("DB2") ||
                                                 connection.Provider.Type.Equals("Local Storage") ||
                                                 connection.Provider.Type.Equals("Teradata"));

                        // Distinct is switched back on for any other server description, so moving
                        // away from an OBIEE connection restores it.
                        if (connection != null && !string.IsNullOrEmpty(connection.ServerDescription) && connection.ServerDescription.Equals("OBIEE"))
                        {
                            cbxDistinct.Enabled = false;
                        }
                        else
                        {
                            cbxDistinct.Enabled = true;
                        }

                        // When the TOP panel is hidden, cbxPercent.Visible keeps whatever value it
                        // had before.
                        if (pnlTOPKeyword.Visible)
                            cbxPercent.Visible = (connection.Type.Equals("SqlServer") ||
                                                  connection.Provider.Type.Equals("Access") ||
                                                  connection.Provider.Type.Equals("Excel"));
                        // Writes the backing field directly, not the SelectedDatabase property, so
                        // any logic in that setter is not run here.
                        selectedDatabase = connection.LastSchema;


                        // The results control is created lazily by CreateScriptResult, so it may
                        // not exist yet.
                        if (scriptResultsControl != null)
                            scriptResultsControl.UpdateConnection(connection);
                    }

                    // Raised after the field is updated, including when the new connection is
                    // null.
                    ConnectionChangedEventHandler changed = (ConnectionChangedEventHandler)Events[connectionChangedEvent];
                    if (changed != null)
                        changed(this, new ConnectionEventArgs(connection));


                    // Assigning null leaves the editor on its previous connection.
                    if (connection != null && editorControl != null)
                    {
                        editorControl.Connection = connection;
                        editorControl.SelectedDatabase = SelectedDatabase;
                    }
                    // Each nested builder runs its own setter, so it can veto through its own
                    // ConnectionChanging handler and raises its own events. The reference check in
                    // that setter stops repeated assignments of the same connection.
                    foreach (QueryBuilderControl qbc in modelList)
                    {
                        qbc.Connection = connection;
                    }
                }
            }
        }
		
		/// <summary>
		/// Explicit interface implementations, reachable only through an IConnectionControl
		/// reference. They share the event keys that the Connection setter reads.
		/// </summary>
		event ConnectionChangingEventHandler IConnectionControl.ConnectionChanging
        {
			add { Events.AddHandler(connectionChangingEvent, value); }
			remove { Events.RemoveHandler(connectionChangingEvent, value); }
		}
		
		event ConnectionChangedEventHandler IConnectionControl.ConnectionChanged
		{
			add { Events.AddHandler(connectionChangedEvent, value); }
			remove { Events.RemoveHandler(connectionChangedEvent, value); }
		}

        public bool IsModified
        {
            get { return isModified; }
            // Setting true also latches isModifiedForReturn; setting false afterwards does not
            // clear it, and nothing in this code resets it.
            set
            {
                isModified = value;
                if (isModified)
                    isModifiedForReturn = true;
            }
        }

        public bool IsModifiedForReturn
        {
            get { return isModifiedForReturn; }
        }

        /// <summary>
        /// Runs only once; later calls do nothing while scriptResultsControl exists. The new
        /// control fills the results tool window.
        /// </summary>
        private void CreateScriptResult()
        {
            if (scriptResultsControl == null)
            {
                scriptResultsControl = new ScriptResultsControl(Connection);
                scriptResultsControl.Parent = toolWindowResults;
                scriptResultsControl.Dock = DockStyle.Fill;
                scriptResultsControl.UpdateConnection(Connection);
            }
        }
	
		#region Complex Load / Save Methods
        /// <summary>
        /// Reads the heterogeneous flag, then handles each distinct saved connection row. It tries
        /// a silent connect from the stored mediator XML and falls back to a dialog. The live
        /// connection is recorded under its own TRL, and the saved TRL is mapped to it. The
        /// Connection property is assigned for each row, so change events fire per row and the last
        /// row's connection stays current.
        /// </summary>
        private void LoadConnections(XmlElement documentElement)
        {
            XmlElement xmlElement = documentElement["HeterogeneousQueryElement"];
            // Reset first, so a document without the element loads as non-heterogeneous even if
            // the flag was true before. bool.Parse throws FormatException for anything but
            // True/False.
            IsHeterogeneousQuery = false;
            if (xmlElement != null)
            {
                IsHeterogeneousQuery = bool.Parse(xmlElement.Attributes["HeterogeneousQuery"].Value);
            }
            if (dataTableConnections.Rows.Count > 0)
            {
                // Rows are de-duplicated by their decoded Connection text, so a connection saved
                // twice is handled once.
                List<string> addedConnectionList = new List<string>();
                
                // Both maps are cleared so a load replaces earlier mappings instead of merging
                // with them.
                connectionMap.Clear();
                connectionSubstitutionMap.Clear();
                foreach (DataRow row in new IterIsolate(dataTableConnections.Rows))
                {
                    string temp = HttpUtility.HtmlDecode(row["Connection"].ToString());
                    if (!addedConnectionList.Contains(temp))
                    {
                        string originalTrl = String.Empty;
                        addedConnectionList.Add(temp);
                        ConnectMediator originalConnectOptions, connectOptions = ConnectMediator.CreateInstance(HttpUtility.HtmlDecode(row["Xml"].ToString()));
                        originalConnectOptions = connectOptions;
                        if (connectOptions != null)
                        {
                            // originalTrl is the saved connection's TRL with '/' trimmed from both
                            // ends; it becomes the substitution-map key. If CreateInstance returns
                            // null it stays String.Empty.
                            connectOptions.ConvertPassword(null, null);
                            originalTrl = Provider.ConnectionTrl(connectOptions).Trim('/');
                        }
                        try
                        {
                            // A failed silent connect clears Connection, so ShowConnectionDialog
                            // below prompts for this row.
                            Connection = ConnectionFacade.GetConnection(connectOptions, false);
                        }
                        catch
                        {
                            // Any failure of the silent connect lands here.
                            Connection = null;
                        }
                        try
                        {
                            // Does nothing if the silent connect succeeded. DbException and
                            // DatabaseException from connecting are swallowed, so that row is left
                            // out of both maps.
                            ShowConnectionDialog(connectOptions);

                            if (Connection != null)
                            {
                                // The key comes from the live connection's options, which can
                                // differ from the saved ones if the user picked another
                                // connection. For example, saved TRL A connected as B gives
                                // connectionMap[B] and connectionSubstitutionMap[A] = (A, B).
                                connectOptions = (ConnectMediator)Connection.ConnectOptions;
                                string addedTrl = Provider.ConnectionTrl(connectOptions).Trim('/');
                                 // If two saved rows end up on the same live connection, only the
                                 // first gets a substitution entry; the second saved TRL stays
                                 // unmapped.
                                 if (!connectionMap.ContainsKey(addedTrl))
                                {
                                    connectionMap.Add(addedTrl, Connection);
                                    connectionSubstitutionMap.Add(originalTrl, new ConnectionMap(originalTrl, addedTrl, originalConnectOptions, Connection));
                                }
                            }
                        }
                        catch(System.Data.Common.DbException)
                        {
                        }
                        catch(DatabaseException)
                        {
                        }
                    }
                }
            }
            else
            {
                try
                {
                    // No saved connection rows: the general connection dialog is shown unless a
                    // connection is already set.
                    ShowConnectionDialog();
                }
                catch(System.Data.Common.DbException)
                {
                }
                catch(DatabaseException)
                {
                }
            }
        }

        private void ShowConnectionDialog()
        {
            ShowConnectionDialog(null);
        }

        /// <summary>
        /// Acts only when no connection is set. With no options it shows the general dialog and
        /// takes Global.CurrentConnection on OK. Otherwise it prefers an exact, then a similar,
        /// mediator from the connection hierarchy. If neither exists it temporarily adds a host
        /// node under the saved group path. It connects silently when the password is saved, else
        /// prompts. Throws if it ends without a connection.
        /// </summary>
        private void ShowConnectionDialog(ConnectMediator connectOptions)
        {
            if (Connection == null)
            {
                bool userCanceled = false;
                if (connectOptions == null)
                {
                    userCanceled = ConnectionForm.ShowConnectionDialog(false) == DialogResult.Cancel;
                    if (!userCanceled)
                    {
                        Connection = Global.CurrentConnection;
                    }
                }
                else
                {
                    ConnectMediator existingMediator = Global.ConnHierarchy.Find(connectOptions, false);

                    if (existingMediator != null)
                    {
                        connectOptions = existingMediator;
                    }
                    else
                    {
                        existingMediator = Global.ConnHierarchy.FindSimilarMediator(connectOptions);
                        if (existingMediator != null)
                            connectOptions = existingMediator;
                    }

                    ConnGroupNode parentNode = null;
                    Node nodeAdded = null;
                    if (existingMediator == null)
                    {
                        // FindGroup can return null when the saved group path is not in the
                        // hierarchy; then no node is added and there is nothing to remove on
                        // cancel.
                        parentNode = Global.ConnHierarchy.FindGroup(connectOptions.GroupPath);

                        if (parentNode != null)
                        {
                            nodeAdded = new ConnHostNode(connectOptions);
                            parentNode.Add(nodeAdded);
                            Global.ConnHierarchy.SignalAdded(nodeAdded);
                        }
                    }

                    if (connectOptions.SavePassword)
                    {
                        // Exceptions from this silent connect go to the caller; LoadConnections
                        // swallows the database ones.
                        Connection = ConnectionFacade.GetConnection(connectOptions, false);
                    }
                    else
                    {
                        IConnection conn = ConnectionForm.ShowConnectionDialog(connectOptions, false, true);
                        if (conn == null)
                        {
                            // The temporary node is removed only when the dialog returns no
                            // connection, so a cancelled load does not leave the saved connection
                            // in the hierarchy. After a successful connect the node stays.
                            if (parentNode != null && nodeAdded != null)
                            {
                                Global.ConnHierarchy.Remove(nodeAdded);
                            }
                        }

                        if (conn != null)
                        {
                            Connection = conn;
                        }
                    }
                }
            }

            // Covers every path, including a connection set before the call.
            if (Connection == null)
            {
                throw new InformationException(Global.GetString(typeof(QueryBuilderControl), "User canceled connection for saved query: {0}.", parentDocumentForm.ShortDisplayFileName));
            }
        }
		
        /// <summary>
        /// Replaces dataSetCriteria with a new set read from DataSetElement, keeping the embedded
        /// schema. If that read throws InvalidOperationException, it reads again with an inferred
        /// schema and copies values into the tables that the failed schema read had already
        /// created. It then binds the named tables and adds any connections, notes or order-by
        /// table the file lacks.
        /// </summary>
        private void LoadCriteriaDataSet(XmlElement documentElement)
        {
            XmlElement criteriaDataSet = documentElement["DataSetElement"];

			// Clearing detaches the old tables, including dataTableConnections and
			// dataTableOrderBy. They can then be added to the new set below, since
			// DataTableCollection.Add throws when a table still belongs to another DataSet.
			dataSetCriteria.Tables.Clear();
			dataSetCriteria = new DataSet();
            try
            {
                dataSetCriteria.ReadXml(new XmlTextReader(new StringReader(criteriaDataSet.InnerXml)), XmlReadMode.ReadSchema);
            }
            catch (InvalidOperationException)
            {
                using (DataSet temporary = new DataSet())
                {
                    temporary.ReadXml(new XmlTextReader(new StringReader(criteriaDataSet.InnerXml)),
                                      XmlReadMode.InferSchema);
                    // Tables and columns are matched by position, not name: inferred table i
                    // column k goes into schema table i column k. If the failed read created no
                    // tables, nothing is copied.
                    for (int i = 0; i < dataSetCriteria.Tables.Count; i++)
                    {
                        for (int j = 0; j < temporary.Tables[i].Rows.Count; j++)
                        {
                            DataRow dataRow = dataSetCriteria.Tables[i].NewRow();

                            for (int k = 0; k < dataSetCriteria.Tables[i].Columns.Count; k++)
                            {
                                dataSetCriteria.Tables[i].Columns[k].ColumnMapping = MappingType.Element;
                                dataSetCriteria.Tables[i].Columns[k].Namespace = dataColumnCriteria.Namespace;
                                dataSetCriteria.Tables[i].Columns[k].Prefix = dataColumnCriteria.Prefix;
                                dataSetCriteria.Tables[i].Columns[k].ReadOnly = false;
                                dataRow[k] = temporary.Tables[i].Rows[j][k];
                            }
                            dataSetCriteria.Tables[i].Rows.Add(dataRow);
                        }
                    }
                }
            	// Marks the copied rows Unchanged, so they are not treated as pending additions.
            	dataSetCriteria.AcceptChanges();
            }

            // The named indexer returns null for a missing table, so these fields are null when
            // the file lacks them.
            dataTableCriteria = dataSetCriteria.Tables["tableCriteria"];
            dataTableTrl = dataSetCriteria.Tables["tableTrl"];
            dataTableVisibleIndex = dataSetCriteria.Tables["tableVisibleIndex"];

            // Older files have no notes table; BuildNotesTable then creates an empty one.
            BuildNotesTable(dataSetCriteria.Tables["tableNotes"]);

            // Reuses the existing dataTableConnections, or creates one built from the
            // dataColumnConnection and dataColumnXml columns, so LoadConnections always has a
            // table to read.
            if (!dataSetCriteria.Tables.Contains("tableConnections"))
            {
                if (dataTableConnections == null)
                {
                    dataTableConnections = new DataTable();
                    dataTableConnections.Columns.AddRange(new DataColumn[] {
																		dataColumnConnection,
																		dataColumnXml});
                    dataTableConnections.Prefix = "tsm";
                    dataTableConnections.TableName = "tableConnections";
                }
                dataSetCriteria.Tables.Add(dataTableConnections);
            }
            else
            {
                dataTableConnections = dataSetCriteria.Tables["tableConnections"];
            }
            // Without a saved order-by table, the current dataTableOrderBy is added and its order
            // rebuilt.
            if (!dataSetCriteria.Tables.Contains("tableOrderBy"))
            {
                dataSetCriteria.Tables.Add(dataTableOrderBy);
                BuildOrderByOrder();
            }
            else
                dataTableOrderBy = dataSetCriteria.Tables["tableOrderBy"];

        }

        /// <summary>
        /// On any read failure, replaces the namespace text "Quest.Modeler.Drawing" with
        /// "Quest.Toad.ModelerDrawing" in the element and retries. The caller's element is changed
        /// in place, and a second failure propagates.
        /// </summary>
        private void LoadDiagramControl(XmlElement documentElement)
        {
            XmlElement diagramElementDesign = documentElement["DiagramElement"];
            try
            {
                diagramControl.ReadXml(diagramElementDesign);
            }
            catch
            {
                diagramElementDesign.InnerXml = diagramElementDesign.InnerXml.Replace("Quest.Modeler.Drawing", "Quest.Toad.ModelerDrawing");
                diagramControl.ReadXml(diagramElementDesign);
            }
            RestoreColumnIcons(diagramControl);
            // Keeps the control's Zoom in step with the zoom read from the diagram.
            Zoom = diagramControl.Zoom;
        }

    	/// <summary>
    	/// Marks each column checked and refreshes its icon while suppressUpdate is set. The
    	/// finally block clears the flag even on an exception, and always sets it to false, not to
    	/// its prior value.
    	/// </summary>
    	private void RestoreCheckedState(List<ColumnObject> columnList)
        {
            suppressUpdate = true;
            try
            {
                foreach (ColumnObject column in columnList)
                {
                    column.Checked = true;
                    SetColumnIcon(column);
                }
            }
            finally
            {
                suppressUpdate = false;
            }
        }
    	
        /// <summary>
        /// Updates the icon of every column in every diagram table.
        /// </summary>
        private void RestoreColumnIcons(DiagramControl diagramControl)
        {
            foreach (TableObject item in diagramControl.Tables)
            {
                foreach (ColumnObject column in item.Columns)
                {
                    SetColumnIcon(column);
                }
            }
        }

        /// <summary>
        /// Builds one grid column for each criteria data column except columnCriteria. It links
        /// each to the diagram column whose GUID is embedded in the data column name, then decodes
        /// its Where, Or-Where and Having conditions. After the first decode failure all remaining
        /// conditions are skipped, and one message is shown at the end.
        /// </summary>
        private void LoadCriteriaGrid(XmlElement documentElement)
        {
            XmlElement whereClauseElement = documentElement["WhereClauseElement"];

            bool hasDecodeError = false;

            foreach (DataColumn dataColumn in dataTableCriteria.Columns)
            {
                if (dataColumn.ColumnName != "columnCriteria")
                {
                    ColumnObject tableColumn = null;
                    // Drops the 6-character prefix and keeps the next 36 characters, the length of
                    // a GUID in hyphenated form. Example: a 43-character name leaves 37 characters
                    // after Remove(0, 6), and Remove(36) cuts that to the GUID. new Guid throws
                    // FormatException if those characters do not parse.
                    string guid = dataColumn.ColumnName.Remove(0, 6);
                    if (guid.Length > 36)
                    {
                    	guid = guid.Remove(36);
                    }
                    Guid tableColumnID = new Guid(guid);
                    // Stops at the first diagram table whose columns contain the GUID.
                    foreach (TableObject table in diagramControl.Tables)
                    {
                        tableColumn = table.Columns.Find(tableColumnID);
                        if (tableColumn != null)
                            break;
                    }

                    // Collected into columnsToRestore.
                    if (tableColumn != null)
						columnsToRestore.Add(tableColumn);

                    GridColumnWithTagClass gridColumn = new GridColumnWithTagClass();
                    gridColumn.DataColumn = dataColumn;
                    gridColumn.ColumnObject = tableColumn;
                    // Columns whose name starts with the calculated-column name get the localized
                    // caption "Calculated" instead of their name.
                    if (tableColumn.Name.StartsWith(CalculatedFieldDefinitionControl.CalculatedColumnName))
                    {
                        gridColumn.Caption = Global.GetString(typeof(QueryBuilderControl), "Calculated");
                    }
                    else
                    {
                        gridColumn.Caption = tableColumn.Name;
                    }
                    gridColumn.FieldName = dataColumn.ColumnName;
                    gridColumn.Name = string.Format("grid{0}", dataColumn.ColumnName);
                    // Position and width come from the first tableVisibleIndex row with this
                    // column name, parsed from stored text with int.Parse.
                    DataRow[] visibleIndex = dataTableVisibleIndex.Select(string.Format("columnName = '{0}'", dataColumn.ColumnName));
                    gridColumn.VisibleIndex = int.Parse(visibleIndex[0]["visibleIndex"].ToString());
                    gridColumn.Width = int.Parse(visibleIndex[0]["width"].ToString());
                    gridViewCriteria.Columns.Add(gridColumn);

                    LoadGrouping(gridColumn);

                    // hasDecodeError stays true once set. Example: if column 2's Or-Where decode
                    // fails, column 2's Having and all later columns get no conditions, while
                    // column 1's decoded conditions remain.
                    if (!hasDecodeError)
                    {
                        XmlElement columnCriteria = whereClauseElement[dataColumn.ColumnName];
                        // Each of the three criteria rows holds one clause kind, read from the
                        // same-named attribute of this column's element under WhereClauseElement.
                        dataTableCriteria.Rows[rowIndexWhereCondition][dataColumn] = DeserializeWhereClause(columnCriteria.Attributes["WhereCondition"].Value, gridColumn, SubqueryType.WhereClause, out hasDecodeError);
                        if (!hasDecodeError)
                        {
                            dataTableCriteria.Rows[rowIndexOrWhereCondition][dataColumn] = DeserializeWhereClause(columnCriteria.Attributes["OrWhereCondition"].Value, gridColumn, SubqueryType.OrWhereClause, out hasDecodeError);
                        }
                        if (!hasDecodeError)
                        {
                            dataTableCriteria.Rows[rowIndexHavingCondition][dataColumn] = DeserializeWhereClause(columnCriteria.Attributes["HavingCondition"].Value, gridColumn, SubqueryType.HavingClause, out hasDecodeError);
                        }
                    }
                }
            }

            // Order-by is loaded only after every grid column exists.
            LoadOrderBy();

            // The grid is bound only after its columns and decoded cell values are in place.
            gridControlCriteria.DataSource = dataTableCriteria;

            if (hasDecodeError)
            {
                Global.DisplayMessage(Global.GetString(typeof(QueryBuilderControl), "Decoding Where Condition"), Global.GetString(typeof(QueryBuilderControl), "There has been an error while decoding the Where Condition part of the saved model. The model will open without the Where Condition."));
            }
        }

		#endregion

		#region TRL Related Methods

		/// <summary>
		/// Tries in order: any mapped connection for a view TRL; an exact BaseTrl key in
		/// connectionMap; the saved-TRL key in connectionSubstitutionMap; for Sybase, substitution
		/// keys compared without their final ':' part; then a fuzzy field match. Throws
		/// InformationException when nothing matches.
		/// </summary>
		private Connection ResolveConnection(string trl, bool prompt)
        {
			TrlParser parser = new TrlParser(trl);
			IConnection result;
			// A view TRL takes the first value enumerated from connectionMap; if the map is empty
			// it falls through to the lookups below.
			if (parser.Scheme == "view")
            {
				foreach (IConnection viewConn in connectionMap.Values)
                {
					return (Connection)viewConn;
				}
			}

			if (connectionMap.TryGetValue(parser.BaseTrl, out result))
			{
				return (Connection)result;
			}
            ConnectionMap conn;
            if (connectionSubstitutionMap.TryGetValue(parser.BaseTrl, out conn))
            {
                return (Connection)conn.SubstituteConnection;
            }


	       // A key counts when its text before its last ':' parses as a Sybase TRL with the same
	       // BaseTrl. index > 0 skips keys with no colon or only a leading one.
	       if (parser.Scheme.Equals("Sybase"))
            {
                foreach (KeyValuePair<string, ConnectionMap> pair in connectionSubstitutionMap)
                {
                    int index = pair.Key.LastIndexOf(':');
                    if (index > 0)
                    {
                        string incomingSubstitution = pair.Key.Substring(0, index);
                        TrlParser incomingTrl = new TrlParser(incomingSubstitution);
                        if (incomingTrl.Scheme.Equals("Sybase") && incomingTrl.BaseTrl.Equals(parser.BaseTrl))
                        {
                            return (Connection)pair.Value.SubstituteConnection;
                        }
                    }
                }
            }

			// Fuzzy match for older queries.
			char[] fuzzy = { ':', '@' };
            // Example: BaseTrl "a:b@c" splits into [a, b, c], and a map key "a:x@c" matches
            // because fields 0 and 2 agree; field 1 is ignored. Both sides need at least three
            // fields.
            string[] trlFields = parser.BaseTrl.Split(fuzzy);
			foreach (KeyValuePair<string, IConnection> pair in connectionMap)
            {
                string[] mapFields = pair.Key.Split(fuzzy);
				if (mapFields.Length >= 3 && trlFields.Length >= 3)
				{
				    if (mapFields[0].Equals(trlFields[0])
					    && mapFields[2].Equals(trlFields[2]))
					{
						return (Connection)pair.Value;
					}
				}
			}
            throw new InformationException(Global.GetString(typeof(QueryBuilderControl), "Cannot open saved query \"{0}\" for selected connection \"{1}\".", parentDocumentForm.ShortDisplayFileName, Connection.Description));
		}

		/// <summary>
		/// Returns the first open connection whose TypeTrl location is a prefix of the TRL and
		/// whose DefaultSchema equals the TRL's schema, ignoring case under the invariant culture.
		/// Otherwise it defers to TrlScheme.ResolveOpenConnection.
		/// </summary>
		private static Connection ResolveOpenConnection(string trl)
		{
			foreach (Connection openConn in Global.Connections)
			{
				if (trl.StartsWith(openConn.TypeTrl.Location) && string.Compare(new TrlParser(trl).Schema, openConn.DefaultSchema, true, CultureInfo.InvariantCulture) == 0)
				{
					return openConn;
				}
			}
			return TrlScheme.ResolveOpenConnection(trl);
		}

		/// <summary>
		/// Needs a connection. It detaches the parent form's connection and finds each diagram
		/// table's saved TRL row, removing tables that have none. It resolves and attaches a TRL
		/// object, subquery, tooltip and column TRLs, and connects any table on another connection.
		/// It finally restores a single connection or sets up the heterogeneous one.
		/// </summary>
		private void LoadAssociatedTrls()
		{
			if (Connection == null)
			{
				throw new InformationException(Global.GetString(typeof(QueryBuilderControl), "Cannot resolve connection for saved query: {0}.", parentDocumentForm.ShortDisplayFileName));
			}
			string find = "ID = '{0}'";
			string trl;
			IConnection resolvedConnection = Connection;
			if (parentDocumentForm != null)
			{
				parentDocumentForm.Connection = null;
			}
			bool connectionUsed = false;
			foreach (TableObject table in new IterIsolate(diagramControl.Tables))
			{
				// Tables are looked up by ID in brace format ("B"), then by name for files that
				// stored names.
				DataRow[] queryRow = dataTableTrl.Select(string.Format(find, table.ID.ToString("B")));
				if (queryRow == null || queryRow.Length == 0)
				{
					queryRow = dataTableTrl.Select(string.Format(find, table.Name));
				}
				if (queryRow == null || queryRow.Length == 0)
				{
					// A table with no saved TRL row is removed from the diagram, not left
					// unresolved.
					diagramControl.Tables.Remove(table);
					continue;
				}
				trl = queryRow[0]["Trl"].ToString();
				TrlParser parser = new TrlParser(trl);
				// Overwritten for each table, so after the loop it holds the last table's
				// connection, or the starting Connection when no table remains.
				resolvedConnection = ResolveConnection(trl, true);
				if (resolvedConnection.DefaultSchema != parser.Schema)
				{
					// Later tables overwrite the schema chosen for earlier ones.
					SelectedDatabase = parser.Schema;
				}
				ITrl item = LocalCreateTrl(trl, resolvedConnection);
				table.Tag = item;

                // The Subquery column is checked first because files without subqueries lack it;
                // its value is HTML-decoded before use.
                if (dataTableTrl.Columns.Contains("Subquery") && !queryRow[0]["Subquery"].Equals(DBNull.Value))
                {
                    string subQueryTrl = HttpUtility.HtmlDecode(queryRow[0]["Subquery"].ToString());
                    AddSubQuery(subQueryTrl, table);
                }

				// A null tag means the TRL could not be created on the resolved connection.
				if (table.Tag == null) // Connection mismatch
				{
					throw new InformationException(Global.GetString(typeof(QueryBuilderControl), "Can not resolve object \"{0}\" for saved query \"{1}\" on connection \"{2}.\" Please ensure the connection is correct for this saved query.", table.Name, parentDocumentForm.ShortDisplayFileName, resolvedConnection.Name));
				}
				// The tooltip starts as the table name, is replaced by the object description,
				// then gains connection and comment lines on new lines.
				table.ToolTip = table.Name;
				if (item != null)
				{
					table.ToolTip = Global.GetString(typeof(QueryBuilderControl), "Object: {0}", item.Description);
					if (item.Connection != null)
					{
						table.ToolTip += Global.GetString(typeof(QueryBuilderControl), "\nConnection: {0}", item.Connection.Description);
					}
				}
				ITrlComment trlComment = item as ITrlComment;
				if (trlComment != null && !string.IsNullOrEmpty(trlComment.Comment))
				{
					if (string.IsNullOrEmpty(table.ToolTip))
					{
						table.ToolTip = Global.GetString(typeof(QueryBuilderControl), "Comment: {0}", trlComment.Comment);
					}
					else
					{
						table.ToolTip += "\n" + Global.GetString(typeof(QueryBuilderControl), "Comment: {0}", trlComment.Comment);
					}
				}
				foreach (ColumnObject column in table.Columns)
				{
					// Column rows are keyed by the table ID and column ID concatenated in brace
					// format, falling back to table name plus column name.
					queryRow = dataTableTrl.Select(string.Format(find, table.ID.ToString("B") + column.ID.ToString("B")));
					if (queryRow == null || queryRow.Length == 0)
						queryRow = dataTableTrl.Select(string.Format(find, table.Name + column.Name));

					if (queryRow != null && queryRow.Length > 0)
					{
						trl = queryRow[0]["Trl"].ToString();
						// Use old way to load column
						if (trl.StartsWith("~"))
						{
							// These columns get the plain text after "~" as their Tag instead of
							// an ITrl, so code reading column.Tag can meet either type.
							column.Tag = trl.Substring(1);
						}
						else
						{
							column.Tag = LocalCreateTrl(trl, resolvedConnection);
						}
					}
				}
				table.NeedsRefresh = TableNeedsUpdate(table);

				// Compares references: a table whose TRL carries a different connection object
				// triggers a heterogeneous connect for that item.
				if (Connection != item.Connection)
				{
					ConnectForHeterogeneousQuery(item);
					connectionUsed = true;
				}
			}
			// A heterogeneous query still gets one connect call when no table needed its own, and
			// its database is set to the connection's default schema.
			if (heterogeneousQuery)
			{
				if (!connectionUsed)
				{
					ConnectForHeterogeneousQuery();
				}
				SelectedDatabase = Connection.DefaultSchema;
			}
			else
			{
				// Runs the Connection setter, so the resolved connection is pushed to the UI and
				// nested builders before the parent form is reattached.
				Connection = resolvedConnection;
				if (parentDocumentForm != null)
				{
					parentDocumentForm.Connection = Connection;
				}
			}
		}

		/// <summary>
		/// For non-view TRLs the parser's BaseTrl is replaced with the connection's schema base,
		/// and an empty schema is filled with DefaultSchema. SQL-type TRLs are built from the
		/// original location string, so that rewrite only reaches parser.CreateTrl.
		/// </summary>
		private static ITrl LocalCreateTrl(string location, IConnection connection)
		{
			TrlParser parser = new TrlParser(location);
			if (parser.Scheme != "view")
			{
				parser.BaseTrl = connection.SchemaTrl.Parser.BaseTrl;
				if (string.IsNullOrEmpty(parser.Schema))
				{
					parser.Schema = connection.DefaultSchema;
				}
				if (parser.Type == "SQL")
				{
					if (parser.DatabaseObject == "COLUMN")
					{
						return new TableColumnFromSqlTrl(location, connection);
					}
					else
					{
						return TableFromSqlTrl.Create(location, connection, null);
					}
				}
			}
			return parser.CreateTrl(connection);
		}
		#endregion
        /// <summary>
        /// Adopts the saved notes table, or creates an empty one with Id and Notes columns in the
        /// tsm namespace and adds it to dataSetCriteria.
        /// </summary>
        private void BuildNotesTable(DataTable dataTable)
        {
            if (dataTable == null)
            {
                dataTableNotes = new DataTable();
                dataColumnNotesId = new DataColumn();
                dataColumnNotesNotes = new DataColumn();


                dataSetCriteria.Tables.Add(dataTableNotes);

                dataTableNotes.Columns.AddRange(new DataColumn[] {dataColumnNotesId, dataColumnNotesNotes});

                dataTableNotes.Prefix = "tsm";
                dataTableNotes.TableName = "tableNotes";

                // Attribute mapping writes these columns as XML attributes rather than child
                // elements when the set is saved.
                dataColumnNotesId.ColumnMapping = MappingType.Attribute;
                dataColumnNotesId.ColumnName = "Id";
                dataColumnNotesId.Namespace = "http://schemas.example/2005/07/05/ToadSqlModeler/";
                dataColumnNotesId.Prefix = "tsm";

                dataColumnNotesNotes.ColumnMapping = MappingType.Attribute;
                dataColumnNotesNotes.ColumnName = "Notes";
                dataColumnNotesNotes.Namespace = "http://schemas.example/2005/07/05/ToadSqlModeler/";
                dataColumnNotesNotes.Prefix = "tsm";
            }
            else
            {
                dataTableNotes = dataTable;
            }
        }

        #region Xml Version Conversion

        /// <summary>
        /// Expects a document whose root is tsm:CriteriaDataSet with diagram, where and distinct
        /// children. It returns a new document with a timestamp comment and a SqlModelerElement
        /// root holding the four elements the loaders read. It is static and touches no control
        /// state.
        /// </summary>
        private static string ConvertVersionOneXml( string xml )
        {
            XmlDocument oldDocument = new XmlDocument();
            // A null resolver stops the document load from fetching external DTDs or entities.
            oldDocument.XmlResolver = null;
            oldDocument.InnerXml = xml;

            XmlElement oldDataSetElement = oldDocument["tsm:CriteriaDataSet"];
            XmlElement oldDiagramElement = oldDataSetElement["DiagramElement"];
            XmlElement oldWhereElement = oldDataSetElement["WhereClauseElement"];
            XmlElement oldDistinctElement = oldDataSetElement["DistinctElement"];

            XmlDocument newDocument = new XmlDocument();
            XmlComment comment = newDocument.CreateComment(
                string.Format("Query Builder Save File: {0}", DateTime.Now));
            newDocument.AppendChild(comment);

            XmlElement rootElement = newDocument.CreateElement("SqlModelerElement");
            newDocument.AppendChild(rootElement);

            XmlElement dataSetElement = newDocument.CreateElement("DataSetElement");
            // The whole old root, children included, becomes DataSetElement's content; the other
            // three elements get copies of the matching old children's inner XML.
            dataSetElement.InnerXml = oldDataSetElement.OuterXml;
            newDocument.DocumentElement.AppendChild(dataSetElement);

            XmlElement diagramElement = newDocument.CreateElement("DiagramElement");
            diagramElement.InnerXml = oldDiagramElement.InnerXml;
            newDocument.DocumentElement.AppendChild(diagramElement);

            XmlElement whereElement = newDocument.CreateElement("WhereClauseElement");
            whereElement.InnerXml = oldWhereElement.InnerXml;
            newDocument.DocumentElement.AppendChild(whereElement);

            XmlElement distinctElement = newDocument.CreateElement("DistinctElement");
            distinctElement.InnerXml = oldDistinctElement.InnerXml;
            newDocument.DocumentElement.AppendChild(distinctElement);

            return newDocument.OuterXml;
        }
        #endregion
    }

}
