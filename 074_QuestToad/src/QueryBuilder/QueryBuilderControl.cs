/*
 * Declares the state of a sealed, partial Windows Forms user control for building SQL queries:
 * designer-created widgets (a diagram, a criteria grid with its repository editors, dock windows,
 * bar buttons and context menus), the DataSet tables behind the grid and its side lists, and plain
 * values that track SQL text, subquery nesting, modification, loading, execution and difference
 * highlighting. It implements IXmlSerializable, so its persisted form is written and read through
 * that interface's ReadXml and WriteXml methods. Every field is private except subQueryType and
 * addSubqueryFromFile, which are internal and so can be read and set by other types in the same
 * assembly.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Reflection;
using System.Drawing.Drawing2D;
using System.Threading;
using System.Xml.Serialization;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraPrinting;
using ActiproSoftware.SyntaxEditor;
using Gui = Quest.Toad.Gui;
using Quest.Toad.Editor;
using Quest.Toad.ModelerDrawing.DrawingControls;
using Quest.Toad.Util;
using Quest.Toad.Db;
using Quest.Toad.Controls;
using Quest.Toad.ScriptResults;
using DevExpress.XtraEditors.Repository;
using Trl = Quest.Toad.Trl;
using System.Collections.Generic;

namespace Quest.Toad.QueryBuilder
{
	/// <summary>
	/// Summary description for QueryBuilderControl.
	/// </summary>
	[SerializableAttribute]
    public sealed partial class QueryBuilderControl : BaseUserImageListControl, ISqlDocument, IXmlSerializable, Notification.IPersistentCacheEventSink, Gui.IConnectionControl
    {
        #region privateConstants

        private const string helpTag = "HELPTOPICKPATH";

        /// <summary>
        /// Each difference flag is a distinct power of two, so several can be combined in one int
        /// with bitwise OR and tested with AND; for example Insert | IsBlock | BlockStart gives 1 +
        /// 8 + 16 = 25, and 25 &amp; differenceMasktDelete is 0 because the bit for 2 is not set.
        /// </summary>
        private const int differenceMasktInsert = 1;
        private const int differenceMasktDelete = 2;
        private const int differenceMasktModify = 4;
        private const int differenceMasktIsBlock = 8;
        private const int differenceMasktBlockStart = 16;
        private const int differenceMasktBlockEnd = 32;
        #endregion
        
        #region privateVariables
        
        /// <summary>
        /// Standard Windows Forms designer container field; it starts null.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private Quest.Toad.ModelerDrawing.DrawingControls.DiagramControl diagramControl;
        private DevExpress.XtraGrid.Views.Grid.GridView gridViewCriteria;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnField;
        /// <summary>
        /// The DataSet groups the DataTable fields below, so the criteria, label, visible-index,
        /// notes, connections and order-by tables can be bound and serialized as one set.
        /// </summary>
        private DataSet dataSetCriteria;
        private DataTable dataTableCriteria;
        private DataColumn dataColumnCriteria;
        private DevExpress.XtraEditors.Repository.PersistentRepository persistentRepository;
        private GridControlCriteria gridControlCriteria;
        private RepositoryItemTextEdit repositoryItemTextEdit;
        private RepositoryItemPopupContainerEdit repositoryItemWhereCondition;
        private RepositoryItemComboBox repositoryItemAggregateFunction;
        private RepositoryItemRadioGroup repositoryItemSort;
        private RepositoryItemButtonEdit repositoryItemGroup;
        private RepositoryItemTextEdit repositoryItemTextEditReadOnly;
        private RepositoryItemCheckEdit repositoryItemVisible;
        private RepositoryItemTextEdit repositoryItemTextEditTableAlias;
        private DevExpress.XtraEditors.CheckEdit cbxDistinct;
        private DataTable dataTableTrl;
        private DataColumn dataColumnID;
        private DataColumn dataColumnTrl;
        private DataTable dataTableVisibleIndex;
        private DataColumn dataColumnColumnName;
        private DataColumn dataColumnVisibleIndex;
        private DataColumn dataColumnWidth;

        private RepositoryItemButtonEdit repositoryItemButtonEditWhereCondition;
        private ContextMenu contextMenuColumnObject;
        private MenuItem menuItemAddToOutput;
        private MenuItem menuItemWhereCondition;
        private MenuItem menuItemOrCondition;
        private MenuItem menuItemGroupBy;
        private MenuItem menuItemHavingCondition;
        private MenuItem menuItemVisible;
        private RepositoryItemPopupContainerEdit repositoryItemButtonEditWhereConditionReadOnly;
        private RepositoryItemComboBox repositoryItemAggregateFunctionReadOnly;
        private RepositoryItemRadioGroup repositoryItemSortReadOnly;
        private RepositoryItemButtonEdit repositoryItemGroupReadOnly;
        private RepositoryItemCheckEdit repositoryItemVisibleReadOnly;
        private RepositoryItemTextEdit repositoryItemTextEditReadOnlyDisabled;
        /// <summary>
        /// A System.Windows.Forms.Timer raises Tick on the UI thread through the message loop, so
        /// its handler can touch controls directly without Invoke.
        /// </summary>
        private System.Windows.Forms.Timer timerAddTrls;
        private DevExpress.XtraBars.BarButtonItem barButtonItemExecute;
        private DevExpress.XtraBars.BarButtonItem barButtonItemEditor;
        private DevExpress.XtraBars.BarButtonItem barButtonItemViewDOE;
        private DevExpress.XtraBars.BarButtonItem barButtonItemMQTableDOE;
        private DevExpress.XtraBars.BarButtonItem barButtonItemVisualizeQuery;
        private ContextMenu contextMenuSubQueryObject;
        private MenuItem menuItemDeleteSubQuery;
        private MenuItem menuItemSubQueryExecute;
        private MenuItem menuItemSubQueryOpenInEditor;
        private MenuItem menuItemSubQueryArrangeTables;
        private MenuItem menuItemSubQueryCalculatedFields;
        private ContextMenu contextMenuRelation;
        private MenuItem menuItemRelationNotes;
        private DataTable dataTableNotes;
        private DataColumn dataColumnNotesId;
        private DataColumn dataColumnNotesNotes;
        private MenuItem menuItemRelationRemoveNotes;
        private MenuItem menuItemFindLookup;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private MenuItem menuItemFindLookupRemove;
        private System.Windows.Forms.FlowLayoutPanel pnlTOPKeyword;
        private Quest.Toad.Controls.ToadLabel lblTOPKeyword;
        private Quest.Toad.Controls.ToadSpinEdit spinEditTOPKeyword;
        private DevExpress.XtraEditors.CheckEdit cbxPercent;
        /// <summary>
        /// Three columns: a connection, an XML payload and a subquery value, all held per row.
        /// </summary>
        private DataTable dataTableConnections;
        private DataColumn dataColumnConnection;
        private DataColumn dataColumnXml;
        private DataColumn dataColumnSubquery;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private ActiproSoftware.UIStudio.Dock.DockManager dockManager;
        private ActiproSoftware.UIStudio.Dock.ToolWindow toolWindowDiagram;
        private ActiproSoftware.UIStudio.Dock.ToolWindow toolWindowGeneratedQuery;
        private ActiproSoftware.UIStudio.Dock.ToolWindowContainer toolWindowContainer2;
        private ActiproSoftware.UIStudio.Dock.ToolWindow toolWindowResults;
        private System.Windows.Forms.Panel panelCriteria;
        private NJFLib.Controls.CollapsibleSplitter collapsibleSplitter1;
        private DevExpress.XtraBars.BarManager barManager;
        private DevExpress.XtraBars.BarButtonItem menuItemExecute;
        private DevExpress.XtraBars.BarButtonItem menuItemAddSubquery;
        private DevExpress.XtraBars.BarButtonItem menuItemEditor;
        private DevExpress.XtraBars.BarButtonItem menuItemArrange;
        private DevExpress.XtraBars.BarButtonItem menuItemCalculateFields;
        private DevExpress.XtraBars.BarButtonItem menuItemDiagramNotes;
        private DevExpress.XtraBars.BarButtonItem menuItemDiagramRemoveNotes;
        private DevExpress.XtraBars.BarButtonItem menuItemOptions;
        private DevExpress.XtraBars.PopupMenu contextMenuDiagramControl;
        private ContextMenu contextMenuGlobalWhereClause;
        private MenuItem menuItem5;
        private MenuItem menuItemEditWhereClause;
        private DevExpress.XtraEditors.PanelControl pnlDifferenceHighlighting;
        private DevExpress.XtraEditors.PanelControl pnlCharLegend;
        private DevExpress.XtraEditors.PanelControl pnlModLegend;
        private DevExpress.XtraEditors.PanelControl pnlInsLegend;
        private DevExpress.XtraBars.BarButtonItem barButtonItemGlobalWhereClause;
        private DevExpress.XtraBars.BarButtonItem barButtonItemGlobalHavingClause;
        private DevExpress.XtraBars.BarButtonItem barButtonItem1;
        private DevExpress.XtraBars.BarButtonItem barButtonItemRefreshObjects;
        private MenuItem menuItemRefreshObject;
        private DevExpress.XtraBars.BarButtonItem barButtonItemAddGroupBy;
        /// <summary>
        /// Order-by table with a column name, a display name and an order value per row.
        /// </summary>
        private System.Data.DataTable dataTableOrderBy;
        private System.Data.DataColumn dataColumnOrderColumnName;
        private System.Data.DataColumn dataColumnOrderName;
        private System.Data.DataColumn dataColumnOrder;
        private DevExpress.XtraEditors.PanelControl panelMode;
        private DevExpress.XtraBars.BarButtonItem CancelQueryButton;
        private DevExpress.XtraBars.BarButtonItem ANSIJoinToggle;
        private DevExpress.XtraBars.BarButtonItem ExplainButton;
        private DevExpress.XtraBars.BarButtonItem AutoSizeButton;
        private MenuItem menuItem1;
        private MenuItem menuItemLeftJoin;
        private MenuItem menuItemRightJoin;
        private RepositoryItemButtonEdit repositoryItemButtonEditGlobalClause;
        private RepositoryItemButtonEdit repositoryItemButtonEditGlobalWhereClause;
        private RepositoryItemButtonEdit repositoryItemButtonEditGlobalHavingClause;
        private RepositoryItemComboBox repositoryItemComboBoxSort;
        private RepositoryItemButtonEdit repositoryItemButtonEditFieldColumnDisabled;
        private RepositoryItem repositoryItemHidden;
        /// <summary>
        /// Also a Windows Forms timer, so its ticks run on the UI thread and stop firing while that
        /// thread is busy.
        /// </summary>
        private System.Windows.Forms.Timer execution_timer;
        private MenuItem mnDeleteFromOutput;
        private DevExpress.XtraBars.BarButtonItem bbiAddVirtualView;


        // Connection information (is a Workspace connection)
        private IConnection connection;

        /// <summary>
        /// Embedded editor.
        /// </summary>
        private EditorControl editorControl;
        /// <summary>
        /// Plain string held apart from editorControl, so a text value can be kept even while no
        /// editor instance exists.
        /// </summary>
        private string editorControlText;

        /// <summary>
        /// Contains the criteria names.
        /// </summary>
        private ArrayList criteriaNames;
        /// <summary>
        /// These row indexes are int fields, so until assigned they all default to 0 and point at
        /// the same grid row; code that reads them must run after they have been set.
        /// </summary>
        private int rowIndexTable;
        private int rowIndexDatabase;
        private int rowIndexAggregateFunction;
        private int rowIndexWhereCondition;
        private int rowIndexOrWhereCondition;
        private int rowIndexGroupBy;
        private int rowIndexHavingCondition;
        private int rowIndexSort;
        private int rowIndexVisible;
        private int rowIndexFieldAlias;
        private int rowIndexTableAlias;

        /// <summary>
        /// Message displayed on group by in criteria grid.
        /// </summary>
        private string groupByMessage;

        /// <summary>
        /// Null until a results control is created, so callers must check it before use.
        /// </summary>
        private ScriptResultsControl scriptResultsControl = null;

        /// <summary>
        /// Sql text of the query.
        /// </summary>
        private string sqlText = "";

        /// <summary>
        /// Used in case if the user doesn't want 
        /// to modify sql text (but the text will be modified).
        /// </summary>
        private string unmodifiedSqlText = null;

        /// <summary>
        /// Starts at 100; being an int it cannot hold fractional zoom values, which must be rounded
        /// before they are stored.
        /// </summary>
        private int zoom = 100;

        /// <summary>
        /// Null by default; a ColumnObject is stored here only when one is assigned.
        /// </summary>
        private ColumnObject parentColumn = null;

        /// <summary>
        /// Null by default, like the name and control fields that follow.
        /// </summary>
        private DataColumn currentDataColumn = null;
        private string parentColumnName = null;
        /// <summary>
        /// Typed as QueryBuilderControl, so one control can refer to another of the same type; with
        /// this null and subQueryType at NoSubquery, a new instance starts with no parent.
        /// </summary>
        private QueryBuilderControl parentModel = null;
        /// <summary>
        /// Internal rather than private, so other types in the assembly can read or change the
        /// subquery kind directly.
        /// </summary>
        internal SubqueryType subQueryType = SubqueryType.NoSubquery;

        /// <summary>
        /// Subquery condition text, null when none has been set.
        /// </summary>
        private string subQueryCondition = null;
        private CommandResult commandResult = null;
        private QueryBuilder parentDocumentForm = null;

        /// <summary>
        /// True if query uses set operator - UNION or UNION ALL.
        /// </summary>
        private bool heterogeneousQuery = false;
        /// <summary>
        /// Declared as the BarItem base type, so any subclass of bar item can be stored in these
        /// two fields.
        /// </summary>
        private DevExpress.XtraBars.BarItem barItemStatementType;
        private DevExpress.XtraBars.BarItem barItemSetOperator;

        private string globalWhereClauseTitle;
        private string globalHavingClauseTitle;

        private bool useDifferenceHighlighting = false;

        /// <summary>
        /// Set operator used when queries are combined; defaults to Union.
        /// </summary>
        private SetOperatorEnum unionOperator = SetOperatorEnum.Union;

        /// <summary>
        /// Two separate modification flags, both false at creation, so one can be cleared without
        /// touching the other.
        /// </summary>
        private bool isModified = false;
        private bool isModifiedForReturn = false;

        private ScriptEngineManager scriptEngineManager;
        private Gui.BarMessageItem bsiMessage;
        private DevExpress.XtraBars.BarStaticItem bsiCurrentQuery;
        /// <summary>
        /// A DateTime field defaults to DateTime.MinValue until assigned, so an elapsed time is
        /// only meaningful after it has been set.
        /// </summary>
        private System.DateTime startedExecution;
        /// <summary>
        /// Both booleans default to false.
        /// </summary>
        private bool supressSqlGeneration;
        private bool useOriginal;
        private Db.ScriptEngine scriptEngine;
        private StatementTypeEnum statementType = StatementTypeEnum.Select;
        private bool suppressUpdate;
        /// <summary>
        /// Null by default, which is not the same as an empty list; code reading it must tell the
        /// two states apart.
        /// </summary>
        private List<ColumnObject> columnsToRestore = null;
        /// <summary>
        /// Null until a load SQL string is stored.
        /// </summary>
        private string loadSql = null;
        private bool isLoading;
        /// <summary>
        /// A counter that starts at 0.
        /// </summary>
        private int loadCount;
        /// <summary>
        /// Array of ITrl references, null until assigned.
        /// </summary>
        private Trl.ITrl[] addTrls;
        private bool autoArrangine;
        /// <summary>
        /// Internal, so other types in the assembly can set this flag; it defaults to false.
        /// </summary>
        internal bool addSubqueryFromFile;
        /// <summary>
        /// A System.Reflection.MethodInfo holds method metadata, not a delegate; calling the method
        /// it describes goes through MethodInfo.Invoke or a delegate created from it.
        /// </summary>
        private MethodInfo idleDelegate;
        private bool reversing;
        /// <summary>
        /// Default colors: red border, yellow delete, light blue insert, orange modification and
        /// light green character difference; each kind gets a different color so they can be told
        /// apart.
        /// </summary>
        private Color borderColor = Color.Red;
        private Color deleteColor = Color.Yellow;
        private Color insertColor = Color.LightBlue;
        private Color modificationColor = Color.Orange;
        private Color characterDifferenceColor = Color.LightGreen;
        /// <summary>
        /// SyntaxEditor highlighting styles, null until they are created.
        /// </summary>
        private ActiproSoftware.SyntaxEditor.HighlightingStyle insertStyle;
        private ActiproSoftware.SyntaxEditor.HighlightingStyle deleteStyle;
        private ActiproSoftware.SyntaxEditor.HighlightingStyle modifyStyle;
        private ActiproSoftware.SyntaxEditor.HighlightingStyle charDiffStyle;
        /// <summary>
        /// False at creation; paired with the hit info below, which records where in the grid the
        /// click landed.
        /// </summary>
        private bool removeButtonClicked = false;
        private DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitInfo removeButtonHitInfo;

        /// <summary>
        /// ThreadStatic makes each thread see its own copy of this static field; with no
        /// initializer, every thread starts with null and must assign its own image.
        /// </summary>
        [ThreadStatic]
        private static Image image;
        /// <summary>
        /// Test result holder, null until a result is stored; testDone starts false.
        /// </summary>
        private CommandResult testResult;
        private bool testDone;

        #endregion
    }
}
