using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraBars;
using Quest.Toad.ActionManagement;
using Quest.Toad.Analyst;
using Quest.Toad.Notification;
using Quest.Toad.Shortcuts;

namespace Quest.Toad.Gui
{
	public sealed partial class MainForm : BaseForm, IMainForm, IConnectionEventSink, IActionExtensible, IActionConnection, IConnectionHierarchyEventSink, ISettingsEventSink, ILazyIdleEventSink, IContextSimpleExtensible, IUIInvocationPoint, IDocumentGroupEventSink, IMessageFilter
	{
	    private DevExpress.XtraBars.BarButtonItem bbSendToProjectManager;
		private DevExpress.XtraBars.BarEditItem bbiSearchEdit;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemSearch;
        private DevExpress.XtraBars.Bar barDocumentGroup;
        private DevExpress.XtraBars.BarCheckItem barCheckItemOverview;
        private DevExpress.XtraBars.BarCheckItem barCheckItemUnderstand;
        private DevExpress.XtraBars.BarCheckItem barCheckItemQuery;
        private DevExpress.XtraBars.BarCheckItem barCheckItemReport;
        private DevExpress.XtraBars.BarCheckItem barCheckItemAutomate;
        private DevExpress.XtraBars.BarCheckItem barCheckItemTools;
		private DevExpress.XtraBars.Bar connectionBar;
        
