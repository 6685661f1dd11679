/*
 * Handles the main window's toolbar and menu commands (help, printing, refresh, save and close
 * all, auto-commit, the tab context menu, file path actions) and keeps status indicators current
 * from a lazy idle callback. The print commands find their target by trying the current edit
 * control as a DocumentForm, then the active document, then the edit control itself. The
 * auto-commit handlers change the connection's mode or the active document's mode, then call
 * UpdateAutoCommitPanel to redraw the indicator. Idle processing folds the background tasks into a
 * status bar progress item and the taskbar progress, then finds the current edit control.
 * ShowConnectionDocuments rebuilds which documents are hosted, with _documentChangedEventSuspended
 * set while forms are re-parented.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

using Quest.Toad.ActionManagement;
using Quest.Toad.Db;
using Quest.Toad.Util;
using Quest.Toad.Notification;
using Quest.Toad.Exceptions;
using Quest.Toad.Settings;
using PersistentCache = Quest.PersistentCache.PersistentCache;
using DevExpress.XtraBars;
using Quest.Toad.Map;
using Quest.Toad.Gui.DocumentGroup;
using System.Diagnostics;
using Quest.Toad.Analyst;
using Quest.Toad.Plugin;
using Quest.Toad.Processing;
using DevExpress.XtraBars.Docking2010.Views.Tabbed;
using DevExpress.XtraBars.Docking2010.Views;
using System.ComponentModel;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.Utils;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraEditors;
using Quest.Toad.Editor;
using Quest.Toad.WebBrowser;

namespace Quest.Toad.Gui
{
	/// <summary>
	/// The main forms
	/// </summary>
	public sealed partial class MainForm : Quest.Toad.Gui.BaseForm, IMainForm, IConnectionEventSink,
	                                                        IActionExtensible, IActionConnection,
	                                                        IConnectionHierarchyEventSink, ISettingsEventSink,
	                                                        ILazyIdleEventSink,
	                                                        IContextSimpleExtensible, IUIInvocationPoint, IDocumentGroupEventSink,
	                                                        IMessageFilter {
		private void bbiHelpContents_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e) {
			Quest.Toad.Help.HelpSystem.ShowContents();
		}

		private void bbiHelpIndex_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e) {
			Quest.Toad.Help.HelpSystem.ShowIndex();
		}

		/// <summary>
		/// Puts shownCaption back on the message item and clears its glyph, then stops the timer so
		/// it fires once per shown message. When an override item exists, it takes the status slot
		/// and the message item is hidden.
		/// </summary>
		private void hideMessageTimer_Tick(object sender, System.EventArgs e) {
			messageItem.Caption = shownCaption;

			messageItem.Glyph = emptyImage;

			hideMessageTimer.Enabled = false;

			if(overrideMessageItem != null) {
				overrideMessageItem.Visibility = BarItemVisibility.OnlyInRuntime;
				messageItem.Visibility = BarItemVisibility.Never;
			}
		}

		/// <summary>
		/// A document form runs its own page setup. Any other edit control, or none at all, falls
		/// back to the shared page setup dialog.
		/// </summary>
		private void PageSetupBUtton_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e) {
			DocumentForm documentForm = currentEditControl as DocumentForm;
			if(documentForm != null) {
				documentForm.DoPageSetup();
			} else {
				PrintServices.InvokePageSetupDialog();
			}
		}

		/// <summary>
		/// Nothing happens without a current edit control. If that control is not a DocumentForm,
		/// the active document is tried instead. The edit control's own PrintDocument is asked for
		/// only when neither form supplies one. If the edit control also supplies none, it runs its
		/// own preview.
		/// </summary>
		private void printPreviewButton_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e) {
			System.Drawing.Printing.PrintDocument document = null;

			if(currentEditControl != null) {
				DocumentForm documentForm = currentEditControl as DocumentForm;

				if(documentForm == null) {
					documentForm = Global.MainForm.ActiveDocument;
					if(documentForm != null) {
						document = documentForm.GetPrintDocument();
					}
					// An active document that gives no PrintDocument runs its own preview and
					// returns, so the edit control is never asked.
					if(documentForm != null && document == null) {
						documentForm.DoPrintPreview();
						return;
					}
				} else {
					document = documentForm.GetPrintDocument();
				}

				if(document == null) {
					document = currentEditControl.GetPrintDocument();
				}

				if(document != null) {
					PrintServices.InvokePrintPreviewDialog(document);
				} else {
					currentEditControl.DoPrintPreview();
				}
			}
		}

		private void printNowButton_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e) {
			if(currentEditControl != null) {
				int printersQty = 0;
				// Reading the installed printers can throw. Any failure counts as zero printers,
				// so the user gets the invalid-printer message instead of an exception.
				try {
					printersQty = System.Drawing.Printing.PrinterSettings.InstalledPrinters.Count;
				} catch { }
				if(printersQty == 0) {
					PrintServices.DisplayInvalidPrinterMessage();
					return;
				}

				System.Drawing.Printing.PrintDocument document = null;

				DocumentForm documentForm = currentEditControl as DocumentForm;

				// Finds the document to print in the same order as print preview. Here the
				// fallback is DoPrint(false) on whichever form cannot supply a PrintDocument.
				if(documentForm == null) {
					documentForm = Global.MainForm.ActiveDocument;
					if(documentForm != null) {
						document = documentForm.GetPrintDocument();
					}
					if(documentForm != null && document == null) {
						documentForm.DoPrint(false);
						return;
					}
				} else {
					document = documentForm.GetPrintDocument();
				}

				if(document == null) {
					document = currentEditControl.GetPrintDocument();
				}

				if(document != null) {
					// Shared print settings are applied to the document before Print so the direct
					// print uses them.
					PrintServices.InitializePrintDocument(document);
					try {
						document.Print();
					} catch(System.ComponentModel.Win32Exception winEx) {
						// A Win32Exception with native code 122 is swallowed. Any other is
						// rethrown as an InformationException that carries its message.
						if(winEx.NativeErrorCode != 122) {
							throw new InformationException(winEx.Message);
						}
					}
				} else {
					currentEditControl.DoPrint(false);
				}
			}
		}

		private void refreshButton_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e) {
			if(currentEditControl != null && currentEditControl.CanRefresh) {
				currentEditControl.DoRefresh();
			}
		}

		/// <summary>
		/// Goes through the refresh button so that its handler's CanRefresh check still applies.
		/// RefreshIdle copies that button's Enabled state onto another bar item.
		/// </summary>
		public static void RefreshDocument() {
			Global.MainForm.refreshButton.PerformClick();
		}
		public static void RefreshIdle(BarItem item) {
			item.Enabled = Global.MainForm.refreshButton.Enabled;
		}

		/// <summary>
		/// Saves each form that can save, in Documents order. A form with no file name is made
		/// active before SaveFile, so the tab being saved is the one on screen. The loop stops at
		/// the first SaveFile that returns false, which leaves later documents unsaved.
		/// </summary>
		private void saveAllButton_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e) {
			foreach(DocumentForm form in this.Documents) {
				if(form.CanSaveFile) {
					if((form.FileName == null) || (form.FileName.Length == 0)) {
						ActiveDocument = form;
					}
					if(!SaveFile(form)) {
						break;
					}
				}
			}
		}

		private void closeAllDocumentsButton_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e) {
            // Nothing closes unless ConfirmAndSaveAllDocuments returns true. OpenDocumentForm
            // instances are skipped and stay open. Closing stops at the first form that
            // CloseDocument refuses, and FireDocumentChanged runs once after the loop.
            if (ConfirmAndSaveAllDocuments()) {
			    foreach(DocumentForm form in new Quest.Toad.Util.Iterators.IterIsolate(Documents)) {
				    if (!(form is Quest.Toad.Analyst.OpenDocumentForm)) {
					    if (!CloseDocument(form)) {
						    break;
					    }
				    }
			    }
                FireDocumentChanged();
            }
		}

		/// <summary>
		/// Sets auto-commit on for the current connection. An active document that has its own
		/// auto-commit mode is put back to following the connection.
		/// </summary>
		private void autoCommitOnItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e) {
			if(Global.CurrentConnection != null) {
				Global.CurrentConnection.AutoCommit = true;
			}

			IDocumentAutoCommit autoCommitDoc = ActiveDocument as IDocumentAutoCommit;
			if(autoCommitDoc != null && autoCommitDoc.AutoCommit != DocumentAutoCommitEnum.Connection) {
				autoCommitDoc.AutoCommit = DocumentAutoCommitEnum.Connection;
			}
			UpdateAutoCommitPanel();
		}

		/// <summary>
		/// Works like the on handler but with false. Both handlers reset a per-document override to
		/// Connection.
		/// </summary>
		private void autoCommitOffItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e) {
			if(Global.CurrentConnection != null) {
				Global.CurrentConnection.AutoCommit = false;
			}

			IDocumentAutoCommit autoCommitDoc = ActiveDocument as IDocumentAutoCommit;
			if(autoCommitDoc != null && autoCommitDoc.AutoCommit != DocumentAutoCommitEnum.Connection) {
				autoCommitDoc.AutoCommit = DocumentAutoCommitEnum.Connection;
			}
			UpdateAutoCommitPanel();
		}

		/// <summary>
		/// Changes only the active document's mode to Off and leaves the connection's AutoCommit
		/// setting as it is.
		/// </summary>
		private void autoCommitDocumentItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e) {
			IDocumentAutoCommit autoCommitDoc = ActiveDocument as IDocumentAutoCommit;
			if(autoCommitDoc != null) {
				autoCommitDoc.AutoCommit = DocumentAutoCommitEnum.Off;
			}
			UpdateAutoCommitPanel();
		}

		/// <summary>
		/// Redraws the auto-commit indicator and then the commit and rollback actions. Example: the
		/// connection has AutoCommit true and the active document supports it with mode Off. That
		/// gives image 22 and the document hint, and offIconDisplayed skips the connection branch.
		/// With mode On or Connection, the connection branch sets the ON caption.
		/// </summary>
		private void UpdateAutoCommitPanel() {
			if(Global.CurrentConnection != null) {
				IDocumentAutoCommit autoCommitDoc = ActiveDocument as IDocumentAutoCommit;

				bool offIconDisplayed = false;
				// The per-document item is shown only when the connection's auto-commit is on and
				// the active document supports a mode of its own. Otherwise it appears only while
				// the toolbar is being customized.
				if(autoCommitDoc != null && autoCommitDoc.AutoCommitSupported && Global.CurrentConnection.AutoCommit) {
					if(autoCommitDoc.AutoCommit != DocumentAutoCommitEnum.Connection) {
						bool autoCommitOn = autoCommitDoc.AutoCommit == DocumentAutoCommitEnum.On;
						if(!autoCommitOn) {
							autoCommitItem.ImageIndex = 22;
							autoCommitItem.Hint = Global.GetString(typeof(MainForm), "AutoCommit is enabled for document");
							offIconDisplayed = true;
						}
					}
					autoCommitDocumentItem.Visibility = BarItemVisibility.Always;
				} else {
					autoCommitDocumentItem.Visibility = BarItemVisibility.OnlyInCustomizing;
				}

				// Runs when no per-document icon was set, so the indicator shows the connection's
				// own state.
				if(!offIconDisplayed) {
					bool autoCommitOn = Global.CurrentConnection.AutoCommit;
					if(autoCommitOn) {
						autoCommitItem.ImageIndex = 749;
						autoCommitItem.Hint = Global.GetString(typeof(MainForm), "AutoCommit is enabled");
						autoCommitItem.Caption = Global.GetString(typeof(MainForm), "AutoCommit ON");
					} else {
						autoCommitItem.ImageIndex = 748;
						autoCommitItem.Hint = Global.GetString(typeof(MainForm), "AutoCommit is disabled");
						autoCommitItem.Caption = Global.GetString(typeof(MainForm), "AutoCommit OFF");
					}
				}
				autoCommitItem.Enabled = true;
				// The item is visible only for connections whose capabilities report transaction
				// support.
				autoCommitItem.Visibility = Global.CurrentConnection.Capabilities.SupportTransactions ? (BarItemVisibility.Always) : (BarItemVisibility.Never);
			} else {
				autoCommitItem.ImageIndex = 21;
				autoCommitItem.Hint = Global.GetString(typeof(MainForm), "No connection");
				autoCommitItem.Enabled = false;
				autoCommitItem.Visibility = BarItemVisibility.Never;
			}
			UpdateCommitRollBackActions();
		}

		/// <summary>
		/// The window navigation and split-group buttons need at least one MDI child. Combining
		/// groups needs more than one document group. Sending to the project manager needs a
		/// file-backed document or a browser form.
		/// </summary>
		private void UpdateWindowsButtons() {
			bool enabled = (this.MdiChildren.Length > 0);
			bbiNewHorizontalGroup.Enabled = enabled;
			bbiNewVerticalGroup.Enabled = enabled;

			enabled = (this.MdiChildren.Length > 0);
			bbiNextWindow.Enabled = enabled;
			bbiPreviousWindow.Enabled = enabled;

            bbiCombineTabGroups.Enabled = mainTabbedView.DocumentGroups.Count > 1;
            bbSendToProjectManager.Enabled = ActiveDocument != null && (ActiveDocument.SupportsFiles || (ActiveDocument is BrowserForm));
        }

		private void barManager_QueryShowPopupMenu(object sender, DevExpress.XtraBars.QueryShowPopupMenuEventArgs e) {
			// The tab popup is cancelled when the dock manager has no active panel.
			if(e.Menu == popupMenuTabs) {
				e.Cancel = (DocumentManager.DockManager.ActivePanel == null);
			}
		}

		private void findInFilesButton_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e) {
			FindReplaceFilesForm.Execute();
		}

		/// <summary>
		/// True only for an active document that supports files and has a non-empty FileName.
		/// </summary>
		private bool ActiveDocumentHasFileLoaded() {
			return (ActiveDocument != null) && ActiveDocument.SupportsFiles && (ActiveDocument.FileName != null) && (ActiveDocument.FileName.Length > 0);
		}

		/// <summary>
		/// Only a file-supporting document that has no file name yet can be renamed. Once a file is
		/// loaded, its name comes from the file.
		/// </summary>
		private bool ActiveDocumentCanBeRenamed() {
			return (ActiveDocument != null) && ActiveDocument.SupportsFiles && ((ActiveDocument.FileName == null) || (ActiveDocument.FileName.Length == 0));
		}

		/// <summary>
		/// Shapes the tab context menu for the active document. An OpenDocumentForm shows the
		/// new-document commands, hides every per-document command and returns early. Any other
		/// form reverses that and enables items from its file state.
		/// </summary>
		private void popupMenuTabs_BeforePopup(object sender, System.ComponentModel.CancelEventArgs e) {
			DocumentForm docForm = ActiveDocument;

			if(docForm is OpenDocumentForm) {
				bbNewAutomation.Visibility = BarItemVisibility.Always;
				bbNewBrowser.Visibility = BarItemVisibility.Always;
				bbNewDiagram.Visibility = BarItemVisibility.Always;
				bbNewEditor.Visibility = BarItemVisibility.Always;
				bbQueryBuilder.Visibility = BarItemVisibility.Always;
				currentConnectionItem.Visibility = BarItemVisibility.Never;
				bbiCopyFullPath.Visibility = BarItemVisibility.Never;
				bbiOpenContainingFolder.Visibility = BarItemVisibility.Never;
				bbSendToProjectManager.Visibility = BarItemVisibility.Never;
				bbiCloseOtherTabs.Visibility = BarItemVisibility.Never;
				bbiRenameTab.Visibility = BarItemVisibility.Never;
                bbiReconnectTo.Visibility = BarItemVisibility.Never;
                bbiReconnectTo.Enabled = false;
                saveFileButton.Visibility = BarItemVisibility.Never;
                saveFileAsButton.Visibility = BarItemVisibility.Never;
                closeButton.Visibility = BarItemVisibility.Never;
                bbiFileProperties.Visibility = BarItemVisibility.Never;
                bbiNewHorizontalGroup.Visibility = BarItemVisibility.Never;
                bbiNewVerticalGroup.Visibility = BarItemVisibility.Never;
                bbiCombineTabGroups.Visibility = BarItemVisibility.Never;
                return;
            } else {
				bbNewAutomation.Visibility = BarItemVisibility.Never;
				bbNewBrowser.Visibility = BarItemVisibility.Never;
				bbNewDiagram.Visibility = BarItemVisibility.Never;
				bbNewEditor.Visibility = BarItemVisibility.Never;
				bbQueryBuilder.Visibility = BarItemVisibility.Never;
				bbiCopyFullPath.Visibility = BarItemVisibility.Always;
				bbiOpenContainingFolder.Visibility = BarItemVisibility.Always;
				bbSendToProjectManager.Visibility = BarItemVisibility.Always;
				bbiCloseOtherTabs.Visibility = BarItemVisibility.Always;
				bbiRenameTab.Visibility = BarItemVisibility.Always;
                bbiReconnectTo.Visibility = BarItemVisibility.Always;
                saveFileButton.Visibility = BarItemVisibility.Always;
                saveFileAsButton.Visibility = BarItemVisibility.Always;
                closeButton.Visibility = BarItemVisibility.Always;
                bbiFileProperties.Visibility = BarItemVisibility.Always;
                bbiNewHorizontalGroup.Visibility = BarItemVisibility.Always;
                bbiNewVerticalGroup.Visibility = BarItemVisibility.Always;
                bbiCombineTabGroups.Visibility = BarItemVisibility.Always;
                bbiCopyFullPath.Enabled = ActiveDocumentHasFileLoaded();
				bbiOpenContainingFolder.Enabled = ActiveDocumentHasFileLoaded();
				bbSendToProjectManager.Enabled = ActiveDocument != null && (ActiveDocument.SupportsFiles || (ActiveDocument is BrowserForm));
				bbiCloseOtherTabs.Enabled = (Documents.Count > 1);
				bbiRenameTab.Enabled = ActiveDocumentCanBeRenamed();
				// With no active document, the connection item keeps whatever visibility it had.
				if(docForm != null) {
					currentConnectionItem.Visibility = docForm.CanHandle(docForm.Connection) ? BarItemVisibility.Always : BarItemVisibility.Never;
				}
				// Reconnect is offered only when the document has no connection but remembers a
				// last mediator. The caption names that mediator.
				if(docForm != null && docForm.Connection == null && docForm.LastConnectMediator != null) {
					bbiReconnectTo.Enabled = true;
					bbiReconnectTo.Caption = string.Format("Reconnect to {0}", docForm.LastConnectMediator.Name);
					bbiReconnectTo.Visibility = BarItemVisibility.OnlyInRuntime;
				}
				else {
					bbiReconnectTo.Enabled = false;
					bbiReconnectTo.Visibility = BarItemVisibility.Never;
				}
			}

		    // Hides the connection submenu link when the connection item has no sub-links, so no
		    // empty submenu is shown.
		    foreach (BarItemLink link in popupMenuTabs.ItemLinks) {
                if ( link.Item == currentConnectionItem ) {
                    link.Visible = ((BarCustomContainerItem)currentConnectionItem).ItemLinks.Count > 0;
                    break;
                }
            }

        }

		private void bbiCopyFullPath_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e) {
			if(ActiveDocumentHasFileLoaded()) {
				Global.CopyToClipboard(ActiveDocument.FileName);
			}
		}

		private void bbiOpenContainingFolder_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e) {
			if(ActiveDocumentHasFileLoaded()) {
				// Starts Explorer with /select and the quoted path, so the file is highlighted in
				// its folder. The quotes keep paths with spaces whole.
				ProcessStartInfo psInfo = new ProcessStartInfo("explorer.exe");
				psInfo.Arguments = @"/select, """ + ActiveDocument.FileName + @"""";
				psInfo.UseShellExecute = true;
				Process.Start(psInfo);
			}
		}

		/// <summary>
		/// Detaches every document from its host and puts it into a new tabbed document.
		/// Document-changed events are suppressed during this, and the flag is cleared in finally
		/// even if a step throws. The previously active document is restored and passed to
		/// ShowConnectionDocuments afterwards.
		/// </summary>
		private void bbiCombineTabGroups_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e) {
            _documentChangedEventSuspended = true;
            DocumentForm activeDoc = ActiveDocument;
            try {
                foreach (DocumentForm doc in documents) {
                    CloseDocumentForm(doc);
                    CreateTabbedDocument(doc);
                }
                ActiveDocument = activeDoc;
            } finally {
                _documentChangedEventSuspended = false;
            }
            ShowConnectionDocuments(Global.CurrentConnection, activeDoc);
        }
        /// <summary>
        /// The getter returns the base value, while the setter discards any value it is given.
        /// </summary>
        public override Size MinimumSize {
            get {
                return base.MinimumSize;
            }
            set {
                //Do not size form.
            }
        }
		/// <summary>
		/// Reapplies the settings and renderer. ShowConnectionDocuments then reruns for the current
		/// connection with no form to activate.
		/// </summary>
		public void SettingsChanged(object sender, EventArgs args) {
			updateSettings();
			UpdateRenderer();
            ShowConnectionDocuments(Global.CurrentConnection, null);
		}

		/// <summary>
		/// Reverting settings only rebuilds the search engine from the default setting.
		/// </summary>
		public void RevertSettings(object sender, EventArgs args) {
			searchEngine = new SearchEngine(Global.Settings.DefaultSearchEngine);
		}

		/// <summary>
		/// Updates settings.
		/// </summary>
		/// <remarks>Call this function when user preferences have changed.</remarks>
		private void updateSettings() {
			searchEngine = new SearchEngine(Global.Settings.DefaultSearchEngine);
			// Tab headers are always horizontal. A true setting places them at the top and false
			// places them at the bottom.
			mainTabbedView.DocumentGroupProperties.HeaderOrientation = DevExpress.XtraTab.TabOrientation.Horizontal;
			mainTabbedView.DocumentGroupProperties.HeaderLocation = Global.Settings.DocumentTabHeadersLocationLeft ? DevExpress.XtraTab.TabHeaderLocation.Top : DevExpress.XtraTab.TabHeaderLocation.Bottom;
			UpdateAutoCommitPanel();
            UpdateAllDocumentFormsCaptions();
		}

		/// <summary>
		/// total works as a state: -1 means no visible task with steps has been seen, 0 or more
		/// holds the single stepped task's counts, and -2 means there is more than one candidate.
		/// description survives only when exactly one task is processing. Example: a single visible
		/// task processing at 3 of 10 steps gives count 1, finished 3, total 10 and a determinate
		/// bar.
		/// </summary>
		public void LazyIdle(object sender, EventArgs args) {
			int count = 0;
			int finished = -1;
			int total = -1;
			string description = null;

			lock(backgroundTasks.SyncRoot) {
				foreach(IBackgroundTask task in backgroundTasks) {
					IBackgroundTaskExtended ext = task as IBackgroundTaskExtended;
					// Tasks that report themselves invisible are ignored. Plain IBackgroundTask
					// instances always count.
					if(ext == null || ext.Visible) {
						if(task.Processing) {
							++count;
							if(count == 1) {
								description = task.Description;
							} else {
								description = null;
							}
						}

						// Once a stepped task has set total, any later visible task turns it into
						// -2 and clears the description. Nothing resets -2, so a determinate bar
						// needs the stepped task to be the last visible one.
						if(total >= 0) {
							total = -2;
							description = null;
						} else if(total == -1 && task.TotalSteps > 0) {
							finished = task.FinishedSteps;
							total = task.TotalSteps;
							if(description == null) {
								description = task.Description;
							}
						}
					}
				}
			}

			// Swaps in the determinate repository item only when it is not already assigned, then
			// shows finished out of total.
			if(total >= 0) {
				if(progressItem.Edit != repositoryItemProgress) {
					progressItem.Edit = repositoryItemProgress;
				}
				progressItem.Visibility = BarItemVisibility.OnlyInRuntime;
				repositoryItemProgress.Maximum = total;
				progressItem.EditValue = finished;
			} else if(count > 0) {
				if(progressItem.Edit != repositoryItemIndeterminedProgress) {
					progressItem.Edit = repositoryItemIndeterminedProgress;
				}
				progressItem.Visibility = BarItemVisibility.OnlyInRuntime;
				repositoryItemIndeterminedProgress.Stopped = false;
				if(count == 1) {
					progressItem.EditValue = Global.GetString(typeof(MainForm), "1 task");
					repositoryItemIndeterminedProgress.MarqueeAnimationSpeed = 200;
				} else {
					progressItem.EditValue = Global.GetString(typeof(MainForm), "{0} tasks", count);
					repositoryItemIndeterminedProgress.MarqueeAnimationSpeed = 200 / count;
				}
			} else if(count == 0) {
				repositoryItemIndeterminedProgress.Stopped = true;
				progressItem.Visibility = BarItemVisibility.Never;
			}

			progressItem.Hint = description;

			// The taskbar is updated only when taskbarList exists. With no processing tasks,
			// stepped progress is shown as paused, or cleared if there is none. Processing tasks
			// with step counts show normal progress. Otherwise the state is indeterminate.
			if(taskbarList != null) {
				if(count == 0) {
					if(total >= 0) {
						taskbarList.SetProgressValue(this.Handle, (ulong) finished, (ulong) total);
						taskbarList.SetProgressState(this.Handle, TBPFLAG.TBPF_PAUSED);
					} else {
						taskbarList.SetProgressState(this.Handle, TBPFLAG.TBPF_NOPROGRESS);
					}
				} else if(finished >= 0) {
					taskbarList.SetProgressValue(this.Handle, (ulong) finished, (ulong) total);
					taskbarList.SetProgressState(this.Handle, TBPFLAG.TBPF_NORMAL);
				} else {
					taskbarList.SetProgressState(this.Handle, TBPFLAG.TBPF_INDETERMINATE);
				}
			}

		    DocumentForm doc = ActiveDocument;
            MdiDocumentForm pane = doc == null ? null : doc.Parent as MdiDocumentForm;
		    Control ctrl;
			// A floating pane has its own active control, so it is used in place of the main
			// form's ActiveControl.
			if(pane != null && pane.IsFloating) {
				ctrl = pane.ActiveControl;
			} else {
				ctrl = ActiveControl;
			}

			// Steps down through nested containers' ActiveControl until it reaches an IEditControl
			// or a control with no active child. The control found is passed to
			// EditControlChanged.
			IContainerControl container = ctrl as IContainerControl;
			while(container != null && container.ActiveControl != null) {
				if(ctrl is IEditControl) {
					break;
				}

				ctrl = container.ActiveControl;
				container = ctrl as IContainerControl;
			}

			EditControlChanged(ctrl, null);
			// A document that extends connection hints supplies the hint itself and ends the
			// method. Otherwise the connection's own hint is used, or the hint is cleared.
			IConnectionHintExtender hintExtender = doc as IConnectionHintExtender;
			if (hintExtender != null) {
			    this.currentConnectionItem.Hint = hintExtender.ConnectionHint(doc.Connection);
			    return;
			}
			IConnection conn = doc != null ? doc.Connection : null;
			if (conn != null) {
				this.currentConnectionItem.Hint = conn.Hint;
			} else {
				this.currentConnectionItem.Hint = null;
			}
		}

		private void barButtonAuthorize_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e) {
			// The license dialog is shown modally and disposed when it closes.
			using(LicenseForm form = new LicenseForm()) {
				form.ShowDialog();
			}
		}

		public void GroupChanged(object sender, DocumentGroupChangedEventArgs args) {
        }

        /// <summary>
        /// A null connection falls back to the current connection. Eligible documents get a new
        /// tabbed host if they have no parent; otherwise their existing host is shown. Ineligible
        /// documents are detached only when a connection is known.
        /// </summary>
        public void ShowConnectionDocuments(IConnection connection, DocumentForm activeForm) {
            if (connection == null) {
                connection = Global.CurrentConnection;
            }
            // oldActiveDoc is recorded only when a form is to be activated. With a null activeForm
            // both sides of the later check are null, so the event fires only if the view has no
            // active document.
            DocumentForm oldActiveDoc = activeForm == null ? null : ActiveDocument;
            _documentChangedEventSuspended = true;
            try {
                foreach (DocumentForm doc in documents) {
                    if (DocumentGroupMonitor.IsEligibleDocument(doc)) {
                        if (doc.Parent == null) {
                            CreateTabbedDocument(doc);
                        } else {
                            doc.Parent.Show();
                        }
                    } else {
                        if (connection != null) {
                            CloseDocumentForm(doc);
                        }
                    }
                }
                SetActiveForm(activeForm, connection);
            } finally {
                _documentChangedEventSuspended = false;
            }
            if(!ReferenceEquals(oldActiveDoc, activeForm) || DocumentManager.View.ActiveDocument == null) {
                FireDocumentChanged();
            }
        }

        /// <summary>
        /// The document is unparented before its host is disposed, so the disposal does not take
        /// the document with it. Floating hosts are left in place.
        /// </summary>
        private static void CloseDocumentForm(DocumentForm doc) {
            MdiDocumentForm parent = doc.Parent as MdiDocumentForm;
            doc.Parent = null;

            if(parent!=null && !parent.IsFloating) {
                parent.SetDocumentFormNull();
                parent.Controls.Clear();
                parent.Dispose();
            }
        }

        private void SetActiveForm(DocumentForm activeForm, IConnection connection) {
            // Activation needs both a connection and a form; otherwise the active document stays
            // as it is.
            if(connection != null && activeForm != null) {
					ActiveDocument = activeForm;
			}
		}

		/// <summary>
		/// Rebuilds the visible documents for the new connection. The current-connection item is
		/// updated only if the sender is the active document. The image is always updated, and the
		/// tab header is updated when the form sits in an MdiDocumentForm.
		/// </summary>
		private void form_ConnectionChanged(object sender, ConnectionEventArgs args) {
			DocumentForm form = (DocumentForm) sender;

			ShowConnectionDocuments(args.Connection, ActiveDocument);

            if (ReferenceEquals(form, ActiveDocument))
            {
				UpdateCurrentConnectionItem(form);
			}
            UpdateDocumentImage(form);
		    MdiDocumentForm pane = form.Parent as MdiDocumentForm;
		    if (pane != null) {
		        UpdateDocumentHeader(pane);
		    }
		}
    }
}
