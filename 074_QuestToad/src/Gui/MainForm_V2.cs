/*
 * Finds, shows and fills the main form's docked tool windows, which are keyed by action GUIDs.
 * ShowToolWin resolves the action, then reuses or creates its DockPanel. GetOrCreateToolWinControl
 * then makes sure the panel's first child is a ToolWinControl, building one through the action's
 * invoker and swapping out any placeholder. The Type overloads map a type to its action, first
 * moving the call onto the UI thread when needed.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using System.Runtime.Serialization.Formatters.Soap;

using ActiproSoftware.SyntaxEditor;
using ActiproSoftware.Shared.Resources;
using DevExpress.XtraBars.Docking;
using DevExpress.Utils.Menu;

using Quest.Toad.Util;
using Quest.Toad.Gui;

using Quest.Toad.ActionManagement;
using Quest.Toad.Notification;

using Quest.Toad.Db;


namespace Quest.Toad.Gui
{
	public sealed partial class MainForm : BaseForm, IMainForm
	{
		private partial class MainFormDocumentManager
		{
			/// <summary>
			/// Returns null when no action is registered for the GUID, without touching any panel.
			/// An existing panel is shown, and focused if asked, only when bringToFront is set;
			/// otherwise it is returned as it stands.
			/// </summary>
			public DockPanel ShowToolWin(Guid guid, bool bringToFront, bool focus)
			{
				ActionEntry action = ActionManager.GetActionByGuid(guid);
				if (action == null)
				{
					return null;
				}

				DockPanel panel = GetToolWindow(guid);
				if (panel == null)
				{
					panel = CreateNewToolWindow(action, focus);
				}
				else if (bringToFront)
				{
					ActivateToolWindow(panel, focus);
				}
				return panel;
			}

			private static void ActivateToolWindow(DockPanel window, bool focus)
			{
				window.Visible = true;
				if (focus)
				{
					window.Focus();
				}
			}

			/// <summary>
			/// Treats the first control in the panel's container as the window's content. A
			/// FakeControl placeholder counts as not opened, so it yields null just as a missing
			/// panel does.
			/// </summary>
			public Control FindOpenedToolWinControl(Guid key)
			{
				DockPanel panel = GetToolWindow(key);
				if (panel == null)
				{
					return null;
				}

				Control control = FindToolWinControl(panel);
				if (control is FakeControl)
				{
					return null;
				}
				return control;
			}

			private static Control FindToolWinControl(DockPanel dockPanel)
			{
				if (dockPanel == null)
				{
					return null;
				}

				Control.ControlCollection children = dockPanel.ControlContainer.Controls;
				return children.Count > 0 ? children[0] : null;
			}

			/// <summary>
			/// Returns the content already in place when it is a ToolWinControl. Otherwise it
			/// builds one by invoking the action whose GUID equals the panel ID. With no such
			/// action, a plain Control is added and the result is null.
			/// </summary>
			private Control GetOrCreateToolWinControl(DockPanel dockControl)
			{
				if (dockControl == null)
				{
					return null;
				}

				Control existing = FindToolWinControl(dockControl);
				if (existing is ToolWinControl)
				{
					return existing;
				}

				ControlContainer container = dockControl.ControlContainer;
				ToolWinControl toolWin = null;
				Control control;
				ActionEntry action = ActionManager.GetActionByGuid(dockControl.ID);
				if (action != null)
				{
					toolWin = (ToolWinControl)action.Invoker.Invoke(action);
					control = toolWin;
				}
				else
				{
					control = new Control();
				}

				if (control != null)
				{
					if (toolWin != null && !string.IsNullOrEmpty(toolWin.Caption))
					{
						dockControl.Text = toolWin.Caption;
					}
					control.Dock = DockStyle.Fill;
					container.Controls.Add(control);

					// The new control is added before the old child is removed and disposed. It
					// takes over ActiveControl when the old child held it or nothing did.
					if (existing != null)
					{
						bool replaceActive = dockControl.ActiveControl == null || ReferenceEquals(existing, dockControl.ActiveControl);
						if (toolWin != null && replaceActive)
						{
							dockControl.ActiveControl = toolWin;
						}
						container.Controls.Remove(existing);
						existing.Dispose();
					}
				}
				return toolWin;
			}

			private Control GetOrCreateToolWinControl(Guid guid, bool bringToFront, bool focus)
			{
				return GetOrCreateToolWinControl(ShowToolWin(guid, bringToFront, focus));
			}

			public Control GetOrCreateToolWinControl(Guid guid, bool bringToFront)
			{
				return GetOrCreateToolWinControl(guid, bringToFront, false);
			}

			public Control GetOrCreateToolWinControl(Type type, bool bringToFront, bool focus)
			{
				// Off the UI thread, the same call is re-run on it through Global.Invoke, and its
				// result is passed back.
				if (Global.InvokeRequired)
				{
					InvokeGetToolWin callback = new InvokeGetToolWin(GetOrCreateToolWinControl);
					return (Control)Global.Invoke(callback, new object[] { type, bringToFront, focus });
				}

				ActionEntry action = ActionManager.GetActionByType(type);
				if (action == null)
				{
					return null;
				}

				return GetOrCreateToolWinControl(ShowToolWin(action.Guid, bringToFront, focus));
			}

			public Control GetOrCreateToolWinControl(Type type, bool bringToFront)
			{
				return GetOrCreateToolWinControl(type, bringToFront, false);
			}

			/// <summary>
			/// It is disabled and not selectable, so it cannot take focus while standing in for
			/// real content.
			/// </summary>
			private sealed class FakeControl : Control
			{
				internal FakeControl()
				{
					Enabled = false;
					SetStyle(ControlStyles.Selectable, false);
				}
			}

			private delegate Control InvokeGetToolWin(Type type, bool bringToFront, bool focus);
		}

		private sealed class SearchEngine
		{
			public string Name;

			public SearchEngine(string name)
			{
				Name = name;
			}

			public override string ToString()
			{
				return Global.GetString(typeof(MainForm), "Search {0}", new object[] { Name });
			}
		}

		private delegate void DisplayStatusMessageDelegate(Image image, string message);

		private delegate void ShowConnectionDocumentsDelegate(IConnection connection, DocumentForm document);

		private delegate void ShowStatusMessageDelegate(string message);

		private delegate IntPtr WindowHandleDelegate();
	}
}
