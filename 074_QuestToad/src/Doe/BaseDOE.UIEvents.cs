/*
 * Handles the editor form's own UI events: first load, switching pages, OK and Cancel clicks,
 * keyboard shortcuts for moving between pages, fitting pages into the page panel, and tooltips
 * over the error list. Page changes from ActivePage, the shortcuts and OnShown all end in
 * selectPageList_SelectedValueChanged, which shows the new page, raises ActivePageChanged and
 * regenerates the script when the SQL page comes up. OK and Cancel rely on the execution counters
 * kept by Execute to tell a running script from an idle form.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using Quest.Toad.Doe.Base;
using Quest.Toad.Util;

namespace Quest.Toad.Doe
{
	/// <summary>
	///     This partial class of BaseDOE contains the DOE event handlers.
	/// </summary>
	public partial class BaseDoeForm
	{

		#region DOE base events
		#region Load
		private void BaseDoeForm_Load(object sender, EventArgs e)
		{
			try
			{
				// Load can be reached from the Load event, from PreShowInitialize before Show, and
				// from SetLockedInfo once locks are released; this flag lets only the first pass
				// that finds the object unlocked run Initialize.
				if (!this.initialized)
				{
					if (!Global.InDesignMode && this.UseDefaultIcon)
					{
						this.SuspendRedraw();
						// Create, create-like and transfer forms get the create icon and all
						// others the alter icon, unless CreateForm already set an icon and cleared
						// UseDefaultIcon.
						if (this.IsCreate || this.IsCreateLike || this.IsTransfer)
						{
							this.Icon = (Icon) Global.GetObject(typeof(Global), "CreateIcon");
						}
						else
						{
							this.Icon = (Icon) Global.GetObject(typeof(Global), "AlterIcon");
						}
						this.ResumeRedraw();
					}

					// Called directly to request locks for GetLockTrls. If a request is still
					// pending, SetLockedInfo puts up the locked overlay and IsLocked is true, so
					// Initialize waits until the last request finishes and SetLockedInfo runs this
					// method again.
					this.lockProcess_Finished(null, null);
					if (!this.IsLocked())
					{
						this.initialized = true;
						this.Initialize();
						if (this.IsCreateLike)
						{
							// create is switched on only after Initialize, so Initialize sees a
							// create-like form with create still false; from here on IsCreate is
							// true for it as well.
							this.create = true;
						}
					}

					this.UpdateText(null, null);
					// Pages are laid out now and again on every resize of the page panel.
					this.pagePanel.PanelResized += new EventHandler(this.pagePanel_PanelResized);
					this.pagePanel_PanelResized(null, null);
				}
			}
			catch
			{
				// A failure anywhere in loading disposes the form before the exception is
				// rethrown, so the half-built editor does not stay around.
				this.Dispose();
				throw;
			}
		}
		#endregion

		#region SelectedValueChanged
		private void selectPageList_SelectedValueChanged(object sender, EventArgs e)
		{
			ImageListBoxItem tmpItem = (ImageListBoxItem)this.selectPageList.SelectedItem;

			if (tmpItem == null)
			{
				return;
			}

			this.SuspendLayout();

			DoePageControl newPage = tmpItem.Value as DoePageControl;
			// oldPage starts equal to newPage, so with no previous selection no other page counts
			// as the outgoing one.
			DoePageControl oldPage = newPage;

			if (this.selectPageList.SelectedIndexPrevious >= 0)
			{
				ImageListBoxItem oldItem = this.selectPageList.Items[this.selectPageList.SelectedIndexPrevious];
				oldPage = (DoePageControl)oldItem.Value;
			}

			// Every other visible page is hidden first; the outgoing page stays visible until the
			// incoming one has been shown below.
			foreach (DoePageControl page in this.Pages)
			{
				if (page != newPage && page != oldPage && page.Visible)
				{
					page.SuspendLayout();

					try
					{
						page.Visible = false;
					}
					finally
					{
						page.ResumeLayout(false);
					}
				}
			}

			DoePageControl activePage = newPage;
			if (activePage != null)
			{
				activePage.TabStop = false;
				if (activePage.Visible == false)
				{
					activePage.SuspendLayout();

					try
					{
						// The new page is shown before the old one is hidden, both inside the
						// layout suspension.
						activePage.Visible = true;

						if (oldPage != activePage && oldPage != null && oldPage.Visible)
						{
							oldPage.Visible = false;
						}

						// A page with no parent is attached to the form undocked, so
						// pagePanel_PanelResized can place it by location and size.
						if (activePage.Parent == null)
						{
							activePage.Parent = this;
							activePage.Dock = DockStyle.None;
						}

						activePage.BringToFront();
					}
					finally
					{
						activePage.ResumeLayout(false);
					}
				}

				activePage.FocusFirstTabIndex();

				activePage.OnPageShown(activePage, new EventArgs());

				// A page the form does not contain is added to the form's component container.
				if (!this.Contains(activePage) && this.Container != null)
				{
					this.Container.Add(activePage);
				}
				this.OnActivePageChanged(this, new EventArgs());
				// This call binds to the form's own ResumeLayout(bool), so the resume is queued
				// through Global.BeginInvoke.
				this.ResumeLayout(true);

				this.pagePanel_PanelResized(null, null);

				// The script is regenerated every time the SQL page becomes active, outside the
				// designer.
				if (activePage == this.showSqlPageControl && !Global.InDesignMode)
				{
					this.UpdateScript();
				}
			}
		}
		#endregion

		#region buttonPanelControl_OKButtonClick
		private void buttonPanelControl_OKButtonClick(object sender, EventArgs e)
		{
			// With AlwaysPreviewScript set, a click on any other page only moves to the SQL page;
			// a click while the SQL page is active executes.
			if (Global.Settings.AlwaysPreviewScript && this.showSqlPageControl != null && this.showSqlPageControl != this.ActivePage)
            {
				ActivePage = this.showSqlPageControl;
			}
			else
			{
				// Execute returns true only when the work finished inside the call: a synchronous
				// run with no failed task, or a utility that reported pending work. A background
				// run returns false here and closes the form later from
				// BackgroundExecutionFinished.
				if (this.Execute())
				{
					this.DelayNotifyAndCloseOnSuccess();
				}
				else
				{
					// A failed attempt whose last script was empty moves to the SQL page, where
					// UpdateScript shows the no-changes or errors text.
					if (this.showSqlPageControl != null && this.lastScriptInfo != null && BaseDoeForm.CheckScriptEmpty(this.lastScriptInfo.ToString()))
					{
						this.ActivePage = this.showSqlPageControl;
					}
				}
			}
		}
		#endregion

		#region buttonPanelControl_CancelButtonClick
		protected void buttonPanelControl_CancelButtonClick(object sender, EventArgs e)
		{
			// While a run is in progress the completed count is below the total, so Cancel asks
			// the group page and the script engine to stop instead of closing. When idle,
			// ClearExecution has set both counters to Int32.MinValue; equal values fall through to
			// closing.
			if (this.ExecutionTasksCompletedCount < this.ExecutionAllTasksCount)
			{
				// The wait cursor is reset by ClearExecution when the run ends.
				this.Cursor = Cursors.WaitCursor;
				if (this.GroupExecuteEnabled)
				{
					this.groupExecutionPageControl.Cancel();
				}
				if (this.executionScriptEngine != null)
				{
					this.executionScriptEngine.Cancel();
				}
			}
			else
			{
				this.DialogResult = DialogResult.Cancel;
				this.Close();
			}
		}
		#endregion

		#region Keyboard
		protected override bool ProcessKeyPreview(ref Message m)
		{
			const int WM_CHAR = 0x0102;
			const int VK_ESCAPE = 0x1B;

			// The base class handles the key first, and its result is returned unchanged.
			bool result = base.ProcessKeyPreview(ref m);
			if (m.Msg == WM_CHAR)
			{
				if (m.WParam.ToInt32() == VK_ESCAPE)
				{
					Control control = this;
					do
					{
						ContainerControl container = control as ContainerControl;
						if (container != null)
						{
							control = container.ActiveControl;
						}
						else
						{
							control = null;
						}
					}
					while (control != null && !(control is ActiproSoftware.SyntaxEditor.SyntaxEditor));
				}
			}
			return result;
		}

		private void BaseDoeForm_KeyUp(object sender, KeyEventArgs e)
		{
			// Releasing Ctrl removes the number prefixes that holding it added.
			if (e.KeyCode == Keys.Control || e.KeyCode == Keys.ControlKey)
			{
				this.CancelHighlight();
			}

			if (e.Control)
			{
				if (e.KeyCode == Keys.PageUp || e.KeyCode == Keys.PageDown)
				{
					// Ctrl+PageUp and Ctrl+PageDown cycle through Pages plus, when shown, one
					// extra slot for the SQL page, which is not in Pages; an index past the last
					// page stands for the SQL page and pages with ShowPage false are skipped.
					// Example: three pages with the SQL page active gives IndexOf -1, so index 3;
					// PageDown wraps to 0, and PageUp from page 0 goes back to 3, the SQL page.
					int index = this.Pages.IndexOf(this.ActivePage);
					DoePageControl page;
					int count = this.Pages.Count;
					if (this.ShowSqlPage)
					{
						count++;
					}
					if (index < 0)
					{
						index = count - 1;
					}
					do
					{
						if (e.KeyCode == Keys.PageUp)
						{
							if (index == 0)
							{
								index = count - 1;
							}
							else
							{
								index--;
							}
						}
						else if (index == count - 1)
						{
							index = 0;
						}
						else
						{
							index++;
						}

						if (index >= this.Pages.Count)
						{
							page = this.SqlPageControl;
						}
						else
						{
							page = this.Pages[index];
						}
					}
					while (!page.ShowPage);

					this.ActivePage = page;
					e.Handled = true;
				}
			}

			if (e.Control)
			{
				// Ctrl+1 to Ctrl+9 select the page list item of that number, the SQL page counting
				// as the last item; Ctrl+3 with five items selects item index 2, and a number
				// above the item count is ignored.
				if (e.KeyCode >= Keys.D1 && e.KeyCode <= Keys.D9)
				{
					int number = int.MaxValue;
					if (int.TryParse(Convert.ToChar(e.KeyValue).ToString(), out number))
					{
						if (number < this.SelectPageList.Items.Count + 1)
						{
							this.ActivePage = (DoePageControl) this.SelectPageList.Items[number - 1].Value;
							e.Handled = true;
						}
					}
					else if (number == this.SelectPageList.Items.Count && this.ShowSqlPage)
					{
						this.ActivePage = this.SqlPageControl;
						e.Handled = true;
					}
				}
			}

			// Ctrl+P jumps straight to the SQL page.
			if (e.Control && this.ShowSqlPage && e.KeyCode == Keys.P)
			{
				this.ActivePage = this.SqlPageControl;
				e.Handled = true;
			}
		}

		private void BaseDoeForm_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.ControlKey || e.KeyCode == Keys.Control)
			{
				// Holding Ctrl numbers the pages so the digit shortcuts can be seen; the flag is
				// set after HighlightPages so key repeat adds no second prefix.
				this.HighlightPages();
				this.m_pageshighlighted = true;
			}
		}

		/// <summary>
		/// Prefixes the page captions with their numbers.
		/// </summary>
		private void HighlightPages()
		{
			if (this.m_pageshighlighted)
			{
				return;
			}
			for (int index = 0; index < this.SelectPageList.Items.Count; index++)
			{
				DoePageControl page = (DoePageControl) this.SelectPageList.Items[index].Value;
				// With m_format "{0} - ", the second page gets "2 - " put in front of its caption.
				page.Text = page.Text.Insert(0, string.Format(this.m_format, index + 1));
			}
		}

		/// <summary>
		/// Removes the number prefixes from the page captions.
		/// </summary>
		private void CancelHighlight()
		{
			for (int index = 0; index < this.SelectPageList.Items.Count; index++)
			{
				DoePageControl page = (DoePageControl) this.SelectPageList.Items[index].Value;
				string prefix = string.Format(this.m_format, index + 1);
				// The prefix is rebuilt from the same index, so it comes off correctly only while
				// the list order is the one HighlightPages numbered; Replace removes it wherever
				// it occurs in the caption.
				page.Text = page.Text.Replace(prefix, string.Empty);
			}
			this.m_pageshighlighted = false;
		}
		#endregion

		#region pagePanel_PanelResized
		private void pagePanel_PanelResized(object sender, EventArgs e)
		{
			// Skipped while a BeginInit/EndInit pair is open.
			if (this.loading != 0)
				return;

			Rectangle pageRec = this.pagePanel.PanelRectangle;

			Size pageSize = new Size(pageRec.Width, pageRec.Height);

			// Pages are placed so their bottom-right corner meets the panel's bottom-right corner,
			// with the size of the panel's usable rectangle. Example: a panel at (200,0) sized
			// 500x400 with a 480x370 rectangle puts every page at (220,30).
			Point pagePos = new Point(this.pagePanel.Location.X + this.pagePanel.Width - pageSize.Width,
				this.pagePanel.Location.Y + this.pagePanel.Height - pageSize.Height);

			this.SuspendLayout();

			foreach (DoePageControl page in this.pages)
			{
				page.Location = pagePos;
				page.Size = pageSize;
			}

			// The SQL page is not in the pages collection, so it is placed on its own.
			if (this.showSqlPageControl != null)
			{
				this.showSqlPageControl.Location = pagePos;
				this.showSqlPageControl.Size = pageSize;
			}

			this.ResumeLayout();
		}
		#endregion

		#region buttonPanelControl_HelpButtonClicked
		private void buttonPanelControl_HelpButtonClicked(object sender, System.EventArgs e)
		{
			// Routes the Help button through OnHelpRequested, which prefers the active page's help
			// topic.
			this.OnHelpRequested(new HelpEventArgs(new Point(0)));
		}
		#endregion

		#region SameContext
		private static string[] SameContext(ErrorContextCollection error, ErrorContextCollection otherError, Quest.Toad.GlobalizedProperties.LivePropertyGrid grid)
		{
			System.Collections.Generic.List<string> commons = new System.Collections.Generic.List<string>();

			// Walks two error context paths side by side and stops at the first step whose
			// controls differ. Steps on the given property grid add the other error's ExtraContext
			// as a property name; on any other control the ExtraContext values must be the same
			// object, compared by reference with !=, or the walk stops. Example: paths [page, grid
			// "A"] and [page, grid "B"] with the same page context give ["B"]; null means nothing
			// in common.
			for (int index = 0; index < error.Count && index < otherError.Count; index += 1)
			{
				if (error[index].Control != otherError[index].Control)
				{
					break;
				}

				if (error[index].Control == otherError[index].Control && error[index].Control == grid)
				{
					commons.Add((string) otherError[index].ExtraContext);
				}
				else if (error[index].ExtraContext != otherError[index].ExtraContext)
				{
					break;
				}
			}

			return commons.Count > 0 ? commons.ToArray() : null;
		}
		#endregion

		#region toolTip_GetActiveObjectInfo
		private void toolTip_GetActiveObjectInfo(object sender, DevExpress.Utils.ToolTipControllerGetActiveObjectInfoEventArgs e)
		{
			e.Info = null;

			if (e.SelectedControl == this.errorList && this.errorList != null)
			{
				int topIndex = this.errorList.TopIndex;
				// Row under the mouse: Y less a 2-pixel top offset, divided by the item height,
				// plus the first visible row. Example: TopIndex 3, ItemHeight 18 and Y 40 give 3 +
				// 38/18 = 5.
				int index = topIndex + ((e.ControlMousePosition.Y - 2) / this.errorList.ItemHeight);

				// Positions below the last item show no tooltip.
				if (index < this.errorList.ItemCount)
				{
					ImageListBoxItem item = this.errorList.Items[index];
					ScriptError error = (item == null ? null : item.Value) as ScriptError;

					if (error != null)
					{
						e.Info = new DevExpress.Utils.ToolTipControlInfo(error, error.Description);
					}
				}
			}
		}
		#endregion

		#region ShiftControlsNoDockBottom
		/// <summary>
		/// Shift (move) only controls having no layout with bottom of parent
		/// </summary>
		/// <param name="ctrlToProcess">The control to process</param>
		/// <param name="nOffset">number of pixels to shift, can be negative</param>
		private static void ShiftControlsNoDockBottom(Control ctrlToProcess, int nOffset)
		{
			// nbound starts at the full height; when shrinking it is lowered by the heights of
			// visible bottom-docked controls, so it marks the top of that docked strip. Example:
			// height 300 with a visible 40-pixel bottom-docked panel gives 260.
			int nbound = ctrlToProcess.Height;
			if (nOffset < 0)
			{	// lower control's alignment bottom
				foreach (Control ctrl in ctrlToProcess.Controls)
				{
					if (ctrl.Visible && ctrl.Dock == DockStyle.Bottom)
					{
						nbound -= ctrl.Height;
					}
				}
			}
			BaseDoeForm.ShiftControlsBottom(ctrlToProcess, nOffset, nbound);
		}

		/// <summary>
		/// Shift (move) only controls having no bottom docking
		/// </summary>
		/// <param name="ctrlToProcess">The control to process</param>
		/// <param name="nOffset">number of pixels to shift, can be negative</param>
		/// <param name="nBound">The lower bound of the area not taken by visible bottom docked controls</param>
		private static void ShiftControlsBottom(Control ctrlToProcess, int nOffset, int nBound)
		{
			// Bottom-docked controls are left to the layout engine. A control anchored top and
			// bottom grows or shrinks by the offset, one anchored only at the bottom moves by it,
			// and both clamp at 0. When shrinking, an undocked control that is not bottom-anchored
			// and reaches past nBound + nOffset is cut to end there: nBound 260, offset -60 and a
			// control at Top 10 with Height 270 give Height 190.
			if (nOffset == 0)
				return;
			foreach (Control ctrl in ctrlToProcess.Controls)
			{
				DockStyle ds = ctrl.Dock;
				if (ds != DockStyle.Bottom)
				{
					AnchorStyles anch = ctrl.Anchor;
					if ((anch & AnchorStyles.Bottom) == AnchorStyles.Bottom)
					{
						if ((anch & AnchorStyles.Top) == AnchorStyles.Top)
						{
							int nNewVal = ctrl.Height + nOffset;
							ctrl.Height = Math.Max(0, nNewVal);
						}
						else
						{
							int nNewVal = ctrl.Top + nOffset;
							ctrl.Top = Math.Max(0, nNewVal);
						}
					}
					else if (nOffset < 0)
					{	// shrink undocked controls reaching below the new bound
						if (ds == DockStyle.None && ctrl.Top + ctrl.Height > (nBound + nOffset))
						{
							ctrl.Height = Math.Max(0, nBound + nOffset - ctrl.Top);
						}
					}
				}
			}
		}
		#endregion
		#endregion

		#region public methods
		#region ResumeLayout
		private delegate void ResumeLayoutDelegate(System.Boolean performLayout);

		/// <summary>
		/// Resumes layout logic.
		/// </summary>
		/// <param name="performLayout"><c>true</c> to execute pending layout requests, otherwise, <c>false</c>.</param>
		public void ResumeLayout(bool performLayout)
		{
			// Replaces the base overload for calls made on this form: the resume is posted through
			// Global.BeginInvoke and runs later on the UI thread.
			Global.BeginInvoke(new ResumeLayoutDelegate(this.InternalResumeLayout), performLayout);
		}
		private void InternalResumeLayout(bool performlayout)
		{
			base.ResumeLayout(performlayout);
		}
		#endregion
		/// <summary>
		/// Starts the initialization of a form that is used on a form or used by another component. The initialization occurs at run time.
		/// </summary>
		public void BeginInit()
		{
			// Nested BeginInit calls raise the count; pagePanel_PanelResized is skipped until
			// every one is matched by EndInit.
			this.loading++;
		}

		/// <summary>
		/// Ends the initialization of a form that is used on a form or used by another component. The initialization occurs at run time.
		/// </summary>
		public void EndInit()
		{
			this.loading--;
		}

		/// <summary>
		/// Set visibility of controls used for displaying advanced parameters
		/// </summary>
		public virtual void SetAdvancedVisibility()
		{
		}

		/// <summary>
		/// Advanced parameters changed (shown/hided)
		/// </summary>
		public void AdvancedCheckedChanged()
		{
			// Visibility changes can switch the pages' ShowPage, so the page list is rebuilt
			// afterwards.
			this.SetAdvancedVisibility();
			this.UpdatePageList();
		}
		#endregion
	}
}