		#region Constants
		private const int WM_MOUSEWHEEL = 0x020A;
		[System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "RegisterWindowMessage")]
		static extern uint RegisterWindowMessage(string message);
		[System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "WindowFromPoint")]
		static extern IntPtr WindowFromPoint(System.Drawing.Point point);
		#endregion
		private System.Windows.Forms.NotifyIcon notifyIcon;
		private DevExpress.XtraBars.BarButtonItem bbiPreviousWindow;
		private DevExpress.XtraBars.BarSubItem sendToMenu;
		private DevExpress.XtraBars.BarEditItem openConnectionsBarEditItem;
        private DevExpress.XtraBars.BarButtonItem bbiShowConnectionsDialog;
        private DevExpress.XtraBars.BarEditItem progressItem;
        private DevExpress.XtraEditors.Repository.RepositoryItemMarqueeProgressBar repositoryItemIndeterminedProgress;
        private DevExpress.XtraBars.BarButtonItem bbiCommit;
        private DevExpress.XtraBars.BarButtonItem bbiRollback;
        private DevExpress.XtraBars.BarButtonItem autoCommitDocumentItem;
        private DevExpress.XtraBars.BarButtonItem bbiCloseOtherTabs;
        private DevExpress.XtraBars.BarSubItem newItem;
        private DevExpress.XtraBars.BarButtonItem bbiRenameTab;
        private DevExpress.XtraBars.BarButtonItem bbiRename;
        private DevExpress.XtraBars.BarButtonItem bbiReconnectTo;
		private DevExpress.XtraEditors.Repository.RepositoryItemProgressBar repositoryItemProgress;
        private DevExpress.XtraBars.BarButtonItem bbNewDiagram;
        private DevExpress.XtraBars.BarButtonItem bbNewBrowser;
        private DevExpress.XtraBars.BarButtonItem bbQueryBuilder;
        private DevExpress.XtraBars.BarButtonItem bbNewEditor;
        private DevExpress.XtraBars.BarButtonItem bbNewAutomation;
        private DevExpress.XtraEditors.Repository.RepositoryItemPopupContainerEdit repositoryItemCurrentConnection;
		private DevExpress.XtraBars.Docking2010.DocumentManager documentManager;
		private DevExpress.XtraBars.Docking2010.Views.Tabbed.TabbedView mainTabbedView;
		private DevExpress.XtraBars.Docking.DockManager dockManager;
        private DevExpress.XtraBars.BarStaticItem barStaticSendToText;


		private readonly MainForm.MainFormDocumentManager mainFormDocManager;
		private Image emptyImage;
		private Control startControl;
		private Control currentControl;
		private IEditControl currentEditControl;
		private System.Windows.Forms.Timer hideMessageTimer;

		private BarStaticItem messageItem;
		private BarStaticItem overrideMessageItem;
		private string shownCaption;

	    private Quest.Toad.Gui.FormPosition.FormPosition formPosition;


		#region Standard Form Functions

		#region Variables

        private OpenDocumentForm openDocumentForm;
        private LaunchPageForm LaunchPageForm;
        private System.Windows.Forms.OpenFileDialog openFileDialog;

        private BarDockControl barDockControlTop;
        private BarDockControl barDockControlBottom;
        private BarDockControl barDockControlLeft;
        private BarDockControl barDockControlRight;
        private BarSubItem fileMenu;
        private BarButtonItemAdv exitButton;
        private BarSubItem windowMenu;
        private BarSubItem helpMenu;
        private BarButtonItemAdv aboutButton;
        private Bar statusBar;
        private BarSubItem editMenu;
        private BarButtonItemAdv undoButton;
        private BarButtonItemAdv redoButton;
        private BarButtonItemAdv copyButton;
        private BarButtonItemAdv cutButton;
        private BarButtonItemAdv pasteButton;
        private BarButtonItemAdv deleteButton;
        private BarButtonItemAdv findButton;
        private BarManager barManager;
        private System.ComponentModel.IContainer components;
		private BarButtonItemAdv printButton;
        private BarButtonItemAdv openFileButton;
        private BarButtonItemAdv saveFileButton;
        private BarButtonItemAdv saveFileAsButton;
        private BarButtonItemAdv windowButton1;
        private BarButtonItemAdv windowButton2;
        private BarButtonItemAdv windowButton3;
        private BarButtonItemAdv windowButton4;
        private BarButtonItemAdv windowButton5;
        private BarButtonItemAdv windowButton6;
        private BarButtonItemAdv windowButton7;
        private BarButtonItemAdv windowButton8;
        private BarButtonItemAdv windowButton9;
        private BarButtonItemAdv windowButton;
		private Bar menuBar;
        private BarButtonItemAdv findNextButton;
        private BarButtonItemAdv closeConnectionButton;
        private SaveFileDialog saveFileDialog;
        private BarSubItem recentFilesButton;


		private ShortcutProvider shortcutProvider;

        private BarSubItem currentConnectionItem;
        private BarButtonItemAdv bbiToadStudioHelp;
        private BarButtonItemAdv bbiHelpContents;
        private BarButtonItemAdv bbiHelpIndex;
        private Bar editBar;
        private BarSubItem FindReplaceSubMenu;
        private BarButtonItemAdv PageSetupBUtton;
        private BarButtonItemAdv printPreviewButton;
        private BarButtonItemAdv printNowButton;
        private BarButtonItemAdv refreshButton;
        private BarSubItem viewMenu;
        private BarButtonItemAdv saveAllButton;
        private BarButtonItemAdv closeAllDocumentsButton;
        private BarSubItem autoCommitItem;
        private BarButtonItemAdv bbiNewVerticalGroup;
        private BarButtonItemAdv bbiNewHorizontalGroup;
        private BarButtonItemAdv bbiNextWindow;
        private BarButtonItemAdv barButtonAuthorize;
        private BarButtonItemAdv bbiCombineTabGroups;
        private DevExpress.XtraBars.PopupMenu popupMenuTabs;
        private Bar fileBar;
        private BarButtonItemAdv autoCommitOnItem;
        private BarButtonItemAdv autoCommitOffItem;
        private BarButtonItemAdv findInFilesButton;
        private BarButtonItemAdv disconnectAllButton;
        private BarButtonItemAdv bbiCopyFullPath;
        private BarButtonItemAdv bbiOpenContainingFolder;
        private BarButtonItemAdv bbiFileProperties;
		private BarCheckItem bbiDockDocked;
		private BarCheckItem bbiDockDocument;
		private DevExpress.XtraBars.PopupMenu popupMenuDock;
		private BarCheckItem bbiDockFloating;
		private BarCheckItem bbiDockAutoHide;
		private BarButtonItemAdv bbiDockHide;
        private BarButtonItemAdv closeButton;
        private BarButtonItemAdv selectAllButton;

        private Quest.Toad.Cache.PersistentCacheEventSink persistentCacheEventSink;
        private readonly System.Windows.Forms.MdiClient mdiClient;

        #endregion

        #endregion

        private bool _documentChangedEventSuspended;
        private int cursorIndex;
        private MdiDocumentForm _focusedChild;

        private static string originalCaption;

        private ITaskbarList4 taskbarList;
        #region VS property -
        private Quest.Toad.Gui.DocumentGroup.DocumentGroupEnum currentDocumentGroup;

        #endregion       
    }
}
