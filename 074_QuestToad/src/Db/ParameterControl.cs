/*
 * A WinForms user control that edits bind variables in a DevExpress grid with include, name,
 * comment, data type, direction and value columns, backed by a DataTable that also carries Context
 * and NameOriginal. When names are editable, setting Variables binds the table and appends a blank
 * entry row; editing a name normalizes it through TransformedName and appends a new blank row once
 * none is left. For each Value cell, CustomRowCellEdit builds an IDataParameter from the row and
 * picks an editor, first from the connection (cached per data type string), then from DbType
 * defaults. GetParameters turns every row into an IDataParameter through the static GetParameter.
 * The data type dropdown is filled from DataTypesBuilder, else the connection, else the DbType
 * names.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using Quest.Toad.Controls;
using System.Collections.Generic;
using Quest.Toad.Trl;
using Quest.Toad.Gui.Confirmations;
using Quest.Toad.Util;
using Quest.Toad.Grid;

namespace Quest.Toad.Db{

	public class ParameterControl : BaseUserControl{

		public delegate string[] DataTypesBuilderDelegate();
		/// <summary>
		/// When set, this takes precedence over the connection's type list, but it is only read
		/// inside UpdateDatatypes, so assign it before Connection is set or before the grid loads.
		/// </summary>
		public DataTypesBuilderDelegate DataTypesBuilder = null;

		private DevExpress.XtraGrid.Columns.GridColumn colName;
		private DevExpress.XtraGrid.Columns.GridColumn colDataType;
		private DevExpress.XtraGrid.Columns.GridColumn colValue;
		private DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox cbDataType;
		private DevExpress.XtraGrid.GridControl gridControl;
		private DevExpress.XtraGrid.Views.Grid.GridView gridView;
		private DevExpress.XtraGrid.Columns.GridColumn colDirection;
		private DevExpress.XtraEditors.Repository.RepositoryItemComboBox cbDirection;
		private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit;
		private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEdit;
		private DevExpress.XtraEditors.Repository.RepositoryItemDateEdit repositoryItemDateEdit;
		private DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit repositoryItemStringEdit;
		private DevExpress.XtraEditors.Repository.RepositoryItemMemoExEdit repositoryItemStringExpandedEdit;
		private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTimeSimpleEdit;
		private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemGuidEdit;
		private DevExpress.XtraEditors.Repository.RepositoryItemCalcEdit repositoryItemCalcEdit;
		private DevExpress.XtraEditors.Repository.RepositoryItemPopupContainerEdit repositoryItemBlobEdit;
		private DevExpress.XtraEditors.Repository.PersistentRepository externalRepository;
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Bare editor given to Value cells for which neither the connection nor the defaults
		/// supply one.
		/// </summary>
		private RepositoryItem emptyRepository = new RepositoryItem();
		private IConnection connection;
		private ITrl codeTrl;
		private DataTable variables;
		private DevExpress.XtraGrid.Columns.GridColumn colInclude;
		private RepositoryItemCheckEdit repositoryItemCheckEditInclude;
		private DevExpress.XtraGrid.Columns.GridColumn colDescription;
		private RepositoryItemTextEdit repositoryItemNameEdit;
		private Quest.Toad.Grid.BlobEditControl blobEditControl;
		private DevExpress.XtraEditors.PopupContainerControl popupContainerControl;
		/// <summary>
		/// Connection-provided editors keyed by DataTypeString, created lazily; only non-null
		/// editors are stored, so a type with no connection editor is looked up again for every
		/// cell.
		/// </summary>
		private Dictionary<string, RepositoryItem> extraRepositories;
		/// <summary>
		/// Row whose comment tooltip was last shown, so moving within the same row does not show it
		/// again.
		/// </summary>
		private DataRow currentRow;

		private static readonly object parameterChangedEvent = new object();
		static readonly object rowChangedEvent = new object();

		public ParameterControl(){
			InitializeComponent();
			Init();
		}

		
		/// <summary>
		/// By default only the Value column is editable; the Editable* properties reopen the
		/// others.
		/// </summary>
		private void Init(){
			colName.OptionsColumn.AllowEdit = false;
			colDataType.OptionsColumn.AllowEdit = false;
			colDescription.OptionsColumn.AllowEdit = false;
			colDirection.OptionsColumn.AllowEdit = false;
			colValue.OptionsColumn.AllowEdit = true;
		}

		protected override void Dispose( bool disposing ){
			if( disposing ) {
				if(components != null)
					components.Dispose();
				// Also empties the external repository that is handed to the connection when it
				// builds editors.
				externalRepository.Items.Clear();
			}
			base.Dispose(disposing);
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
		public IConnection Connection{
			get{ return connection; }
			set{
				this.connection=value;
				// Setting the connection rebuilds the data type list at once.
				UpdateDatatypes();
			}
		}

		public ITrl CodeTrl{
			get{ return codeTrl; }
			set{ codeTrl=value; }
		}

		public  bool EditableDataType{
			get{ return !this.colDataType.OptionsColumn.ReadOnly; }
			set{
				// ReadOnly and AllowEdit are kept in step, and the getter reads only ReadOnly.
				this.colDataType.OptionsColumn.ReadOnly=!value;
				this.colDataType.OptionsColumn.AllowEdit=value;
			}
		}

		[DefaultValue(false)]
		public bool EditableComment {
			get { return !this.colDescription.OptionsColumn.ReadOnly; }
			set {
				this.colDescription.OptionsColumn.ReadOnly = !value;
				this.colDescription.OptionsColumn.AllowEdit = value;
			}
		}

		[DefaultValue(false)]
		public bool EditableName {
			get { return !this.colName.OptionsColumn.ReadOnly; }
			set {
				this.colName.OptionsColumn.ReadOnly = !value;
				this.colName.OptionsColumn.AllowEdit = value;
			}
		}

		[DefaultValue(true)]
		public bool CommentVisible {
			get { return colDescription.Visible; }
			set { colDescription.Visible = value; }
		}

		[DefaultValue(true)]
		public bool IncludeVisible {
			get { return colInclude.Visible; }
			set { colInclude.Visible = value; }
		}

		public bool EditableValue{
			get{ return !this.colValue.OptionsColumn.ReadOnly; }
			set{
				this.colValue.OptionsColumn.ReadOnly=!value;
				this.colValue.OptionsColumn.AllowEdit=value;
			}
		}

		public bool DirectionVisible{
			get{ return colDirection.Visible; }
			set{ colDirection.Visible=value; }
		}

		public bool EditableDirection{
			get{ return !this.colDirection.OptionsColumn.ReadOnly; }
			set{
				this.colDirection.OptionsColumn.ReadOnly=!value;
				this.colDirection.OptionsColumn.AllowEdit=value;
			}
		}

		[DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Hidden), Browsable(false)]
		public GridView GridView{
			get{ return gridView; }
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public DataTable Variables{
			get{
				// Closing the editor first commits a pending cell edit into the table before it is
				// read.
				gridView.CloseEditor();
				if(variables != null) {
					//Check if we don't have last row with empty name
					foreach(DataRow row in variables.Rows) {
						if(string.IsNullOrEmpty((string)row["Name"])) {
							// Only the first blank-named row is removed, so callers get the named
							// rows; because AcceptChanges follows, the deletion is final and the
							// grid no longer shows a blank entry row until a name is edited or the
							// setter runs again.
							row.Delete();
							break;
						}
					}

					//Accept changes
					variables.AcceptChanges();
					return variables;
				}
				return null;
			}
			set{
				variables=value;
				gridControl.DataSource=value;
				// EditableName must be set before Variables for the blank entry row to be added;
				// the table needs the columns written by AppendEmptyRow.
				if(EditableName) AppendEmptyRow();
			}
		}

		/// <summary>
		/// Entry row defaults: String type, included, IN direction.
		/// </summary>
		private void AppendEmptyRow() {
			DataRow newRow = variables.NewRow();
			newRow["Name"] = String.Empty;
			newRow["Context"] = String.Empty;
			newRow["DataTypeString"] = "String";
			newRow["Include"] = true;
			newRow["Direction"] = "IN";
			variables.Rows.Add(newRow);
		}

		//Add datatypes to dropdown.
		private void UpdateDatatypes() {
			// EndUpdate sits in finally so the combo leaves update mode even if the builder or
			// connection throws.
			cbDataType.BeginUpdate();
			try {
				cbDataType.Items.Clear();
				string[] names;
				if(DataTypesBuilder!=null)
				{					
					names=DataTypesBuilder();					
				}
				else if(this.connection!=null){
					names=this.connection.GetDataTypeNames();
				}
				else{
					// With neither a builder nor a connection, the list is the DbType enum names
					// such as "AnsiString" or "Int32".
					names=Enum.GetNames(typeof(DbType));
				}
				ImageComboBoxItem[] items = new ImageComboBoxItem[names.Length];
				for(int i=0; i<names.Length; i++){
					ImageComboBoxItem item = new ImageComboBoxItem(names[i], names[i], 93);
					items[i] = item;
				}
				cbDataType.Items.AddRange(items);
			}
			finally {cbDataType.EndUpdate();}
		}

		/// <summary>
		/// Returns an array of all the parameters as IDataParameters.
		/// Unchecked parameters are returned with null values.
		/// </summary>
		/// <returns>The variables as an array of IDataParameters</returns>
		public IDataParameter[] GetParameters() {
			// One parameter per row in table order, including a blank entry row if present;
			// Variables must have been set.
			ArrayList ar = new ArrayList();
			foreach(DataRow row in variables.Rows){
				ar.Add(GetParameter(this.Connection, row, this.IncludeVisible, this.CodeTrl));
			}
			return(IDataParameter[])ar.ToArray(typeof(IDataParameter));
		}

		/// <summary>
		/// Returns parameter based on row from Variables
		/// </summary>
		public static IDataParameter GetParameter(IConnection connection, DataRow row) {
			// The public overload always applies the Include check and passes no code translator.
			return GetParameter(connection, row, true, null);
		}

		protected static IDataParameter GetParameter(IConnection connection, DataRow row, bool include, ITrl codeTrl) {
			string name=(string)row["Name"];
			IDataParameter result;
			// Without a connection a SqlParameter is used and DataTypeString must be a DbType
			// name, otherwise Enum.Parse throws.
			if(connection!=null){
				result=connection.CreateParameterEx(codeTrl, row);
			}
			else{
				result=new System.Data.SqlClient.SqlParameter();
				result.DbType=(DbType)Enum.Parse(typeof(DbType), (string)row["DataTypeString"]);
			}
			// Names starting with a space keep the parameter's default name. Without a connection,
			// a leading ':', '?' or '@' becomes '@': ":id" gives "@id", while "id" stays "id".
			if(!name.StartsWith(" ")){
				if(connection!=null){
					result.ParameterName=connection.ParameterName(name);
				}
				else if(name.IndexOfAny(new char [] {':', '?', '@'})==0)
				{
					result.ParameterName="@"+name.Substring(1);
				}
				else
				{
					result.ParameterName=name;
				}
			}
			if(connection!=null){
				((Quest.Toad.Db.Connection)connection).AssignParameterValue(result, row["Value"]);
			}
			else{
				Quest.Toad.Db.Connection.AssignParameterValueDefault(result, row["Value"]);
			}
			// Runs after the value is assigned so it overrides it: an Include of DBNull or false
			// leaves the parameter with a null Value.
			if(include)
			{
				if(row["Include"]==DBNull.Value || (row["Include"]!=DBNull.Value && !(bool)row["Include"]))
				result.Value=null;
			}
			if(row["NameOriginal"] as string!=null){
				result.SourceColumn=row["NameOriginal"] as string;
			}
			// "OUT", "INOUT" and "RETURN" map to their directions; "IN" and any other text become
			// Input.
			switch((string)row["Direction"]){
				case "OUT":
					result.Direction=ParameterDirection.Output;
					break;
				case "INOUT":
					result.Direction=ParameterDirection.InputOutput;
					break;
				case "RETURN":
					result.Direction=ParameterDirection.ReturnValue;
					break;
				default:
					result.Direction=ParameterDirection.Input;
					break;
			}
			return result;
		}

		private void InitBlobEditor(){
			// The popup and blob editor are built once and attached to the default Binary editor;
			// this runs before each connection lookup so the default is ready when the connection
			// supplies none.
			if(this.blobEditControl==null){
				this.popupContainerControl=new DevExpress.XtraEditors.PopupContainerControl();
				this.blobEditControl=new Quest.Toad.Grid.BlobEditControl();
				this.blobEditControl.ReadOnly=false;
				this.popupContainerControl.Controls.Add(this.blobEditControl);
				this.blobEditControl.Dock=DockStyle.Fill;
				this.repositoryItemBlobEdit.PopupControl=popupContainerControl;
			}
		}

		/// <summary>
		/// A full parameter is built for the row on every call, which calls into the connection; a
		/// row handle with no DataRow returns null.
		/// </summary>
		protected RepositoryItem GetRepository(int rowHandle){
			DataRow row = gridView.GetDataRow(rowHandle);
			if(row != null){
				IDataParameter parameter = GetParameter(this.Connection, row, this.IncludeVisible, codeTrl);
				RepositoryItem item;
				item=GetRepositoryFromConnection(row, parameter);
			
				if(item==null){
					item=GetRepositoryFromDefaults(row, parameter);
				}
				return item;
			}
			return null;
		}

		private RepositoryItem GetRepositoryFromDefaults(DataRow row, IDataParameter param) {
			//Let's check logicaly
			if(IsNumericType(param)){
				return this.repositoryItemCalcEdit;
			}
			switch(param.DbType){
				case DbType.AnsiString:
				case DbType.String:
				case DbType.AnsiStringFixedLength:
				case DbType.StringFixedLength:
					return repositoryItemStringEdit;
				case DbType.Date:
				case DbType.DateTime:
					return repositoryItemDateEdit;
				case DbType.Boolean:
					return this.repositoryItemCheckEdit;
				case DbType.Guid:
					return repositoryItemGuidEdit;
				case DbType.Time:
					return this.repositoryItemTimeSimpleEdit;
				case DbType.Xml:
					return repositoryItemStringExpandedEdit;
				// Binary uses the blob popup editor. Object has no default editor, so the caller
				// falls back to an empty repository item.
				case DbType.Binary:
					return repositoryItemBlobEdit;
				case DbType.Object:
					return null;
				default:
					return repositoryItemTextEdit;
			}
		}

		private static bool IsNumericType(IDataParameter param) {
			switch(param.DbType){
				case DbType.Byte:
				case DbType.Currency:
				case DbType.Decimal:
				case DbType.Double:
				case DbType.Int16:
				case DbType.Int32:
				case DbType.Int64:
				case DbType.SByte:
				case DbType.Single:
				case DbType.UInt16:
				case DbType.UInt32:
				case DbType.UInt64:
				case DbType.VarNumeric:
					return true;
				default:
					return false;
			}
		}

		private RepositoryItem GetRepositoryFromConnection(DataRow row, IDataParameter param) {
			//Init BlobEditor
			this.InitBlobEditor();

			RepositoryItem repositoryItem = null;
			if(param!=null){
				//Read from connection
				string name=row["DataTypeString"].ToString();
				// Example: the first Value cell typed "Int32" asks the connection; a non-null
				// editor is cached, and later "Int32" cells reuse it without asking again.
				if(extraRepositories==null || !extraRepositories.ContainsKey(name)){
					if(extraRepositories==null) extraRepositories=new Dictionary<string, RepositoryItem>();
					if(connection!=null){
						repositoryItem = ((Quest.Toad.Db.Connection)this.connection).GetRepositoryItem(param, externalRepository);
						if(repositoryItem != null) {
							//For enum forms for blobs we need to connect blob edit control to popupcontainer
							RepositoryItemPopupContainerEdit popupEdit = repositoryItem as RepositoryItemPopupContainerEdit;
							// For popup editors whose first child is a BlobEditControl, that
							// control is made writable so values can be entered.
							if(popupEdit!=null && popupEdit.PopupControl!=null && popupEdit.PopupControl.Controls.Count>0)
							{
								//Check if we have our blob editor control inside
								IGridPopupEditor popupEditControl = popupEdit.PopupControl.Controls[0] as IGridPopupEditor;
								if(popupEditControl!=null && popupEditControl is BlobEditControl)
								{
									popupEditControl.ReadOnly=false;
								}
							}
							extraRepositories.Add(name, repositoryItem);
							// The handler is attached once per cached editor, so Ctrl+Enter
							// commits the row in connection-provided editors.
							repositoryItem.KeyDown+=new KeyEventHandler(item_KeyDown);
						}
					}
				}
				else if(extraRepositories!=null){
					repositoryItem = extraRepositories[name];
				}
			}
			return repositoryItem;
		}

		public event EventHandler ParameterChanged{
			add { base.Events.AddHandler(parameterChangedEvent, value); }
			remove { base.Events.RemoveHandler(parameterChangedEvent, value); }
		}

		
		/// <summary>
		/// A Name edit is normalized, then if no blank-named row remains one is appended: typing
		/// "x" into the entry row with no connection keeps "x" and adds a fresh blank row. Every
		/// column change raises ParameterChanged.
		/// </summary>
		private void gridView_CellValueChanged(object sender, CellValueChangedEventArgs e) {
			if(e.Column==colName){
				DataRow row=gridView.GetDataRow(e.RowHandle);
				if(row!=null){
					row["Name"]=TransformedName(row, (string)row["Name"]);
				}

				bool hasEmpty = false;
				foreach(DataRow checkRow in variables.Rows){
					if(string.IsNullOrEmpty((string)checkRow["Name"])){
						hasEmpty=true;
						break;
					}
				}
				//Accept changes
				variables.AcceptChanges();
				if(!hasEmpty)AppendEmptyRow();
			}
			EventHandler pc = (EventHandler) Events[parameterChangedEvent];
			if(pc!=null) pc(this, EventArgs.Empty);
		}

		public event EventHandler RowChanged{
			add { base.Events.AddHandler(rowChangedEvent, value); }
			remove { base.Events.RemoveHandler(rowChangedEvent, value); }
		}		
		
		/// <summary>
		/// Forwards focus changes to RowChanged subscribers.
		/// </summary>
		private void gridView_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e) {		  
			EventHandler pc = (EventHandler) Events[rowChangedEvent];
			if(pc!=null) pc(this, EventArgs.Empty);
		}		

		#region Functions to make HTML like textbox
		/// <summary>
		/// Ctrl+Enter closes the editor and posts the row instead of inserting a line break.
		/// </summary>
		private void item_KeyDown(object sender, KeyEventArgs e) {
			if(e.Modifiers==Keys.Control && (e.KeyData & Keys.Return) == Keys.Return){
				if(gridView.IsEditing){
					gridView.CloseEditor();
				}
				gridView.UpdateCurrentRow();
				e.Handled = true;
			}
		}
		private void gridControl_ProcessGridKey(object sender, KeyEventArgs e) {
			// Enter moves focus down one row unless on the last data row; when no editor is open
			// the key is consumed so the grid does nothing else with it.
			if(e.KeyCode == Keys.Return){  
				if(gridView.FocusedRowHandle < gridView.DataRowCount - 1)
					gridView.FocusedRowHandle++; 
	  
				if(!gridView.IsEditing){
					e.Handled = true;
					e.SuppressKeyPress = true;
				}
			}
		}
		private void gridView_KeyPress(object sender, KeyPressEventArgs e) {
			// Swallows carriage return and line feed so they never reach cell text.
			if( e.KeyChar == '\n' || e.KeyChar=='\r'){
				e.Handled=true;
			}
		}
		#endregion

		private void gridControl_Load(object sender, EventArgs e) {

			// The Value column is focused and re-enabled each time the grid loads; without a
			// connection the default type list is built here.
			gridView.FocusedColumn=colValue;

			//FIX Editor Sheduler mode for MS SqlServer 2005
			this.colValue.OptionsColumn.AllowEdit=true;

			//We only init defaults when we don't have connection
			if(this.Connection==null){
				UpdateDatatypes();
			}
		}

		private void gridView_CustomRowCellEdit(object sender, CustomRowCellEditEventArgs e) {
			if(e.Column==colValue){
				// Runs for every Value cell as it is drawn or edited. A null editor (Object or
				// nothing found) falls back to a bare RepositoryItem, and the editor is
				// assigned only when it changes.
				RepositoryItem repo=GetRepository(e.RowHandle);
				if(repo!=null){
					if(e.RepositoryItem!=repo){
						e.RepositoryItem = repo;
					}
				}
				else{
					if(e.RepositoryItem!=emptyRepository){
						e.RepositoryItem=emptyRepository;
					}
				}
			}
		}

		private void cbDataType_EditValueChanged(object sender, EventArgs e) {
			// Changing the data type clears the focused row's Value; the grid update is queued
			// with BeginInvoke so it runs after the current event returns.
			gridControl.DefaultView.SetFocusedRowCellValue("Value", null);
			gridControl.BeginInvoke(new MethodInvoker(gridControl.Update));
		}

		internal void FocusFirstValue(){
			gridView.FocusedColumn=colValue;
			gridView.Focus();
		}

		private void repositoryItemCheckEditInclude_EditValueChanged(object sender, EventArgs e) {
			// Posts the checkbox value at once so the row's Include changes without leaving the
			// cell.
			gridView.PostEditor();
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ParameterControl));
			this.gridControl = new DevExpress.XtraGrid.GridControl();
			this.externalRepository = new DevExpress.XtraEditors.Repository.PersistentRepository(this.components);
			this.gridView = new DevExpress.XtraGrid.Views.Grid.GridView();
			this.colInclude = new DevExpress.XtraGrid.Columns.GridColumn();
			this.repositoryItemCheckEditInclude = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
			this.colName = new DevExpress.XtraGrid.Columns.GridColumn();
			this.repositoryItemNameEdit = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
			this.colDescription = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colDataType = new DevExpress.XtraGrid.Columns.GridColumn();
			this.cbDataType = new DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox();
			this.colDirection = new DevExpress.XtraGrid.Columns.GridColumn();
			this.cbDirection = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
			this.colValue = new DevExpress.XtraGrid.Columns.GridColumn();
			this.repositoryItemTextEdit = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
			this.repositoryItemCheckEdit = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
			this.repositoryItemDateEdit = new DevExpress.XtraEditors.Repository.RepositoryItemDateEdit();
			this.repositoryItemStringEdit = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
			this.repositoryItemStringExpandedEdit = new DevExpress.XtraEditors.Repository.RepositoryItemMemoExEdit();
			this.repositoryItemTimeSimpleEdit = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
			this.repositoryItemGuidEdit = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
			this.repositoryItemCalcEdit = new DevExpress.XtraEditors.Repository.RepositoryItemCalcEdit();
			this.repositoryItemBlobEdit = new DevExpress.XtraEditors.Repository.RepositoryItemPopupContainerEdit();
			((System.ComponentModel.ISupportInitialize)(this.gridControl)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gridView)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEditInclude)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemNameEdit)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.cbDataType)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.cbDirection)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemDateEdit)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemDateEdit.VistaTimeProperties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemStringEdit)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemStringExpandedEdit)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemTimeSimpleEdit)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemGuidEdit)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemCalcEdit)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemBlobEdit)).BeginInit();
			this.SuspendLayout();
			// 
			// gridControl
			// 
			resources.ApplyResources(this.gridControl, "gridControl");
			this.gridControl.ExternalRepository = this.externalRepository;
			this.helpTopicProvider.SetHelpFile(this.gridControl, "");
			this.helpTopicProvider.SetHelpTopic(this.gridControl, "");
			this.gridControl.MainView = this.gridView;
			this.gridControl.Name = "gridControl";
			this.gridControl.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.cbDataType,
            this.cbDirection,
            this.repositoryItemTextEdit,
            this.repositoryItemCheckEdit,
            this.repositoryItemDateEdit,
            this.repositoryItemStringEdit,
            this.repositoryItemStringExpandedEdit,
            this.repositoryItemTimeSimpleEdit,
            this.repositoryItemGuidEdit,
            this.repositoryItemCalcEdit,
            this.repositoryItemBlobEdit,
            this.repositoryItemCheckEditInclude,
            this.repositoryItemNameEdit});
            this.gridControl.ToolTipController = this.toolTip;
            this.gridControl.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView});
            this.gridControl.Load += new System.EventHandler(this.gridControl_Load);
            this.gridControl.MouseMove += new MouseEventHandler(gridControl_MouseMove);
            this.gridControl.ProcessGridKey += new KeyEventHandler(this.gridControl_ProcessGridKey);
			// 
			// gridView
			// 
            this.gridView.Appearance.Row.BackColor = ((System.Drawing.Color)(resources.GetObject("gridView.Appearance.Row.BackColor")));
            this.gridView.Appearance.Row.Options.UseBackColor = true;
            this.gridView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colInclude,
            this.colName,
            this.colDescription,
            this.colDataType,
            this.colDirection,
            this.colValue});
            this.gridView.GridControl = this.gridControl;
			resources.ApplyResources(this.gridView, "gridView");
			this.gridView.Name = "gridView";
            this.gridView.OptionsBehavior.AllowIncrementalSearch = true;
            this.gridView.OptionsCustomization.AllowFilter = false;
            this.gridView.OptionsCustomization.AllowGroup = false;
            this.gridView.OptionsMenu.EnableColumnMenu = false;
            this.gridView.OptionsMenu.EnableFooterMenu = false;
            this.gridView.OptionsMenu.EnableGroupPanelMenu = false;
            this.gridView.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
            this.gridView.OptionsView.ShowGroupPanel = false;
            this.gridView.OptionsView.ShowIndicator = false;
            this.gridView.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(this.gridView_FocusedRowChanged);
            this.gridView.CellValueChanged += new DevExpress.XtraGrid.Views.Base.CellValueChangedEventHandler(this.gridView_CellValueChanged);
            this.gridView.CustomRowCellEdit += new DevExpress.XtraGrid.Views.Grid.CustomRowCellEditEventHandler(this.gridView_CustomRowCellEdit);
            this.gridView.KeyPress += new KeyPressEventHandler(this.gridView_KeyPress);			
			// 
			// col_Include
			// 
            resources.ApplyResources(this.colInclude, "colInclude");
            this.colInclude.ColumnEdit = this.repositoryItemCheckEditInclude;
            this.colInclude.FieldName = "Include";
            this.colInclude.Name = "colInclude";
			// 
			// repositoryItemCheckEditInclude
			// 
            resources.ApplyResources(this.repositoryItemCheckEditInclude, "repositoryItemCheckEditInclude");
            this.repositoryItemCheckEditInclude.Name = "repositoryItemCheckEditInclude";
            this.repositoryItemCheckEditInclude.NullStyle = DevExpress.XtraEditors.Controls.StyleIndeterminate.Unchecked;
            this.repositoryItemCheckEditInclude.EditValueChanged += new EventHandler(repositoryItemCheckEditInclude_EditValueChanged);
			// 
			// col_Name
			// 
			resources.ApplyResources(this.colName, "colName");
			this.colName.ColumnEdit = this.repositoryItemNameEdit;
			this.colName.FieldName = "Name";
			this.colName.Name = "colName";
            this.colName.OptionsColumn.AllowEdit = false;
            this.colName.OptionsColumn.ReadOnly = true;
			
            resources.ApplyResources(this.repositoryItemNameEdit, "repositoryItemNameEdit");
            this.repositoryItemNameEdit.Name = "repositoryItemNameEdit";
            this.repositoryItemNameEdit.Validating += new System.ComponentModel.CancelEventHandler(this.repositoryItemNameEdit_Validating);
			
			// colDescription
            resources.ApplyResources(this.colDescription, "colDescription");
			this.colDescription.FieldName ="Comment";
			this.colDescription.Name = "colDescription";
            // 
			// col_dataType
			// 
			resources.ApplyResources(this.colDataType, "colDataType");
			this.colDataType.ColumnEdit = this.cbDataType;
			this.colDataType.FieldName = "DataTypeString";
			this.colDataType.Name = "colDataType";
			// 
			// cb_DataType
			// 
			resources.ApplyResources(this.cbDataType, "cbDataType");
			this.cbDataType.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
                new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("cbDataType.Buttons")))),
            });
			this.cbDataType.CaseSensitiveSearch = true;
			this.cbDataType.Name = "cbDataType";
			this.cbDataType.Sorted = true;
			this.cbDataType.EditValueChanged += new System.EventHandler(this.cbDataType_EditValueChanged);
			// 
			// col_Direction
			// 
			resources.ApplyResources(this.colDirection, "colDirection");
			this.colDirection.ColumnEdit = this.cbDirection;
			this.colDirection.FieldName = "Direction";
			this.colDirection.Name = "colDirection";
			// 
			// cb_Direction
			// 
			resources.ApplyResources(this.cbDirection, "cbDirection");
			this.cbDirection.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
                new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("cbDirection.Buttons"))))});
            this.cbDirection.Items.AddRange(new object[] {
                resources.GetString("cbDirection.Items"),
                resources.GetString("cbDirection.Items1"),
                resources.GetString("cbDirection.Items2"),
                resources.GetString("cbDirection.Items3")});
            this.cbDirection.Name = "cbDirection";
			this.cbDirection.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			// 
			// colValue
			// 
			resources.ApplyResources(this.colValue, "colValue");
			this.colValue.FieldName = "Value";
			this.colValue.Name = "colValue";
			this.colValue.OptionsColumn.AllowIncrementalSearch = false;
			// 
			// repositoryItemTextEdit
			// 
			resources.ApplyResources(this.repositoryItemTextEdit, "repositoryItemTextEdit");
			this.repositoryItemTextEdit.Name = "repositoryItemTextEdit";
			// 
			// repositoryItemCheckEdit
			// 
			resources.ApplyResources(this.repositoryItemCheckEdit, "repositoryItemCheckEdit");
			this.repositoryItemCheckEdit.Name = "repositoryItemCheckEdit";
			// 
			// repositoryItemDateEdit
			// 
			resources.ApplyResources(this.repositoryItemDateEdit, "repositoryItemDateEdit");
			this.repositoryItemDateEdit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
                new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemDateEdit.Buttons"))))});
            this.repositoryItemDateEdit.Name = "repositoryItemDateEdit";
            this.repositoryItemDateEdit.VistaTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
                new DevExpress.XtraEditors.Controls.EditorButton()});
			// 
			// repositoryItemStringEdit
			// 
			resources.ApplyResources(this.repositoryItemStringEdit, "repositoryItemStringEdit");
			this.repositoryItemStringEdit.Name = "repositoryItemStringEdit";
			// 
			// repositoryItemStringExpandedEdit
			// 
			resources.ApplyResources(this.repositoryItemStringExpandedEdit, "repositoryItemStringExpandedEdit");
			this.repositoryItemStringExpandedEdit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
                new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemStringExpandedEdit.Buttons"))))});
            this.repositoryItemStringExpandedEdit.Name = "repositoryItemStringExpandedEdit";
			// 
			// repositoryItemTimeSimpleEdit
			// 
			resources.ApplyResources(this.repositoryItemTimeSimpleEdit, "repositoryItemTimeSimpleEdit");
			this.repositoryItemTimeSimpleEdit.Name = "repositoryItemTimeSimpleEdit";
			// 
			// repositoryItemGuidEdit
			// 
			resources.ApplyResources(this.repositoryItemGuidEdit, "repositoryItemGuidEdit");
			this.repositoryItemGuidEdit.Name = "repositoryItemGuidEdit";
			// 
			// repositoryItemCalcEdit
			// 
			resources.ApplyResources(this.repositoryItemCalcEdit, "repositoryItemCalcEdit");
			this.repositoryItemCalcEdit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
                new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemCalcEdit.Buttons"))))});
            this.repositoryItemCalcEdit.Name = "repositoryItemCalcEdit";
			// 
			// repositoryItemBlobEdit
			// 
			resources.ApplyResources(this.repositoryItemBlobEdit, "repositoryItemBlobEdit");
			this.repositoryItemBlobEdit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
                new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemBlobEdit.Buttons"))))});
            this.repositoryItemBlobEdit.Name = "repositoryItemBlobEdit";
			// 
			// ParameterControl
			// 
			this.Controls.Add(this.gridControl);
			this.helpTopicProvider.SetHelpFile(this, "Toad.chm");
			this.helpTopicProvider.SetHelpTopic(this, "Editor\\Set_Bind_Variables.htm");
			resources.ApplyResources(this, "$this");
			this.Name = "ParameterControl";
			((System.ComponentModel.ISupportInitialize)(this.gridControl)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gridView)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEditInclude)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemNameEdit)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.cbDataType)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.cbDirection)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemDateEdit.VistaTimeProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemDateEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemStringEdit)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemStringExpandedEdit)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemTimeSimpleEdit)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemGuidEdit)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemCalcEdit)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemBlobEdit)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Shows the Comment of the row under the pointer as a tooltip, once per row; the table
		/// needs a Comment column, and rows with an empty comment leave currentRow unchanged.
		/// </summary>
		private void gridControl_MouseMove(object sender, MouseEventArgs e) {
			string strInfo = string.Empty;

			DataRow row = null;
			Point p = Control.MousePosition;
			GridView view = (gridControl.FocusedView as GridView);
			GridHitInfo hi = view.CalcHitInfo(gridControl.PointToClient(p));
			if(hi.InRow) {
				row = view.GetDataRow(hi.RowHandle);
				strInfo = row["Comment"].ToString();
			}
			if(strInfo != string.Empty && row != currentRow) {
				toolTip.ShowHint(strInfo, p);
				currentRow = row;
			}
		}
		
		/// <summary>
		/// Follows GetParameter's naming rules, except that without a connection a leading ':', '?'
		/// or '@' is simply dropped: ":id" gives "id". The temporary parameter is disposed if it is
		/// disposable.
		/// </summary>
		private string TransformedName(DataRow row, string name){
			IDataParameter param;
			if(connection!=null){
				param=connection.CreateParameterEx(this.CodeTrl, row);
			}
			else{
				param=new System.Data.SqlClient.SqlParameter();
			}
			if(!name.StartsWith(" ")){
				if(connection!=null){
					param.ParameterName=connection.ParameterName(name);
				}
				else if(name.IndexOfAny(new char [] {':', '?', '@'})==0)
				{
					param.ParameterName=name.Substring(1);
				}
				else
				{
					param.ParameterName=name;
				}
			}
			string res=param.ParameterName;
			IDisposable d = param as IDisposable;
			if(d!=null)d.Dispose();
			return res;
		}

		private void repositoryItemNameEdit_Validating(object sender, System.ComponentModel.CancelEventArgs e) {
			BaseEdit textEdit = sender as BaseEdit;
			if(textEdit == null) return;
			DataRow row = gridView.GetFocusedDataRow();

			// An empty name only shows a message; validation is not cancelled here and goes on to
			// the duplicate check.
			if(string.IsNullOrEmpty (textEdit.Text))
			{
				ConfirmationForm.Show(
					Quest.Toad.Util.Global.GetString(typeof(ParameterControl), "Variable name can't be empty"),
					 new ConfParam[0]);
			}

			string name = this.TransformedName(row, textEdit.Text);

			//found double adressing
			foreach(DataRow dataRow in variables.Rows){
				if(dataRow==row)
					continue; // do not check same row

				// The typed name is transformed before being compared with the stored names, which
				// were transformed when edited; a match cancels validation so the editor stays
				// open, with one message per duplicate row.
				if((string)dataRow["Name"]==name){
					e.Cancel = true;
					ConfirmationForm.Show(
						Quest.Toad.Util.Global.GetString(typeof(ParameterControl), "That variable is already defined"),
						new ConfParam[0]);
				}
			}
		}

		public void DeleteSelected()
		{
			DataRow row = gridView.GetFocusedDataRow();
			if (row != null)
			{
				// The blank entry row cannot be deleted; AcceptChanges makes the deletion final at
				// once.
				if (!string.IsNullOrEmpty((string) row["Name"]))
				{
					row.Delete();
					variables.AcceptChanges();
				}
			}
		}
	}
}
