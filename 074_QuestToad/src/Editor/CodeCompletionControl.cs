/*
 * A single shared completion popup lists insight items below the editor caret, filters them as the
 * user types, and inserts the chosen entries. Show reuses one static instance, records the
 * identifier prefix and offsets, and subscribes to the lookup request. The request's ItemsAdded
 * batches fill m_fullList and the tree until a null batch marks the end, and only then is the form
 * shown. While visible, an application message filter routes navigation keys, the wheel and clicks
 * to the tree so the editor keeps keyboard focus, and editor selection changes refilter the tree
 * through UpdateCompletionList. Expanding a node starts a child request that appends children on
 * demand; HideForm tears down cursors, hooks and state, and in test mode the final list is
 * compared with expected results or saved as XML.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using ActiproSoftware.SyntaxEditor;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.XtraBars;
using DevExpress.XtraEditors.ViewInfo;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using Quest.Toad.CodeInsight;
using Quest.Toad.Controls;
using Quest.Toad.Db;
using Quest.Toad.Gui;
using Quest.Toad.TreeList;
using Quest.Toad.Util;
using Quest.Toad.Util.Iterators;
using Quest.Toad.Tests.CodeCompletion;
using System.Xml;
using System.IO;

namespace Quest.Toad.Editor
{
	/// <summary>
	/// Implements IMessageFilter so it sees messages meant for the editor before they are
	/// dispatched; the filter is only registered between Hook and Unhook.
	/// </summary>
	internal class CodeCompletionControl: BaseForm, IMessageFilter
	{

		#region IMessageFilter Members

        // winuser.h
        private const int WM_KEYDOWN = 0x100;
        private const int WM_KEYUP = 0x101;
        private const int WM_HSCROLL = 0x0114;
        private const int WM_VSCROLL = 0x0115;
        private const int WM_MOUSEMOVE = 0x0200;
		private const int WM_LBUTTONDOWN = 0x0201;
		private const int WM_LBUTTONUP = 0x0202;
		private const int WM_RBUTTONDOWN = 0x0204;
		private const int WM_MBUTTONDOWN = 0x0207;
		private const int WM_MOUSEWHEEL = 0x020A;
		private const int WM_XBUTTONDOWN = 0x020B;
		private const int WM_MOUSEHWHEEL = 0x020E;
		/// <summary>
		/// One wheel notch; the focus moves one row for each full 120 units gathered in
		/// wheelDistance.
		/// </summary>
		private const int WHEEL_DELTA = 120;

		/// <summary>
		/// Wheel units left over from earlier messages, so smaller deltas still move one row once
		/// they add up to 120; the sign gives the direction.
		/// </summary>
		private int wheelDistance;

		/// <summary>
		/// Runs for every message in the application loop while hooked; returning true swallows the
		/// message, false lets it reach its target, usually the editor. Navigation keys are
		/// swallowed on both key down and key up so the editor never sees either half, but they act
		/// only on key down. Any exception is reported and the message passed on, so a failure here
		/// does not block input.
		/// </summary>
		bool IMessageFilter.PreFilterMessage(ref Message m)
		{
		    try
			{
                int msg = m.Msg;
                switch (msg)
				{
                    case WM_KEYDOWN:
                    case WM_KEYUP:
						// For key messages WParam holds the virtual-key code, which matches the
						// Keys value without modifiers; modifiers are read separately from
						// Control.ModifierKeys.
						Keys keyData = (Keys)m.WParam;
                        switch (keyData)
						{
							case Keys.Space:
                                // Ctrl+Space toggles the focused node's check mark, and
                                // AfterCheckNode is called directly so the selected list is
                                // updated and non-combinable items are unchecked again. Plain
                                // Space falls through to the editor.
                                if (Control.ModifierKeys == Keys.Control)
								{
									if (m.Msg == WM_KEYDOWN && treeList.FocusedNode != null)
									{
										treeList.FocusedNode.Checked = !treeList.FocusedNode.Checked;
										treeList_AfterCheckNode(treeList, new NodeEventArgs(treeList.FocusedNode));
									}

									return true;
								}
								else
								{
									return false;
								}
                            case Keys.Up:
                                {
                                    // Plain Up moves focus one visible row and makes it the only
                                    // selected node.
                                    if (Control.ModifierKeys == Keys.None)
                                    {
                                        if (m.Msg == WM_KEYDOWN)
                                        {
                                            treeList.MovePrevVisible();
                                            treeList.Selection.Set(treeList.FocusedNode);
                                        }

                                        return true;
                                    }
                                    else if (Control.ModifierKeys == Keys.Shift)
                                    {
                                        // Shift+Up extends the checked set: the current node and
                                        // the one moved to are both checked through
                                        // AfterCheckNode, so repeating it checks a run of rows.
                                        // Nothing happens on the first row because PrevVisibleNode
                                        // is null there.
                                        if (m.Msg == WM_KEYDOWN && treeList.FocusedNode != null &&
                                            treeList.FocusedNode.PrevVisibleNode != null)
                                        {
                                            if (!treeList.FocusedNode.Checked)
                                            {
                                                // Checked is false inside this branch, so negating
                                                // it sets it to true.
                                                treeList.FocusedNode.Checked = !treeList.FocusedNode.Checked;
                                                treeList_AfterCheckNode(treeList,
                                                                        new NodeEventArgs(treeList.FocusedNode));
                                            }

                                            treeList.MovePrevVisible();
                                            if (!treeList.FocusedNode.Checked)
                                            {
                                                treeList.FocusedNode.Checked = !treeList.FocusedNode.Checked;
                                                treeList_AfterCheckNode(treeList,
                                                                        new NodeEventArgs(treeList.FocusedNode));
                                            }

                                            treeList.Selection.Set(treeList.FocusedNode);
                                        }

                                        return true;
                                    }
                                    else
                                    {
                                        return false;
                                    }
                                }
                            case Keys.Down:
                                {
                                    if (Control.ModifierKeys == Keys.None)
                                    {
                                        if (m.Msg == WM_KEYDOWN)
                                        {
                                            treeList.MoveNextVisible();
                                            treeList.Selection.Set(treeList.FocusedNode);
                                        }

                                        return true;
                                    }
                                    else if (Control.ModifierKeys == Keys.Shift)
                                    {
                                        // Shift+Down mirrors Shift+Up going downward and stops at
                                        // the last visible row.
                                        if (m.Msg == WM_KEYDOWN && treeList.FocusedNode != null &&
                                            treeList.FocusedNode.NextVisibleNode != null)
                                        {
                                            if (!treeList.FocusedNode.Checked)
                                            {
                                                treeList.FocusedNode.Checked = true;
                                                treeList_AfterCheckNode(treeList,
                                                                        new NodeEventArgs(treeList.FocusedNode));
                                            }

                                            treeList.MoveNextVisible();
                                            if (!treeList.FocusedNode.Checked)
                                            {
                                                treeList.FocusedNode.Checked = true;
                                                treeList_AfterCheckNode(treeList,
                                                                        new NodeEventArgs(treeList.FocusedNode));
                                            }

                                            treeList.Selection.Set(treeList.FocusedNode);
                                        }

                                        return true;
                                    }
                                    else
                                    {
                                        return false;
                                    }
                                }
                            // Ctrl+Right expands a node that can have children, which fires
                            // BeforeExpand and its child lookup; otherwise the key goes to the
                            // editor.
                            case Keys.Right:
                                if (Control.ModifierKeys == Keys.Control && m.Msg == WM_KEYDOWN &&
                                    treeList.FocusedNode != null && treeList.FocusedNode.HasChildren)
                                {
                                    treeList.FocusedNode.Expanded = true;
                                    return true;
                                }
                                else
                                {
                                    return false;
                                }
                            case Keys.Left:
                                // Ctrl+Left collapses the focused node's parent when the focused
                                // node is a child, otherwise the focused node itself; when there
                                // is nothing to collapse the key passes to the editor.
                                if (Control.ModifierKeys == Keys.Control && m.Msg == WM_KEYDOWN &&
                                    treeList.FocusedNode != null)
                                {
                                    if (treeList.FocusedNode.ParentNode != null)
									{
										if (treeList.FocusedNode.ParentNode.Expanded)
										{
											treeList.FocusedNode.ParentNode.Expanded = false;
											return true;
                                        }
                                        else
                                        {
                                            return false;
                                        }
									}
									else if (treeList.FocusedNode.Expanded)
									{
										treeList.FocusedNode.Expanded = false;
										return true;
                                    }
                                    else
                                    {
                                        return false;
                                    }
                                }
                                else
                                {
                                    return false;
                                }
                            // Page Up moves focus back one page of rows: with a tree height of 180
                            // and RowHeight 18, lineCount is 10 and MovePrevVisible runs ten
                            // times. The top visible node is looked up only to confirm the tree
                            // has a row to move through.
                            case Keys.PageUp:
                                if (Control.ModifierKeys == Keys.None)
                                {
                                    if (m.Msg == WM_KEYDOWN)
                                    {
                                        TreeListNode node = treeList.FocusedNode;
                                        if (node == null)
                                        {
                                            node = treeList.GetNodeByVisibleIndex(treeList.TopVisibleNodeIndex);
                                        }

                                        if (node != null)
                                        {
                                            int lineCount = treeList.Height / treeList.RowHeight;
                                            for (int i = 0; i < lineCount; i++)
                                            {
                                                treeList.MovePrevVisible();
                                            }

                                            treeList.Selection.Set(treeList.FocusedNode);
                                        }
                                    }
                                    
                                    return true;
								}
								else
								{
									return false;
                                }
                            case Keys.PageDown:
                                if (Control.ModifierKeys == Keys.None)
                                {
                                    if (m.Msg == WM_KEYDOWN)
                                    {
                                        TreeListNode node = treeList.FocusedNode;
                                        if (node == null)
                                        {
                                            node = treeList.GetNodeByVisibleIndex(treeList.TopVisibleNodeIndex);
                                        }

                                        if (node != null)
                                        {
                                            int lineCount = treeList.Height / treeList.RowHeight;
                                            for (int i = 0; i < lineCount; i++)
                                            {
                                                treeList.MoveNextVisible();
                                            }

                                            treeList.Selection.Set(treeList.FocusedNode);
                                        }
                                    }

                                    return true;
								}
								else
								{
									return false;
                                }
                            // End jumps to the last visible row and Home to the first; both make
                            // that row the only selection.
                            case Keys.End:
                                if (Control.ModifierKeys == Keys.None)
                                {
                                    if (m.Msg == WM_KEYDOWN)
                                    {
                                        treeList.MoveLastVisible();
                                        treeList.Selection.Set(treeList.FocusedNode);
                                    }

                                    return true;
								}
								else
								{
									return false;
                                }
                            case Keys.Home:
                                if (Control.ModifierKeys == Keys.None)
                                {
                                    if (m.Msg == WM_KEYDOWN)
                                    {
                                        treeList.MoveFirst();
                                        treeList.Selection.Set(treeList.FocusedNode);
                                    }

                                    return true;
								}
								else
								{
									return false;
								}
							// A typed period hides the popup but returns false, so the editor
							// still receives and types the period.
							case Keys.OemPeriod:
								if (Control.ModifierKeys == Keys.None)
								{
									if (m.Msg == WM_KEYDOWN)
									{
										HideForm();
									}

									return false;
								}
								else
								{
									return false;
								}
                            // Enter and Tab insert the current selection or checked items instead
                            // of reaching the editor.
                            case Keys.Return:
							case Keys.Tab:
								if (Control.ModifierKeys == Keys.None)
								{
									if (m.Msg == WM_KEYDOWN)
									{
										InsertSelection();
                                    }

                                    return true;
								}
								else
								{
									return false;
                                }
                            // Escape closes the popup and is swallowed.
                            case Keys.Escape:
								if (Control.ModifierKeys == Keys.None)
								{
									if (m.Msg == WM_KEYDOWN)
									{
										HideForm();
                                    }
                                    
                                    return true;
								}
								else
								{
									return false;
								}
							default:
								return false;
						}

                    // Scroll bar messages close the popup, since its position would no longer
                    // match the caret, but still pass on so the scroll happens.
                    case WM_HSCROLL:
                    case WM_VSCROLL:
                        HideForm();
                        return false;
                    
                    case WM_MOUSEWHEEL:
						{
							// The wheel delta is the signed high word of WParam; casting through
							// long and int and shifting right keeps the sign, so a WParam of
							// 0xFF880000 yields -120.
							int delta = unchecked((int)(long)m.WParam) >> 16;

							wheelDistance += delta;
							// Positive distance moves up one row per 120 units and the remainder
							// stays in wheelDistance. Example: deltas of 200 then 40 give one move
							// after the first (80 left) and one after the second (0 left).
							if (wheelDistance > 0)
							{
								while (wheelDistance >= WHEEL_DELTA)
								{
									treeList.MovePrevVisible();
									wheelDistance -= WHEEL_DELTA;
								}

								treeList.Selection.Set(treeList.FocusedNode);
							}
							else
							{
								while (wheelDistance <= -WHEEL_DELTA)
								{
									treeList.MoveNextVisible();
									wheelDistance += WHEEL_DELTA;
								}

								treeList.Selection.Set(treeList.FocusedNode);
							}

							// The wheel message is always swallowed, so the editor underneath does
							// not scroll while the list is open.
							return true;
						}

                    case WM_LBUTTONDOWN:
                    case WM_RBUTTONDOWN:
                    case WM_MBUTTONDOWN:
                    case WM_XBUTTONDOWN:
						// A button press outside the popup's bounds closes it; the click is still
						// delivered so it takes effect where it landed.
						if (!this.Bounds.Contains(Control.MousePosition))
						{
							HideForm();
						}

						return false;
                    default:
                        return false;
				}
			}
			catch (Exception ex)
			{
				Notification.NotificationManager.Exception(this, ex);
				return false;
			}
		}

		#endregion

		#region DLL

		/// <summary>
		/// Desktop composition query used by IsAeroEnabled, which calls it only when the OS major
		/// version is 6 or higher.
		/// </summary>
		[System.Runtime.InteropServices.DllImport("dwmapi.dll")]
		static extern int DwmIsCompositionEnabled(out bool enabled);

		#endregion

		#region Variables

		/// <summary>
		/// Pixels between the popup's left edge and a row's text: UpdateLocation shifts the popup
		/// left by 21, plus 14 with check boxes and 18 with the root column, so by 53 when both
		/// show, lining item text up with the caret.
		/// </summary>
		private const int indent = 21;
		private const int checkboxIndent = 14;
		private const int expandIndent = 18;

		/// <summary>
		/// Tokens from Global.MainForm.PushCursor, one per child lookup started in BeforeExpand;
		/// childRequest_ItemsAdded pops the oldest when a lookup ends, and HideForm or InternalShow
		/// pop any left.
		/// </summary>
		private List<int> cursors = new List<int>();

		private EditorControl editor;

		/// <summary>
		/// Caret offset when the popup opened; moving the caret before it makes InvalidPosition
		/// true and closes the popup.
		/// </summary>
		private int m_initialOffset;

		/// <summary>
		/// Document offset where the identifier being completed begins; GetMatch, UpdateLocation
		/// and item insertion all measure from here.
		/// </summary>
		private int m_identifierStartOffset;

		/// <summary>
		/// Text from the identifier start up to and including its last dot, such as "hr." for
		/// "hr.emp". The Unquoted field holds the same prefix with quotes removed and upper-cased,
		/// for comparisons in GetDisplayPart and GetIndexOfLastSeparator.
		/// </summary>
		private string m_identifierStartText;
		private string m_identifierStartTextUnquoted;

		/// <summary>
		/// Screen position computed by UpdateLocation; also applied by the Load handler.
		/// </summary>
		private Point location;

		/// <summary>
		/// True while the message filter and editor handlers are attached; keeps Hook and Unhook
		/// from adding or removing them twice.
		/// </summary>
		private bool hooked;

		/// <summary>
		/// Checked nodes in the order they were checked; InsertSelection inserts the first and
		/// passes the rest along, so the order decides which item leads.
		/// </summary>
		private List<TreeListNode> selected;

        /// <summary>
        /// The one popup instance reused by every Show call; cleared in Dispose.
        /// </summary>
        private static CodeCompletionControl sharedControl;

		/// <summary>
		/// Popup size before it is fitted to the rows; static so it carries over to later
		/// instances, set from the saved popup size when its width is positive and replaced when
		/// the user finishes resizing.
		/// </summary>
		private static Size defaultSize;

		/// <summary>
		/// Whether the lookup applied browser filters; when set, a "(Cancel Object Explorer
		/// filters)" row is appended, and InsertSelection passes the flag on when re-showing rarely
		/// used items.
		/// </summary>
		private bool filtering;

		/// <summary>
		/// Taken from the final ItemsAdded batch; when true a "(Show rarely used items)" row is
		/// appended.
		/// </summary>
		private bool hasSecondary;

        /// <summary>
        /// The lookup feeding the popup; InternalShow disposes the previous one before storing the
        /// new one.
        /// </summary>
        private InsightLookupRequest request;
        
        #endregion

		#region Component Designer generated code

		private IContainer components;
		private System.Windows.Forms.Timer timer;
		private ToadTreeList treeList;
		private TreeListColumn nameColumn;
		private ToolTipController toolTipController;
		private BarManager barManager;
		private Bar bar;
		private BarDockControl barDockControlTop;
		private BarDockControl barDockControlBottom;
		private BarDockControl barDockControlLeft;
		private BarDockControl barDockControlRight;
		private GlobalImageListManager globalImageListController;
		private BarCheckItem filterItem;
		private BarCheckItem systemItem;
		private BarCheckItem barCheckItem1;
		private BarCheckItem secondaryItem;
		private System.Windows.Forms.Timer visibleTimer;
		private BarButtonItem refreshItem;

		/// <summary>
		/// Designer layout: a tree with one unbound column and check boxes, a status bar with
		/// refresh, filter, system and secondary toggles, and the tree and timer handlers used
		/// below.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			ComponentResourceManager resources = new ComponentResourceManager(typeof(CodeCompletionControl));
			timer = new System.Windows.Forms.Timer(components);
			treeList = new ToadTreeList();
			nameColumn = new TreeListColumn();
			toolTipController = new ToolTipController(components);
			barManager = new BarManager(components);
			bar = new Bar();
			refreshItem = new BarButtonItem();
			filterItem = new BarCheckItem();
			systemItem = new BarCheckItem();
			secondaryItem = new BarCheckItem();
			barDockControlTop = new BarDockControl();
			barDockControlBottom = new BarDockControl();
			barDockControlLeft = new BarDockControl();
			barDockControlRight = new BarDockControl();
			globalImageListController = new GlobalImageListManager(components);
			barCheckItem1 = new BarCheckItem();
			visibleTimer = new System.Windows.Forms.Timer(components);
			((ISupportInitialize)treeList).BeginInit();
			((ISupportInitialize)barManager).BeginInit();
			SuspendLayout();
			// 
			// toolTip
			// 
			globalImageListManager.SetGlobalImages(toolTip, null);
			globalImageListController.SetGlobalImages(toolTip, null);
			// 
			// timer
			// 
			timer.Tick += new EventHandler(timer_Tick);
			// 
			// treeList
			// 
			treeList.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			treeList.Columns.AddRange(new TreeListColumn[] { nameColumn });
			resources.ApplyResources(treeList, "treeList");
			globalImageListManager.SetGlobalImages(treeList, null);
			globalImageListController.SetGlobalImages(treeList, null);
			helpTopicProvider.SetHelpFile(treeList, "");
			helpTopicProvider.SetHelpTopic(treeList, "");
			treeList.Name = "treeList";
			treeList.OptionsBehavior.AllowIncrementalSearch = true;
			treeList.OptionsBehavior.AutoNodeHeight = false;
			treeList.OptionsBehavior.Editable = false;
			treeList.OptionsBehavior.ShowToolTips = false;
			treeList.OptionsMenu.EnableColumnMenu = false;
			treeList.OptionsMenu.EnableFooterMenu = false;
			treeList.OptionsSelection.EnableAppearanceFocusedCell = false;
			treeList.OptionsSelection.MultiSelect = true;
			treeList.OptionsView.ShowCheckBoxes = true;
			treeList.OptionsView.ShowColumns = false;
			treeList.OptionsView.ShowHorzLines = false;
			treeList.OptionsView.ShowIndicator = false;
			treeList.OptionsView.ShowRoot = false;
			treeList.OptionsView.ShowVertLines = false;
			treeList.TreeLineStyle = LineStyle.Percent50;
			treeList.CustomDrawNodeCell += new CustomDrawNodeCellEventHandler(treeList_CustomDrawNodeCell);
			treeList.FocusedNodeChanged += new FocusedNodeChangedEventHandler(treeList_FocusedNodeChanged);
			treeList.MouseClick += new MouseEventHandler(treeList_MouseClick);
			treeList.BeforeExpand += new BeforeExpandEventHandler(treeList_BeforeExpand);
			treeList.GetNodeDisplayValue += new GetNodeDisplayValueEventHandler(treeList_GetNodeDisplayValue);
			treeList.CustomDrawNodeCheckBox += new CustomDrawNodeCheckBoxEventHandler(treeList_CustomDrawNodeCheckBox);
			treeList.AfterCheckNode += new NodeEventHandler(treeList_AfterCheckNode);
			// 
			// nameColumn
			// 
			resources.ApplyResources(nameColumn, "nameColumn");
			nameColumn.FieldName = "column";
			nameColumn.Name = "nameColumn";
			nameColumn.OptionsColumn.AllowEdit = false;
			nameColumn.OptionsColumn.AllowSize = false;
			nameColumn.OptionsColumn.AllowSort = false;
			// 
			// toolTipController
			// 
			toolTipController.AllowHtmlText = true;
			toolTipController.AutoPopDelay = 10000000;
			globalImageListController.SetGlobalImages(toolTipController, null);
			globalImageListManager.SetGlobalImages(toolTipController, null);
			toolTipController.ToolTipType = ToolTipType.SuperTip;
			// 
			// barManager
			// 
			barManager.AllowCustomization = false;
			barManager.AllowMoveBarOnToolbar = false;
			barManager.AllowQuickCustomization = false;
			barManager.AllowShowToolbarsPopup = false;
			barManager.Bars.AddRange(new Bar[] { bar });
			barManager.DockControls.Add(barDockControlTop);
			barManager.DockControls.Add(barDockControlBottom);
			barManager.DockControls.Add(barDockControlLeft);
			barManager.DockControls.Add(barDockControlRight);
			barManager.Form = this;
			globalImageListManager.SetGlobalImages(barManager, new string[] { "Images" });
			globalImageListController.SetGlobalImages(barManager, new string[] { "Images" });
			barManager.Items.AddRange(new BarItem[] { filterItem, systemItem, secondaryItem, refreshItem });
			barManager.MaxItemId = 6;
			barManager.StatusBar = bar;
			// 
			// bar
			// 
			bar.BarName = "Status bar";
			bar.CanDockStyle = BarCanDockStyle.Bottom;
			bar.DockCol = 0;
			bar.DockRow = 0;
			bar.DockStyle = BarDockStyle.Bottom;
			bar.LinksPersistInfo.AddRange(new LinkPersistInfo[] {
				new LinkPersistInfo(refreshItem),
				new LinkPersistInfo(filterItem, true),
				new LinkPersistInfo(systemItem),
				new LinkPersistInfo(secondaryItem)});
			bar.OptionsBar.AllowQuickCustomization = false;
			bar.OptionsBar.DrawDragBorder = false;
			bar.OptionsBar.DrawSizeGrip = true;
			bar.OptionsBar.UseWholeRow = true;
			resources.ApplyResources(bar, "bar");
			// 
			// refreshItem
			// 
			resources.ApplyResources(refreshItem, "refreshItem");
			refreshItem.Id = 5;
			refreshItem.ImageIndex = 12;
			refreshItem.Name = "refreshItem";
			refreshItem.ItemClick += new ItemClickEventHandler(refreshItem_ItemClick);
			// 
			// filterItem
			// 
			resources.ApplyResources(filterItem, "filterItem");
			filterItem.Id = 1;
			filterItem.ImageIndex = 139;
			filterItem.Name = "filterItem";
			filterItem.CheckedChanged += new ItemClickEventHandler(filterItem_CheckedChanged);
			// 
			// systemItem
			// 
			resources.ApplyResources(systemItem, "systemItem");
			systemItem.Id = 2;
			systemItem.ImageIndex = 363;
			systemItem.Name = "systemItem";
			systemItem.CheckedChanged += new ItemClickEventHandler(systemItem_CheckedChanged);
			// 
			// secondaryItem
			// 
			resources.ApplyResources(secondaryItem, "secondaryItem");
			secondaryItem.Id = 3;
			secondaryItem.ImageIndex = 680;
			secondaryItem.Name = "secondaryItem";
			secondaryItem.CheckedChanged += new ItemClickEventHandler(secondaryItem_CheckedChanged);
			// 
			// barDockControlTop
			// 
			barDockControlTop.CausesValidation = false;
			resources.ApplyResources(barDockControlTop, "barDockControlTop");
			helpTopicProvider.SetHelpFile(barDockControlTop, "");
			helpTopicProvider.SetHelpTopic(barDockControlTop, "");
			// 
			// barDockControlBottom
			// 
			barDockControlBottom.CausesValidation = false;
			resources.ApplyResources(barDockControlBottom, "barDockControlBottom");
			helpTopicProvider.SetHelpFile(barDockControlBottom, "");
			helpTopicProvider.SetHelpTopic(barDockControlBottom, "");
			// 
			// barDockControlLeft
			// 
			barDockControlLeft.CausesValidation = false;
			resources.ApplyResources(barDockControlLeft, "barDockControlLeft");
			helpTopicProvider.SetHelpFile(barDockControlLeft, "");
			helpTopicProvider.SetHelpTopic(barDockControlLeft, "");
			// 
			// barDockControlRight
			// 
			barDockControlRight.CausesValidation = false;
			resources.ApplyResources(barDockControlRight, "barDockControlRight");
			helpTopicProvider.SetHelpFile(barDockControlRight, "");
			helpTopicProvider.SetHelpTopic(barDockControlRight, "");
			// 
			// barCheckItem1
			// 
			resources.ApplyResources(barCheckItem1, "barCheckItem1");
			barCheckItem1.Id = 1;
			barCheckItem1.ImageIndex = 139;
			barCheckItem1.Name = "barCheckItem1";
			// 
			// visibleTimer
			// 
			visibleTimer.Interval = 250;
			visibleTimer.Tick += new EventHandler(visibleTimer_Tick);
			// 
			// CodeCompletionControl
			// 
			resources.ApplyResources(this, "$this");
			AutoScaleMode = AutoScaleMode.Font;
			ControlBox = false;
			Controls.Add(treeList);
			Controls.Add(barDockControlLeft);
			Controls.Add(barDockControlRight);
			Controls.Add(barDockControlBottom);
			Controls.Add(barDockControlTop);
			FormBorderStyle = FormBorderStyle.SizableToolWindow;
			helpTopicProvider.SetHelpFile(this, "");
			helpTopicProvider.SetHelpTopic(this, "");
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "CodeCompletionControl";
			ShowIcon = false;
			((ISupportInitialize)treeList).EndInit();
			((ISupportInitialize)barManager).EndInit();
			ResumeLayout(false);
		}

		#endregion

        #region Constructors

        /// <summary>
        /// Private so instances come only from Show. The starting size is the saved popup size when
        /// one was stored with a width above zero, otherwise the designer size.
        /// </summary>
        private CodeCompletionControl()
        {
			InitializeComponent();

			Load += new EventHandler(CodeCompletionControl_Load);
			GotFocus += new EventHandler(CodeCompletionControl_GotFocus);
            treeList.GotFocus += new EventHandler(treeList_GotFocus);

            treeList.SelectImageList = Global.ImageList;

			if (InsightSettings.Instance.PopupSize.Width > 0)
			{
				defaultSize = InsightSettings.Instance.PopupSize;

            }
            else
            {
				defaultSize = Size;
			}

			AddSaveResultButton();
		}

		#endregion

		#region Destructor

		/// <summary>
		/// Unhooks only when disposing managed state, so the message filter stops reaching this
		/// form; the static reference is cleared so the next Show builds a new instance.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
			    Unhook();
            }

            if (sharedControl == this)
            {
                sharedControl = null;
            }

            base.Dispose(disposing);
		}

		#endregion

		#region Properties

		/// <summary>
		/// Returns false; sizing comes from defaultSize and UpdateLocation instead.
		/// </summary>
		protected override bool RestoreSize
		{
			get { return false; }
		}

		#endregion

		#region Protected Members

		#endregion

		#region Private Members

		/// <summary>
		/// True when the caret has moved back before the initial offset or onto a different line
		/// than the identifier start; for example pressing Enter after the identifier moves the
		/// caret to the next line and makes it true.
		/// </summary>
		private bool InvalidPosition()
		{
			bool retVal = true;

			if (editor.Editor.Caret.Offset >= m_initialOffset)
			{
				EditPosition position = editor.Editor.Caret.EditPosition;
				
				retVal = (position.Line != editor.Editor.SelectedView.OffsetToPosition(m_identifierStartOffset).Line);
			}

			return retVal;
		}

		/// <summary>
		/// Fires on every caret or selection change while hooked: the popup closes once the caret
		/// leaves the valid range, otherwise the list is refiltered to what has been typed.
		/// </summary>
		private void Editor_SelectionChanged(object sender, SelectionEventArgs e)
		{
			if (InvalidPosition())
			{
				HideForm();
                return;
			}

			UpdateCompletionList();
		}

        /// <summary>
        /// Every item received from the main lookup, in arrival order; tree nodes exist only for
        /// those passing the current filter, tracked through each wrapper's Node.
        /// </summary>
        private List<ItemWrap> m_fullList;

		/// <summary>
		/// Counts root nodes whose Tag is a string, which are the "SECONDARY" and "UNFILTERED" rows
		/// rather than insight items.
		/// </summary>
		private int CountSpecialNodes()
		{
			int count = 0;
			foreach (TreeListNode node in treeList.Nodes)
			{
				if (node.Tag is string)
				{
					count++;
				}
			}

			return count;
		}

		/// <summary>
		/// Rebuilds the root nodes for the current typed text: a non-empty match refills only
		/// matching items, while no typed text restores every item if some are missing. Special
		/// rows are re-added when absent and the first row is focused and selected. If the tree is
		/// still empty, the full list is appended back with no row selected, so the popup keeps
		/// showing items.
		/// </summary>
		private void UpdateCompletionList()
		{
			string match = GetMatch();


            if (!string.IsNullOrEmpty(match))
			{
			    try
			    {
                    // BeginUnboundLoad and EndUnboundLoad batch the node changes; the finally
                    // makes sure the tree leaves load mode even if adding a node throws.
                    treeList.BeginUnboundLoad();
			        treeList.Nodes.Clear();

                    FillCompletionList(match);
                }
                finally
                {
                    treeList.EndUnboundLoad();
                }
			}
			else if (treeList.Nodes.Count - CountSpecialNodes() < m_fullList.Count)
			{
                try
                {
                    treeList.BeginUnboundLoad();
			        treeList.Nodes.Clear();
			        // The count check above subtracts special rows so only real items are
			        // compared; when every item is already shown the tree is left as is, keeping
			        // expanded children.
			        foreach (ItemWrap item in m_fullList)
			        {
			            item.Node = AddItemToTreeList(item.Item);
			        }
                }
                finally
                {
                    treeList.EndUnboundLoad();
                }
            }

			if (CountSpecialNodes() == 0)
			{
				AddShowSecondaryItemsNode();
				AddCancelFiltersNode();
			}

			if (treeList.Nodes.Count > 0)
			{
				treeList.FocusedNode = treeList.Nodes.FirstNode;
				treeList.Selection.Set(treeList.Nodes.FirstNode);
			}
			else
			{
			    try
			    {
                   treeList.BeginUnboundLoad();
			        foreach (ItemWrap item in m_fullList)
			        {
			            item.Node = AddItemToTreeList(item.Item);
			        }
                }
                finally
                {
                    treeList.EndUnboundLoad();
                }
                
				treeList.Selection.Clear();
			}
		}

		/// <summary>
		/// Appends matching items in m_fullList order, which arrives in runs sharing an ImageIndex.
		/// With Category sorting, items containing the match after their first character are held
		/// back to the end of their run. Example: a run "PID", "ID", "IDX" with match "id" appends
		/// ID, IDX, then PID. Items that do not match get their Node cleared.
		/// </summary>
		private void FillCompletionList(string match)
		{
			int matchIndex;

			int imageIndex = 0;
			List<ItemWrap> priorityList = new List<ItemWrap>();
			foreach (ItemWrap wrap in m_fullList)
			{
                IInsightItem item = wrap.Item;

                // A change of ImageIndex ends a run, so its held-back items are flushed before the
                // new run starts; imageIndex starts at 0, so a first item with another index just
                // flushes an empty list.
                if (item.ImageIndex != imageIndex)
				{
					foreach (ItemWrap priorityItem in priorityList)
					{
						priorityItem.Node =  AddItemToTreeList(priorityItem.Item);
					}

					priorityList.Clear();
                    imageIndex = item.ImageIndex;
				}

                wrap.Node = null;
				if (CheckMatch(item, match, out matchIndex))
				{
					if (InsightSettings.Instance.Sorting == InsightSettings.SortEnum.Category && matchIndex > 0)
					{
						priorityList.Add(wrap);
					}
					else
					{
						wrap.Node = AddItemToTreeList(item);
					}
				}
			}

			// Flushes the held-back items of the last run.
			foreach (ItemWrap priorityItem in priorityList)
			{
				priorityItem.Node = AddItemToTreeList(priorityItem.Item);
			}
		}

		/// <summary>
		/// Returns the unquoted text typed after the prefix's last dot, or null when the caret has
		/// not moved past the prefix. Example: identifier at offset 10, prefix "hr." and caret at
		/// 15 read the two characters at offsets 13 and 14.
		/// </summary>
		private string GetMatch()
		{
			int offset = m_identifierStartOffset + m_identifierStartText.Length;
			int length = editor.Editor.Caret.Offset - offset;

			if (length <= 0)
			{
				return null;
			}

			string match = editor.Editor.Document.GetSubstring(offset, length);
			match = UnquoteComplexName(match);

			return match;
		}

        /// <summary>
        /// Overload for callers that need only the yes or no answer.
        /// </summary>
        private bool CheckMatch(IInsightItem item, string match)
        {
            int matchIndex;
            return CheckMatch(item, match, out matchIndex);
        }

		/// <summary>
		/// Node overload used while drawing; a null node or a special row, whose Tag is not an
		/// item, gives false with matchIndex 0.
		/// </summary>
		private bool CheckMatch(TreeListNode node, string match, out int matchIndex)
		{
            matchIndex = 0;
            if (node == null)
            {
                return false;
            }
            
            IInsightItem item = node.Tag as IInsightItem;

		    return CheckMatch(item, match, out matchIndex);
		}

        /// <summary>
        /// Case-insensitive, current-culture search for the typed text anywhere in the displayed
        /// part of EstimatedCaption; matchIndex is where it was found, used for priority in
        /// FillCompletionList and for the highlight in cell drawing.
        /// </summary>
        private bool CheckMatch(IInsightItem item, string match, out int matchIndex)
        {
            matchIndex = 0;
            if (item == null)
            {
                return false;
            }

            string displayMatch = GetDisplayPart(item.EstimatedCaption);

            matchIndex = displayMatch.IndexOf(match, StringComparison.CurrentCultureIgnoreCase);

		    return matchIndex >= 0;
        }

		/// <summary>
		/// Strips the already typed qualifier: if the unquoted upper-cased caption starts with the
		/// prefix, the text after the dot at the same depth is returned, so "HR.EMP" with prefix
		/// "HR." displays as "EMP". Captions not starting with the prefix are shown whole.
		/// </summary>
		private string GetDisplayPart(string caption)
		{
			string displayCaption = UnquoteComplexName(caption).ToUpperInvariant();
			if (displayCaption.StartsWith(m_identifierStartTextUnquoted))
			{
				caption = caption.Substring(GetIndexOfLastSeparator(caption));
				caption = caption.TrimStart('.');
			}

			return caption;
		}

		/// <summary>
		/// Counts the dots in the unquoted prefix, then returns the index of the dot at that same
		/// depth in name, or 0 when name has fewer dots. Example: prefix "A.B." has two dots, and
		/// in "A.B.C" the second dot is at index 3. Each search starts one past the previous hit,
		/// so the scan begins at index 1.
		/// </summary>
		private int GetIndexOfLastSeparator(string name)
		{
			// Both counters start at -1 so the first pass brings them to 0 before searching; each
			// further pass counts one dot found.
			int separatorCount = -1;
			int index = -1;
			do
			{
				separatorCount++;
				index++;
				index = m_identifierStartTextUnquoted.IndexOf('.', index);
			}
			while (index >= 0);

			int separatorOrder = 0;
			index = 0;
			while ((separatorOrder < separatorCount) && (index >= 0))
			{
				index = name.IndexOf('.', index + 1);
				separatorOrder++;
			}

			if (index < 0)
			{
				index = 0;
			}

			return index;
		}
		
		/// <summary>
		/// Splits a dotted name into parts, removes identifier quotes and rejoins the parts with
		/// dots, keeping a trailing dot when the input has one. Quotes default to double quotes and
		/// switch to brackets or backticks for the connection types listed below. Example:
		/// "Emp"."Name" becomes Emp.Name, and "emp." stays "emp.".
		/// </summary>
		private string UnquoteComplexName(string complexName)
		{
			if (string.IsNullOrEmpty(complexName))
			{
				return complexName;
			}
			char openingQuote = '"';
			char closingQuote = '"';

			if (editor.Connection != null)
			{
				switch (editor.Connection.Type)
				{
					case "SqlServer":
					case "SqlAzure":
						openingQuote = '[';
						closingQuote = ']';
						break;
					case "MySQL":
						openingQuote = '`';
						closingQuote = '`';
						break;
				}
			}


			// Every part gets a dot appended, so "a.b" builds "a.b." and the last dot is removed
			// below unless the input itself ended with one.
			int index = 0;
			string retVal = string.Empty;
			while (index < complexName.Length)
			{
				string nameIdentifier = GetUnquotedNamePart(complexName, index, openingQuote, closingQuote, out index);
				retVal += nameIdentifier + '.';
			}

			if (retVal.Length > 0 && complexName[complexName.Length-1] != '.')
			{
				retVal = retVal.Remove(retVal.Length-1);
			}

			return retVal;
		}

		/// <summary>
		/// Reads one part starting at startIndex and reports where the next begins. A leading dot
		/// is an empty part. A quoted part returns its content with doubled closing quotes
		/// collapsed, and the next index skips the closing quote plus the character after it,
		/// normally the dot. An unclosed quote takes the rest of the text; an unquoted part runs to
		/// the next dot.
		/// </summary>
		private static string GetUnquotedNamePart(string text, int startIndex, char openingQuote, char closingQuote, out int nextPartIndex)
		{
			nextPartIndex = 0;
			
			if (startIndex >= text.Length)
			{
				return string.Empty;
			}

			if (text[startIndex] == '.')
			{
				nextPartIndex = startIndex + 1;
				return string.Empty;
			}
			if (text[startIndex] == openingQuote)
			{
				int closingQuoteIndex = GetClosingQuoteIndex(text, startIndex + 1, closingQuote);
				if (closingQuoteIndex >= 0)
				{
					nextPartIndex = closingQuoteIndex + 1 + 1;
					int contentStart = startIndex + 1;
					string retVal = text.Substring(contentStart, closingQuoteIndex - contentStart);
					// Doubled closing quotes are escapes: [a]]b] yields a]b.
					return retVal.Replace(Convert.ToString(closingQuote) + closingQuote, closingQuote.ToString());
				}
				
				nextPartIndex = text.Length;
				return text.Substring(startIndex + 1);

			}

			int dotIndex = text.IndexOf('.', startIndex);
			if (dotIndex >= 0)
			{
				nextPartIndex = dotIndex + 1;
				return text.Substring(startIndex, dotIndex - startIndex);
			}

			nextPartIndex = text.Length;
			return text.Substring(startIndex);
		}
		
		/// <summary>
		/// Finds the closing quote from startIndex, stepping over doubled quotes as escapes; -1
		/// when nothing closes the part.
		/// </summary>
		private static int GetClosingQuoteIndex(string text, int startIndex, char closingQuote)
		{
			for (int i = startIndex; i < text.Length; i++)
			{
				if (text[i] == closingQuote)
				{
					if ((i == text.Length - 1) || (text[i+1] != closingQuote))
					{
						return i;
					}
					i++;
				}
			}

			return -1;
		}

        /// <summary>
        /// Appends a root node for an item; the cell value stays null because GetNodeDisplayValue
        /// supplies the text. HasChildren shows an expand button without loading children, and
        /// BeforeExpand fetches them on demand.
        /// </summary>
        private TreeListNode AddItemToTreeList(IInsightItem item)
        {
            TreeListNode node = treeList.AppendNode(null, null);
            node.ImageIndex = node.SelectImageIndex = item.ImageIndex;
            node.Tag = item;
            if (item.CanExpand)
            {
                node.HasChildren = true;
            }

            return node;
		}
        
        /// <summary>
        /// Special rows carry their caption as the cell value and a string Tag that InsertSelection
        /// and the comparer recognise; GetNodeDisplayValue leaves them alone because their Tag is
        /// not an item.
        /// </summary>
        private void AddShowSecondaryItemsNode()
        {
			if (hasSecondary)
			{
				string str = Global.GetString(typeof(CodeCompletionControl), "(Show rarely used items)");
				TreeListNode node = treeList.AppendNode(new object[] { str }, null);
				node.ImageIndex = node.SelectImageIndex = -1;
				node.Tag = "SECONDARY";
			}
		}

		private void AddCancelFiltersNode()
		{
			if (filtering)
			{
				string str = Global.GetString(typeof(CodeCompletionControl), "(Cancel Object Explorer filters)");
				TreeListNode node = treeList.AppendNode(new object[] { str }, null);
				node.ImageIndex = node.SelectImageIndex = 139;
				node.Tag = "UNFILTERED";
			}
		}
		
		/// <summary>
		/// Clicking the list focuses it; the timer returns focus to the editor once the mouse
		/// button is released, so typing keeps going into the editor.
		/// </summary>
		private void treeList_GotFocus(object sender, EventArgs e)
		{
			timer.Start();
		}

		/// <summary>
		/// The form never keeps focus; it hands it straight back to the editor.
		/// </summary>
		private void CodeCompletionControl_GotFocus(object sender, EventArgs e)
		{
			editor?.Editor.Focus();
		}

		private void CodeCompletionControl_Load(object sender, EventArgs e)
		{
            Location = location;
		}

		/// <summary>
		/// Hooks when shown and unhooks when hidden, so the message filter and editor handlers are
		/// live only while the popup is on screen.
		/// </summary>
		protected override void OnVisibleChanged(EventArgs e)
		{
			if (Visible)
			{
				Hook();
			}
			else
			{
				Unhook();
			}

			base.OnVisibleChanged(e);
		}

		/// <summary>
		/// Reverses Hook. It needs editor still set, which is why HideForm hides the form before
		/// clearing editor and Owner.
		/// </summary>
		private void Unhook()
		{
			if (hooked)
			{
				Application.RemoveMessageFilter(this);
				hooked = false;

				if (Owner != null)
				{
					Owner.LocationChanged -= Editor_LocationChanged;
				}

				editor.Editor.SelectionChanged -= Editor_SelectionChanged;
				editor.Editor.LocationChanged -= Editor_LocationChanged;
				editor.Editor.SizeChanged -= Editor_LocationChanged;

				editor.Editor.ViewHorizontalScroll -= Editor_ViewScroll;
				editor.Editor.ViewVerticalScroll -= Editor_ViewScroll;

				ResizeEnd -= CodeCompletionControl_ResizeEnd;
			}
		}

		/// <summary>
		/// Registers the message filter and listens to the editor: selection changes refilter,
		/// moves and resizes of the editor or its owner reposition, and view scrolling closes the
		/// popup.
		/// </summary>
		private void Hook()
		{
			if (!hooked)
			{
				hooked = true;
				Application.AddMessageFilter(this);

				if (Owner != null)
				{
					Owner.LocationChanged += Editor_LocationChanged;
				}

				editor.Editor.SelectionChanged += Editor_SelectionChanged;
				editor.Editor.LocationChanged += Editor_LocationChanged;
				editor.Editor.SizeChanged += Editor_LocationChanged;
                
				editor.Editor.ViewHorizontalScroll += Editor_ViewScroll;
				editor.Editor.ViewVerticalScroll += Editor_ViewScroll;

				ResizeEnd += CodeCompletionControl_ResizeEnd;
			}
		}

		private void Editor_ViewScroll(object sender, EditorViewEventArgs e)
		{
			HideForm();
		}

		private void Editor_LocationChanged(object sender, EventArgs e)
		{
			UpdateLocation();
		}

		#endregion

		#region Protected Members

		#endregion

		#region Public Members
		
		/// <summary>
		/// Entry point for each completion: creates the shared popup on first use or hides the
		/// previous list, then prepares it for the new request. The form appears only once the
		/// request delivers items in request_ItemsAdded.
		/// </summary>
		public static void Show(EditorControl control, int identifierStartOffset, int initialOffset, InsightLookupRequest request, bool filtering)
		{
			if (sharedControl == null)
			{
				sharedControl = new CodeCompletionControl();
			}
			else
			{
				sharedControl.HideForm();
			}

			sharedControl.InternalShow(control, identifierStartOffset, initialOffset, request, filtering);
		}

		/// <summary>
		/// Resets state for a new lookup: pops leftover cursors, copies settings into the bar
		/// toggles, chooses sorting, clears the tree, records offsets and the qualifier prefix,
		/// sets the owner form and subscribes to the new request. request must not be null since
		/// its ItemsAdded is subscribed directly.
		/// </summary>
		private void InternalShow(EditorControl control, int identifierStartOffset, int initialOffset, InsightLookupRequest request, bool filtering)
		{
		    m_fullList = new List<ItemWrap>();
            foreach (int i in cursors)
			{
			    Global.MainForm.PopCursor(i);
			}

		    cursors.Clear();

            editor = control;

			// The toggle handlers are detached while settings are copied into the check items, so
			// setting Checked here neither writes settings back nor starts a new completion.
			filterItem.CheckedChanged -= filterItem_CheckedChanged;
			systemItem.CheckedChanged -= systemItem_CheckedChanged;
			secondaryItem.CheckedChanged -= secondaryItem_CheckedChanged;

            filterItem.Checked = EditorSettings.Instance.ApplyBrowserFilters;
			systemItem.Checked = !InsightSettings.Instance.ExcludeSystemObjects;
			secondaryItem.Checked = InsightSettings.Instance.MergeSecondary;

			filterItem.CheckedChanged += filterItem_CheckedChanged;
			systemItem.CheckedChanged += systemItem_CheckedChanged;
			secondaryItem.CheckedChanged += secondaryItem_CheckedChanged;

			// With All sorting the tree sorts the single column through
			// treeList_CompareNodeValues; removing before adding keeps the comparer from being
			// attached twice across repeated shows.
			if (InsightSettings.Instance.Sorting == InsightSettings.SortEnum.All)
			{
				treeList.Columns[0].SortOrder = SortOrder.Ascending;

				treeList.CompareNodeValues -= treeList_CompareNodeValues;
				treeList.CompareNodeValues += treeList_CompareNodeValues;
			}
			else
			{
				treeList.Columns[0].SortOrder = SortOrder.None;

				treeList.CompareNodeValues -= treeList_CompareNodeValues;
			}

			if (filterItem.Checked)
				filterItem.ImageIndex = 344;
			else
				filterItem.ImageIndex = 139;

			selected = new List<TreeListNode>();

			treeList.Nodes.Clear();
			treeList.ViewInfo.CreateResources();

			m_initialOffset = initialOffset;
			m_identifierStartOffset = identifierStartOffset;

			// GetSubstring clamps the range, so offsets past the document end do not throw.
			m_identifierStartText = GetSubstring(editor.Editor.Document, 
				                                 m_identifierStartOffset, 
												 m_initialOffset - m_identifierStartOffset);
			// Keeps text only up to the last dot: "hr.em" gives the prefix "hr.", and text without
			// a dot leaves no prefix since LastIndexOf returns -1.
			m_identifierStartText = m_identifierStartText.Substring(0, m_identifierStartText.LastIndexOf('.') + 1);
			m_identifierStartTextUnquoted = UnquoteComplexName(m_identifierStartText).ToUpperInvariant();
			this.filtering = filtering;


        	treeList.OptionsView.ShowCheckBoxes = true;
			treeList.OptionsView.ShowRoot = true;

			// RowHeight is taken from the view only while unset, two pixels less than the computed
			// row; PageUp, PageDown and UpdateLocation divide by it.
			if (treeList.RowHeight <= 0)
			{
				treeList.ViewInfo.CreateResources();
				treeList.RowHeight = treeList.ViewInfo.RowHeight - 2;
			}

			// Owning the popup to the editor's top-level form keeps it with that window, and Hook
			// listens to the owner's moves.
			Owner = editor.TopLevelControl as Form;

			// The previous request is disposed before the new one takes its place.
			if (this.request != null)
			{
				this.request.Dispose();
			}

			this.request = request;
			request.ItemsAdded += request_ItemsAdded;

			treeList.MakeNodeVisible(treeList.FocusedNode);
		}

		/// <summary>
		/// Clamps offset into 0..Length and trims length so the range ends at the document end;
		/// e.g. a 10-character document with offset 8 and length 5 reads 2 characters. A negative
		/// length becomes 0.
		/// </summary>
		private static string GetSubstring(Document editorDoc, int offset, int length)
		{
			if (offset > editorDoc.Length)
			{
				offset = editorDoc.Length;
			}
			
			if (offset < 0)
			{
				offset = 0;
			}
			
			if (length < 0)
			{
				length = 0;
			}

			if (offset + length > editorDoc.Length)
			{
				length = editorDoc.Length - offset;
			}
			
			return editorDoc.GetSubstring(offset, length);
		}

		/// <summary>
		/// Items compare by their Sort values; the "UNFILTERED" row sorts before everything and
		/// "SECONDARY" after everything, so they stay at the ends of the sorted list. Any other
		/// pairing counts as equal.
		/// </summary>
		private void treeList_CompareNodeValues(object sender, CompareNodeValuesEventArgs e)
		{
			object tag1 = e.Node1.Tag;
			object tag2 = e.Node2.Tag;

			if (tag1 == tag2)
			{
				e.Result = 0;
				return;
			}

			IInsightItem item1 = tag1 as IInsightItem;
			IInsightItem item2 = tag2 as IInsightItem;

			if ((item1 != null) && (item2 != null))
			{
				e.Result = item1.Sort.CompareTo(item2.Sort);
				return;
			}

			string str1 = tag1 as string;
			string str2 = tag2 as string;

			if ("UNFILTERED".Equals(str1))
			{
				e.Result = -1;
				return;
			}
			else if ("UNFILTERED".Equals(str2))
			{
				e.Result = 1;
				return;
			}
			else if ("SECONDARY".Equals(str1))
			{
				e.Result = 1;
				return;
			}
			else if ("SECONDARY".Equals(str2))
			{
				e.Result = -1;
				return;
			}

			e.Result = 0;
		}
		
		/// <summary>
		/// Handles batches for a child lookup started in BeforeExpand, whose parent node travels in
		/// the request's Tag. Non-null Items append child nodes and reposition the popup; null
		/// Items ends the lookup, disposing the request and popping one cursor.
		/// </summary>
		private void childRequest_ItemsAdded(object sender, InsightLookupRequest.AddItemsArgs args)
		{
			if (editor == null)
            {
                return;
            }

            InsightLookupRequest request = (InsightLookupRequest)sender;
			TreeListNode parent = (TreeListNode)request.Tag;

			if (args.Items != null)
			{
			    try
			    {
                    treeList.BeginUnboundLoad();
                    foreach (IInsightItem item in args.Items)
                    {
                        TreeListNode node = treeList.AppendNode(null, parent);
                        node.ImageIndex = node.SelectImageIndex = item.ImageIndex;
                        node.Tag = item;
                        if (item.CanExpand)
                        {
                            node.HasChildren = true;
                        }

                        // Constructing the wrapper hooks DataFetched for method items, so the
                        // child node's text is refreshed once its details arrive.
                        ItemWrap wrap = new ItemWrap(item, this, node);
                    }
                }
                finally
                {
                    treeList.EndUnboundLoad();
                }
                UpdateLocation();

			}
			else
			{
				((IDisposable)request).Dispose();

				// Pops only the oldest cursor token: break follows RemoveAt(0) before the
				// enumerator advances, so changing the list does not throw.
				foreach (int i in cursors)
				{
					cursors.RemoveAt(0);
					Global.MainForm.PopCursor(i);
					break;
				}
			}
		}

		/// <summary>
		/// Handles batches from the main lookup. Every item joins m_fullList and gets a node only
		/// if it matches what is already typed. A null Items batch marks the end: it records
		/// whether rarely used items exist, adds the special rows, runs the test hook and allows
		/// dismissal. Each batch then updates placement, shows the form and returns focus to the
		/// editor.
		/// </summary>
		private void request_ItemsAdded(object sender, InsightLookupRequest.AddItemsArgs args)
		{
			if (editor == null)
			{
				return;
			}

			bool dismiss = false;

			if (args.Items != null)
			{
				string match = GetMatch();

			    try
			    {
                    treeList.BeginUnboundLoad();
                    foreach (IInsightItem item in args.Items)
                    {
                        ItemWrap wrap = new ItemWrap(item, this);
                        m_fullList.Add(wrap);
                        if (match == null || CheckMatch(item, match))
                        {
                            wrap.Node = AddItemToTreeList(item);
                        }
                    }

                    treeList.MakeNodeVisible(treeList.FocusedNode);
                }
                finally
                {
                    treeList.EndUnboundLoad();
                }
			}
			else
			{
				hasSecondary = args.HasSecondary;
				AddShowSecondaryItemsNode();
				AddCancelFiltersNode();

                ExecuteCCTestIfTestModeOn();

                dismiss = true;
			}

            // An empty tree or a caret outside the valid range makes the popup transparent while
            // items are still arriving, so later batches can still reveal it; after the final
            // batch it is hidden instead.
            if (treeList.Nodes.Count == 0 || InvalidPosition())
			{
				if (dismiss)
				{
					HideForm();
					return;
				}

				Opacity = 0;
			}
			else
			{
				Opacity = 100;
			}

			UpdateLocation();
			Show();
			visibleTimer.Enabled = true;

			editor.Editor.Focus();
		}

		/// <summary>
		/// True only on OS major version 6 or later with desktop composition on; the query's return
		/// code is ignored.
		/// </summary>
		private bool IsAeroEnabled()
		{
			if (Environment.OSVersion.Version.Major >= 6)
			{
				bool enabled;
				DwmIsCompositionEnabled(out enabled);
				return enabled;
			}

			return false;
		}

		/// <summary>
		/// Places the popup under the character just after the qualifier prefix, shifted left by
		/// the row indent so item text starts under the typed text, and 3 pixels lower when
		/// composition is on. Height then shrinks to fit few rows, and the bounds are clamped to
		/// the screens' working areas.
		/// </summary>
		private void UpdateLocation()
		{
			int lineIndent = indent;

			if (treeList.OptionsView.ShowCheckBoxes)
			{
				lineIndent += checkboxIndent;
			}

			if (treeList.OptionsView.ShowRoot)
			{
				lineIndent += expandIndent;
			}

			Rectangle rect = editor.Editor.SelectedView.GetCharacterBounds(m_identifierStartOffset + m_identifierStartText.Length);
			int offset = IsAeroEnabled() ? rect.Bottom + 3 : rect.Bottom;
			location = editor.Editor.PointToScreen(new Point(rect.X - lineIndent, offset));

			Size size = defaultSize;
			// When fewer rows are visible than fit, the height becomes rows times RowHeight plus
			// the status bar and the border; with RowHeight 18 and 4 rows that is 72 plus those.
			// Skipped during ResizeEnd so the user's size is kept.
			if (!m_resizing && treeList.VisibleNodesCount < treeList.Height / treeList.RowHeight + 1)
			{
				size = new Size(size.Width, treeList.RowHeight * treeList.VisibleNodesCount + barDockControlBottom.Height + Height - ClientSize.Height);
			}

			// The extremes over all screens' working areas give the limits for the bottom, right
			// and left edges.
			int maxRight = Int32.MinValue;
			int maxBottom = Int32.MinValue;
			int minLeft = Int32.MaxValue;

			foreach (Screen screen in Screen.AllScreens)
			{
				if (screen.WorkingArea.Right > maxRight)
				{
					maxRight = screen.WorkingArea.Right;
				}

				if (screen.WorkingArea.Bottom > maxBottom)
				{
					maxBottom = screen.WorkingArea.Bottom;
				}

				if (screen.WorkingArea.Left < minLeft)
				{
					minLeft = screen.WorkingArea.Left;
				}
			}

			// When no corner of the popup falls inside the primary screen, the bottom limit
			// becomes the primary working area's bottom.
			if (!Screen.PrimaryScreen.Bounds.Contains(location.X, location.Y) &&
				!Screen.PrimaryScreen.Bounds.Contains(location.X + size.Width, location.Y) &&
				!Screen.PrimaryScreen.Bounds.Contains(location.X, location.Y + size.Height) &&
				!Screen.PrimaryScreen.Bounds.Contains(location.X + size.Width, location.Y + size.Height))
			{
				maxBottom = Screen.PrimaryScreen.WorkingArea.Bottom;
			}

			// Too tall: the height is cut to end at the limit. Too wide: the popup slides left,
			// and if that passes the leftmost screen edge it is pinned there.
			if (location.Y + size.Height > maxBottom)
			{
				size.Height = maxBottom - location.Y;
			}

			if (location.X + size.Width > maxRight)
			{
				location.X = maxRight - size.Width;

				if (location.X < minLeft)
				{
                    size.Width = maxRight;
					location.X = minLeft;
				}
			}

			Bounds = new Rectangle(location, size);
		}

		/// <summary>
		/// Inserts what the user chose. A special row in the selection re-runs completion
		/// unfiltered or with rarely used items and stops there. Otherwise checked items, if any,
		/// go in one call led by the first checked item with the others as extras; without checks
		/// each selected item inserts itself. The popup is then hidden, and the result tells
		/// whether a code snippet is active.
		/// </summary>
		private bool InsertSelection()
		{
			// The length covers the identifier from its start to the caret, so the insertion
			// replaces both the qualifier and the typed text.
			int length = editor.Editor.Caret.Offset - m_identifierStartOffset;

			if (treeList.Selection.Count > 0)
			{
				foreach (TreeListNode node in treeList.Selection)
				{
					if (node.Tag is string)
					{
						string str = node.Tag as string;

						if (str == "UNFILTERED")
						{
							editor.ShowUnfilteredCodeCompletion(hasSecondary);
						}
						else if (str == "SECONDARY")
						{
							editor.ShowSecondaryCodeCompletion(filtering);
						}

						return true;
					}
				}
			}

			// Detached first so caret moves made by the insertion do not refilter or close the
			// popup mid-insert.
			editor.Editor.SelectionChanged -= Editor_SelectionChanged;

			if (selected.Count > 0)
			{
				List<IInsightItem> items = new List<IInsightItem>();
				foreach (TreeListNode node in selected)
				{
					IInsightItem item = node.Tag as IInsightItem;
					if (item != null)
					{
						items.Add(item);
					}
				}

				if (items.Count > 0)
				{
					IInsightItem first = items[0];
					items.RemoveAt(0);

					first.InsertItem(editor, m_identifierStartOffset, length, items.ToArray());
				}
			}
			else if (treeList.Selection.Count > 0)
			{
				foreach (TreeListNode node in new IterIsolate(treeList.Selection))
				{
					IInsightItem item = node.Tag as IInsightItem;
					if (item != null)
					{
						item.InsertItem(editor, m_identifierStartOffset, length, null);
					}
				}
			}

			bool showCodeSnippet = editor == null || editor.Editor.IntelliPrompt.CodeSnippets.ActiveCodeSnippet != null;

			HideForm();

			return showCodeSnippet;
		}

		/// <summary>
		/// Pops pending cursors, hides the form, which unhooks while editor is still set, hides the
		/// tooltip, drops the editor, owner and nodes, and stops the visibility timer.
		/// </summary>
		private void HideForm()
		{
            foreach (int i in cursors)
			{
				Global.MainForm.PopCursor(i);
			}
			cursors.Clear();

			Visible = false;
			toolTipController.HideHint();

			editor = null;
			Owner = null;
			treeList.Nodes.Clear();

			visibleTimer.Enabled = false;
		}

        /// <summary>
        /// Keeps selected in step with the check marks: unchecking removes the node, and checking
        /// adds it once, but only for items that can combine; other nodes, special rows included,
        /// are unchecked again at once. The selection is then reset to the focused node.
        /// </summary>
        private void treeList_AfterCheckNode(object sender, NodeEventArgs e)
		{
			if (!e.Node.Checked)
			{
				selected.Remove(e.Node);
			}
			else if (e.Node.Checked)
			{
                IInsightItem item = e.Node.Tag as IInsightItem;
				if (item != null && item.CanCombine)
				{
					if (!selected.Contains(e.Node))
					{
						selected.Add(e.Node);
					}
				}
				else
				{
					e.Node.Checked = false;
				}
			}

            treeList.Selection.Set(treeList.FocusedNode);
		}

		/// <summary>
		/// Polls until no mouse button is held, then refocuses the editor and stops.
		/// </summary>
		private void timer_Tick(object sender, EventArgs e)
		{
			if (Control.MouseButtons == MouseButtons.None)
			{
				editor?.Editor.Focus();
				timer.Stop();
			}
		}

		/// <summary>
		/// Focus and selection are kept together so drawing and InsertSelection treat the focused
		/// row as selected.
		/// </summary>
		private void treeList_FocusedNodeChanged(object sender, FocusedNodeChangedEventArgs e)
		{
			if (e.Node != null)
            {
                e.Node.Selected = true;
            }
		}

		/// <summary>
		/// Supplies the text of item rows as the prefix-stripped caption. Method items are asked to
		/// fetch their details here, and ItemWrap refreshes the cell when that data arrives.
		/// </summary>
		private void treeList_GetNodeDisplayValue(object sender, GetNodeDisplayValueEventArgs e)
		{
			IInsightItem item = e.Node.Tag as IInsightItem;
			if (item == null)
			{
				return;
            }

            MethodInsightItem mItem = item as MethodInsightItem;
            if (mItem != null)
            {
                mItem.RequestData();
            }

            e.Value = GetDisplayPart(item.Caption);
		}

		/// <summary>
		/// Handled set to true skips drawing the check box, so only items that can combine show
		/// one.
		/// </summary>
		private void treeList_CustomDrawNodeCheckBox(object sender, CustomDrawNodeCheckBoxEventArgs e)
		{
			IInsightItem item = e.Node.Tag as IInsightItem;
			if (item == null || !item.CanCombine)
			{
				e.Handled = true;
			}
		}

		/// <summary>
		/// Draws item rows directly: the selection background, bold for data types, a highlight
		/// behind the typed text, then the caption with dimmed extra text for columns and methods.
		/// For the focused row it also builds and shows the tooltip.
		/// </summary>
		private void treeList_CustomDrawNodeCell(object sender, CustomDrawNodeCellEventArgs e)
		{
			if (e.Node.Selected)
			{
				e.Cache.FillRectangle(e.Appearance.GetBackBrush(e.Cache), e.Bounds);
			}

			IInsightItem item = e.Node.Tag as IInsightItem;
		    if (item == null)
		    {
		        return;
            }

            Font font;
			if (item.InsightType == InsightItemTypeEnum.Datatype)
			{
				font = new Font(e.Appearance.Font, FontStyle.Bold);
			}
			else
			{
				font = e.Appearance.Font;
			}

			int findMatchIndex;
			string match = GetMatch();
			// The match index comes from the display part of EstimatedCaption and is applied to
			// the cell text, so start and mid are cut from the drawn text at that position.
			if (match != null && CheckMatch(e.Node, match, out findMatchIndex))
			{
				string start = e.CellText.Substring(0, findMatchIndex);
				string mid = e.CellText.Substring(findMatchIndex, match.Length);

                BaseEditViewInfo viewInfo = e.EditViewInfo;

                SizeF startSize = e.Cache.CalcTextSize(start, font, e.Appearance.GetStringFormat(), e.Bounds.Width);
                SizeF midSize = e.Cache.CalcTextSize(mid, font, e.Appearance.GetStringFormat(), e.Bounds.Width);
                Color highlightColor;
				{
					// On a light background the highlight is pale blue; on a dark one it is medium
					// blue when the text is very bright, brightness above 0.8, otherwise black.
					if (e.Appearance.BackColor.GetBrightness() > e.Appearance.ForeColor.GetBrightness())
					{
						highlightColor = Color.FromArgb(220, 240, 255);
					}
					else
					{
						highlightColor = e.Appearance.ForeColor.GetBrightness() > 0.8
							                 ? Color.FromArgb(60, 90, 150)
							                 : Color.FromArgb(0, 0, 0);
					}
				}

                e.Graphics.FillRectangle(new SolidBrush(highlightColor),
                                            viewInfo.ClientRect.X + startSize.Width,
                                            e.Bounds.Y + 1,
                                            midSize.Width,
                                            e.Bounds.Height - 2);
			}

			Rectangle rect = e.Bounds;
			rect.X += 3;
			rect.Width -= 4;

			StringFormat format = (StringFormat)e.Appearance.GetStringFormat().Clone();
			format.Trimming = StringTrimming.EllipsisCharacter;

            if (item is ColumnInsightItem)
            {
                ColumnInsightItem column = (ColumnInsightItem)item;
                e.Cache.DrawString(column.Caption, font, e.Appearance.GetForeBrush(e.Cache), rect, format);
                SizeF captionSize = e.Cache.CalcTextSize(column.Caption, font, format, rect.Width);
				int captionWidth = (int)captionSize.Width;

                // Column names get at least 100 pixels plus a 10-pixel gap so data types line up
                // for short names; a caption 60 pixels wide puts the type 110 pixels in.
                int maxWidth = Math.Max(captionWidth, 100) + 10;
                rect.X += maxWidth;
                rect.Width -= maxWidth;

                // The extra text blends fore and back colours, staying closer to the foreground
                // when the row is selected.
                Brush typeBrush = new SolidBrush(Global.MixColors(e.Appearance.ForeColor, e.Appearance.BackColor, e.Node.Selected ? 0.2f : 0.5f));
                e.Cache.DrawString(column.DataType, e.Appearance.Font, typeBrush, rect, format);
            }
            else if (item is MethodInsightItem)
            {
                MethodInsightItem imethod = (MethodInsightItem)item;
                e.Cache.DrawString(imethod.Caption, font, e.Appearance.GetForeBrush(e.Cache), rect, format);
                SizeF captionSize = e.Cache.CalcTextSize(imethod.Caption, font, format, rect.Width);
				int captionWidth = (int)captionSize.Width;

                int maxWidth = captionWidth + 5;
                rect.X += maxWidth;
                rect.Width -= maxWidth;

                Brush typeBrush = new SolidBrush(Global.MixColors(e.Appearance.ForeColor, e.Appearance.BackColor, e.Node.Selected ? 0.2f : 0.5f));
                e.Cache.DrawString(imethod.ParameterNames, e.Appearance.Font, typeBrush, rect, format);
            }
            else
            {
                Brush brush = e.Appearance.GetForeBrush(e.Cache);

                // Fixed values are drawn blue and variables dark green, only when not selected so
                // selected text keeps its contrast.
                if (!e.Node.Selected)
                {
                    if (item.InsightType == InsightItemTypeEnum.FixedValue)
                    {
                        brush = Brushes.Blue;
                    }
                    else if (item.InsightType == InsightItemTypeEnum.ToadObjectType && item.ObjectType == ToadObjectType.Variable)
                    {
                        brush = Brushes.DarkGreen;
                    }
                }

                e.Cache.DrawString(e.CellText, font, brush, rect, format);
            }
			e.Handled = true;

			if (e.Node == treeList.FocusedNode)
			{
				if (item != null)
				{
                    // The tooltip uses SuperTip HTML-like tags. For methods it starts with the
                    // description in teal when it differs from the caption, then a line per
                    // parameter with INOUT or OUT markers, the data type in bold and any comment,
                    // and the return type as a RETURNING line.
                    string tooltip = item.Description;

                    if (item is MethodInsightItem)
                    {
                        MethodInsightItem mItem = (MethodInsightItem)item;
                        string inputStr = !string.IsNullOrEmpty(tooltip) && tooltip != item.Caption
                                          ? $"<color=teal>{tooltip}</color>"
                                          : "";
                        StringBuilder sb = new StringBuilder(inputStr);
                        if (mItem.Parameters != null)
                        {
                            foreach (MethodInsightItem.Param itemParam in mItem.Parameters)
                            {
                                if (itemParam.Direction == ParameterDirection.ReturnValue)
                                {
                                    sb.AppendFormat("<color=blue>RETURNING</color> <b>{0}</b>", itemParam.DataType);
                                    sb.AppendLine();
                                    continue;
                                }

                                sb.AppendLine();
                                if (itemParam.Direction == ParameterDirection.InputOutput)
                                {
                                    sb.Append("<color=blue>INOUT</color> ");
                                }
                                else if (itemParam.Direction == ParameterDirection.Output)
                                {
                                    sb.Append("<color=blue>OUT</color> ");
                                }
                                sb.Append(itemParam.Name).Append(" <b>").Append(itemParam.DataType).Append("</b>");
                                if (!string.IsNullOrEmpty(itemParam.Comment))
                                {
                                    sb.Append("<color=teal> -- ").Append(itemParam.Comment).Append("</color>");
                                }
                            }
                        }

                        tooltip = $"<b>{item.Caption}</b>{Environment.NewLine}{sb}";
                    }

					if (string.IsNullOrEmpty(tooltip))
					{
						toolTipController.HideHint();
						return;
					}

					// The tooltip sits right of the popup at the row's top, or on the left when
					// its widest line would pass the screen's right edge.
					int widh = GetMaxTooltipWidth(e.Cache, tooltip);

					Point position = treeList.PointToScreen(new Point(Width, e.Bounds.Top));
					ToolTipLocation location = ToolTipLocation.RightBottom;
					if (position.X + widh > Screen.GetBounds(treeList).Right)
					{
						position = treeList.PointToScreen(new Point(0, e.Bounds.Top));
						location = ToolTipLocation.LeftCenter;
					}

					toolTipController.ShowHint(tooltip, location, position);
					return;
				}

				toolTipController.HideHint();
			}
		}

		/// <summary>
		/// Width in pixels of the tooltip's widest line, measured with the tooltip font and a
		/// 350-pixel wrap; the string is measured as given, tags included.
		/// </summary>
		private int GetMaxTooltipWidth(GraphicsCache cash, string tooltip)
		{
			int max = 0;
			string[] lines = tooltip.Split(new[]{Environment.NewLine}, StringSplitOptions.RemoveEmptyEntries);

			SizeF sizef;
			foreach (string s in lines)
			{
				sizef = cash.CalcTextSize(s, toolTipController.Appearance.Font, toolTipController.Appearance.GetStringFormat(), 350);
				if (sizef.Width > max)
				{
					max = (int)sizef.Width;
				}
			}

			return max;
		}

		/// <summary>
		/// Shift-click on a checked row unchecks every selected row, while on an unchecked row it
		/// checks every selected row through AfterCheckNode. Ctrl-click toggles one row, and a
		/// plain click on a cell inserts the selection at once.
		/// </summary>
		private void treeList_MouseClick(object sender, MouseEventArgs e)
		{
			TreeListHitInfo hitInfo = treeList.CalcHitInfo(treeList.PointToClient(Control.MousePosition));

			if (hitInfo.HitInfoType == HitInfoType.Cell)
			{
				if (ModifierKeys == Keys.Shift)
				{
					if (hitInfo.Node.Checked)
					{
						foreach (TreeListNode node in treeList.Selection)
						{
							selected.Remove(node);
							node.Checked = false;
						}

						treeList.Selection.Set(treeList.FocusedNode);
						return;
					}

					{
						foreach (TreeListNode node in new IterIsolate(treeList.Selection))
						{
							node.Checked = true;
							treeList_AfterCheckNode(treeList, new NodeEventArgs(node));
						}
					}
				}
				else if (ModifierKeys == Keys.Control)
				{
					hitInfo.Node.Checked = !hitInfo.Node.Checked;
					treeList_AfterCheckNode(treeList, new NodeEventArgs(hitInfo.Node));
					return;
				}
				else
				{
					treeList.Selection.Set(treeList.FocusedNode);
					InsertSelection();
				}
			}
		}

        /// <summary>
        /// Loads children only on the first expand of a node that can have them; later expands
        /// reuse the nodes. A busy cursor is pushed here and popped by childRequest_ItemsAdded when
        /// the lookup finishes.
        /// </summary>
        private void treeList_BeforeExpand(object sender, BeforeExpandEventArgs e)
		{
		    if (!e.Node.HasChildren || e.Node.Nodes.Count != 0)
		    {
		        return;
		    }

            TreeListNode parent = e.Node;

            IInsightItem item = parent.Tag as IInsightItem;
		    if (item == null)
		    {
		        return;
            }

            if (item.CanExpand)
            {
                InsightLookupRequest childRequest = new InsightLookupRequest();
                childRequest.Tag = parent;
                childRequest.ItemsAdded += childRequest_ItemsAdded;

                cursors.Add(Global.MainForm.PushCursor(Cursors.AppStarting));
                item.GetChildItems(editor, m_identifierStartOffset, filtering, childRequest);
            }
        }

		/// <summary>
		/// Each toggle saves its setting and, when an editor is attached, re-runs completion so the
		/// list reflects the change; the filter icon swaps between two images.
		/// </summary>
		private void filterItem_CheckedChanged(object sender, ItemClickEventArgs e)
		{
			EditorSettings.Instance.ApplyBrowserFilters = filterItem.Checked;
			if (filterItem.Checked)
				filterItem.ImageIndex = 344;
			else
				filterItem.ImageIndex = 139;

			editor?.ShowCodeCompletion();
		}

		private void systemItem_CheckedChanged(object sender, ItemClickEventArgs e)
		{
			InsightSettings.Instance.ExcludeSystemObjects = !systemItem.Checked;
			editor?.ShowCodeCompletion();
		}

		private void secondaryItem_CheckedChanged(object sender, ItemClickEventArgs e)
		{
			InsightSettings.Instance.MergeSecondary = secondaryItem.Checked;
			editor?.ShowCodeCompletion();
		}

		/// <summary>True when no window of the application is active.</summary>
		private static bool ApplicationDeactivated
		{
			get { return Form.ActiveForm == null; }
		}

		/// <summary>
		/// Every 250 ms, hides the popup when the editor is no longer visible or no application
		/// window is active.
		/// </summary>
		private void visibleTimer_Tick(object sender, EventArgs e)
		{
			if ((editor != null && !Global.IsVisible(editor)) || ApplicationDeactivated)
			{
				HideForm();
			}
		}

		/// <summary>
		/// Lets other code refresh the open list; it does nothing when no list is showing.
		/// </summary>
		public static void DoRefresh()
		{
			if (sharedControl != null && sharedControl.editor != null)
			{
				sharedControl.refreshItem_ItemClick(null, null);
			}
		}

		/// <summary>
		/// Re-runs the member list command on the current view selection with the same filtering
		/// flag.
		/// </summary>
		private void refreshItem_ItemClick(object sender, ItemClickEventArgs e)
		{
			Quest.Toad.Editor.Commands.InvokeMemberListCommand command = new Quest.Toad.Editor.Commands.InvokeMemberListCommand(true);
			command.Execute(editor.Editor, editor.Editor.SelectedView.Selection, filtering, false, true);
		}

		public static CodeCompletionControl SharedControl
		{
			get { return sharedControl; }
		}

		/// <summary>
		/// True when the shared popup currently belongs to editorControl.
		/// </summary>
		public static bool ShowingEditor(EditorControl editorControl)
		{
			return (sharedControl != null && sharedControl.editor == editorControl);
        }
        #endregion

        /// <summary>
        /// Set only during ResizeEnd so UpdateLocation keeps the user's height instead of fitting
        /// it to the rows.
        /// </summary>
        private bool m_resizing = false;

        /// <summary>
        /// Saves the user's new size as the default for later shows and in the settings, then
        /// repositions without shrinking.
        /// </summary>
        private void CodeCompletionControl_ResizeEnd(object sender, EventArgs e)
        {
            defaultSize = Size;

            m_resizing = true;
            try
            {
                UpdateLocation();
            }
            finally
            {
                m_resizing = false;
            }

            InsightSettings.Instance.PopupSize = Size;
        }

        /// <summary>
        /// The save button is added only when code completion testing is allowed.
        /// </summary>
        private void AddSaveResultButton()
        {
            if (ExecuteTest.AllowTestCodeCompletion)
            {
                BarButtonItem saveTestItem = new BarButtonItem();
                saveTestItem.Caption = "Save result set";
                bar.AddItem(saveTestItem);

                saveTestItem.ItemClick += bbitemSaveTest_ItemClick;
			}
		}
		
        /// <summary>
        /// Saves the editor text, caret offset and full item list when an editor is attached and
        /// the user confirms a file name.
        /// </summary>
        private void bbitemSaveTest_ItemClick(object sender, ItemClickEventArgs e)
        {
            string fileName;
            string sqlText = null;
            int offset = -1;
            List<IInsightItem> items = new List<IInsightItem>();

            if (editor != null && editor.Editor != null)
            {
                sqlText = editor.Editor.Text;
                offset = editor.Editor.Caret.Offset;
                if (m_fullList != null)
                {
				    foreach (ItemWrap wrap in m_fullList)
					{
						items.Add(wrap.Item);
				    }
                }
            }

            if (offset >= 0 && SaveResultSetConfirmationForm.SaveConfirm(out fileName, items.Count))
            {
            	WriteToFile(fileName, sqlText, offset, items);
            }
        }

        /// <summary>
        /// Writes indented UTF-16 XML: a root element holding one TestCC element with the script
        /// and offset as attributes, and a CCItem child per item with its caption and the numeric
        /// values of its insight and object types. The writer is closed even when writing fails.
        /// </summary>
        private static void WriteToFile(string fileName, string sqlText, int offset, List<IInsightItem> items)
        {
            XmlTextWriter xmlWriter = null;
            try
            {
                xmlWriter = new XmlTextWriter(fileName, Encoding.Unicode);
                xmlWriter.Formatting = System.Xml.Formatting.Indented;
                xmlWriter.WriteStartDocument();

                xmlWriter.WriteStartElement("root");

                xmlWriter.WriteStartElement("TestCC");

                xmlWriter.WriteAttributeString("ScriptBody", sqlText);
                xmlWriter.WriteAttributeString("CurrentOffset", offset.ToString());

                foreach (IInsightItem item in items)
					{
					xmlWriter.WriteStartElement("CCItem");
                    xmlWriter.WriteAttributeString("Value", item.Caption);
                    xmlWriter.WriteAttributeString("InsightType", ((int)item.InsightType).ToString());
                    xmlWriter.WriteAttributeString("DbObjectType", ((int)item.ObjectType).ToString());
					xmlWriter.WriteEndElement();
				}

                xmlWriter.WriteEndElement();

                xmlWriter.WriteEndElement();
                
                xmlWriter.WriteEndDocument();
            }
            finally
            {
                if (xmlWriter != null)
                {
                    xmlWriter.Close();
                }
            }
        }

        /// <summary>
        /// In test mode, after the final batch, saves the list into the result folder and compares
        /// it with the expected list by key strings. A count difference is a content error; with
        /// equal counts but another order, it is an order error when every expected key appears
        /// somewhere, otherwise the first missing key is recorded as a content error. Failures go
        /// to the result file when one is set, else are rethrown; the popup is then cleared and
        /// hidden.
        /// </summary>
        private void ExecuteCCTestIfTestModeOn()
        {
            if (ExecuteTest.AllowTestCodeCompletion && ExecuteTest.CurrentTest != null)
            {
                try
                {
                    List<IInsightItem> items = new List<IInsightItem>();
                
                    if (editor != null && editor.Editor != null && m_fullList != null)
                    {
                        foreach (ItemWrap wrap in m_fullList)
                        {
                            items.Add(wrap.Item);
                        }
                    }

                    WriteToFile(Path.Combine(ExecuteTest.TestResultFolder, Path.GetFileName(ExecuteTest.CurrentTest.FileName)),
                                editor.Editor.Text, editor.Editor.Caret.Offset, items);

                    ExecuteTest.CurrentTest.Comment = string.Empty;

                    ExecuteTest.CurrentTest.ErrorContent = items.Count != ExecuteTest.CcExpectedList.Count;
                    if (ExecuteTest.CurrentTest.ErrorContent)
                     {
                         ExecuteTest.CurrentTest.AddComment(
                             string.Format("Actual count = {0}, Expected count = {1}", items.Count,
                                            ExecuteTest.CcExpectedList.Count));
                    }
                    else
                    {
                        int totalCount = items.Count;

                        List<string> actual = new List<string>();
                        foreach (IInsightItem item in items)
                        {
                            actual.Add(ExecuteTest.BuildKeyStr(item));
                        }

                        List<string> expected = new List<string>();
                        foreach (CcExpectedRecord itemInExp in ExecuteTest.CcExpectedList)
                        {
                            expected.Add(ExecuteTest.BuildKeyStr(itemInExp));
                        }

                        bool isIdentical = true;

                        bool isContentIdentical = true;

                        // Compares position by position; the first difference leads to the
                        // membership search below.
                        for (int i = 0; i < totalCount; i++)
                        {
                            if (actual[i] != expected[i])
                            {
                                isIdentical = false;
                                break;
                            }
                        }

                        if (!isIdentical)
                        {
                            for (int i = 0; i < totalCount; i++)
                            {
                                string expCcRec = expected[i];
                                bool isRecFound = actual.Contains(expCcRec);
                                if (!isRecFound)
                                {
                                    isContentIdentical = false;
                                    ExecuteTest.CurrentTest.AddComment(string.Format("Element number = {0}", i));
                                    ExecuteTest.CurrentTest.AddComment(string.Format("Expected: {0}", expCcRec));
                                    ExecuteTest.CurrentTest.AddComment(string.Format("Actual:   {0}", actual[i]));
                                    break;
                                }
                            }
                            if (isContentIdentical)
                            {
                                ExecuteTest.CurrentTest.ErrorOrder = true;
                            }
                            else
                            {
                                ExecuteTest.CurrentTest.ErrorContent = true;
                            }
                        }
                    }
                        

                    ExecuteTest.CurrentTest.EndDate = DateTime.Now;
                    ExecuteTest.CurrentTestInProcessing = false;
                    ExecuteTest.CurrentFileInProcessing = string.Empty;
                }
                catch (Exception ex)
                {
                    if (!string.IsNullOrEmpty(ExecuteTest.TestResultFile))
                    {
                        File.AppendAllText(ExecuteTest.TestResultFile, Environment.NewLine);
                        File.AppendAllText(ExecuteTest.TestResultFile, ex.Message);
                        File.AppendAllText(ExecuteTest.TestResultFile, Environment.NewLine);
                        File.AppendAllText(ExecuteTest.TestResultFile, ex.StackTrace);
                        ExecuteTest.CurrentTest.EndDate = DateTime.Now;
                        ExecuteTest.CurrentTestInProcessing = false;
                        ExecuteTest.CurrentFileInProcessing = string.Empty;
                    }
                    else
                    {
                        throw;
                    }
                }

                treeList.Nodes.Clear();
                HideForm();
			}

        }
        
        /// <summary>
        /// Pairs an item from m_fullList with its node, which is null while the item is filtered
        /// out; FillCompletionList and the ItemsAdded handlers keep Node current.
        /// </summary>
        private class ItemWrap
        {
            private CodeCompletionControl m_ccControl;

            public IInsightItem Item;
            public TreeListNode Node;

            public ItemWrap(IInsightItem item, CodeCompletionControl ccControl)
                : this(item, ccControl, null)
            {
            }

            public ItemWrap(IInsightItem item, CodeCompletionControl ccControl, TreeListNode node)
            {
                m_ccControl = ccControl;
				Item = item;
                Node = node;

                MethodInsightItem iMethod = item as MethodInsightItem;
                if (iMethod != null)
                {
                    // DataFetched is routed through Global.BeginInvoke before the node is touched.
                    iMethod.DataFetched += () => Global.BeginInvoke(new Action(DataFetchedHandler));
                }
            }

            /// <summary>
            /// Updates the cell with the fetched caption, unless the item has no node or the popup
            /// has been hidden.
            /// </summary>
            private void DataFetchedHandler()
            {
                if (Node == null || m_ccControl.editor == null)
                {
                    return;
                }

                string value = m_ccControl.GetDisplayPart(Item.Caption);
                Node.SetValue(m_ccControl.nameColumn, value);
            }
        }
    }

}
