/*
 * Describes one place where an action entry is offered to the user: its toolbar and popup-menu
 * positions, any extra locations, its visibility, selection count and target documents, and how it
 * is invoked. The full constructor fills the placement fields. The action-only constructor leaves
 * them unset. Width, the extended module and the document GUIDs are set afterwards through their
 * setters. SetInvocationDelegate fills the invocation class and member names, and Dispose drops
 * the object references.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Quest.Toad.Db;
using Quest.Toad.Plugin;
using Quest.Toad.Trl;

namespace Quest.Toad.ActionManagement {
	/// <summary>
	/// Summary description for ActionInvocationPoint.
	/// </summary>
	[DebuggerDisplay("ActionInvocationPoint {Action}")]
	public sealed class ActionInvocationPoint : IDocumentHolder {
		private ActionEntry action;
		private string name;
		private ActionLocation popupMenuLocation;
		private ActionLocation toolbarLocation;
		private ActionModule extendedModule;
		private string selCount;
		private Guid[] documentGuid;
		private string invocationClassName;
		private string invocationDelegateName;
		private string invocationClass;
		private List<ActionExtraLocation> extraLocations;
		private int width;
		private bool visible;

		/// <summary>
		/// Width, the extended module, the document GUIDs, the extra locations and both invocation
		/// names keep their defaults (0 or null) until set later.
		/// </summary>
		public ActionInvocationPoint(ActionEntry action, string name, ActionLocation toolbarLocation, ActionLocation popupMenuLocation,
									 string invocationClass, string selCount, bool visible) {
			this.action = action;
			this.name = name;
			this.selCount = selCount;
			this.invocationClass = invocationClass;

			this.popupMenuLocation = popupMenuLocation;
			this.toolbarLocation = toolbarLocation;
			this.visible = visible;
		}

		/// <summary>
		/// Only the action is stored, so every other property reads null, 0 or false.
		/// </summary>
		public ActionInvocationPoint(ActionEntry action) {
			this.action = action;
		}

		/// <summary>
		/// Clears only the four object references; name, class, selection count, extra locations
		/// and document GUIDs keep their values.
		/// </summary>
		public void Dispose() {
			action = null;
			extendedModule = null;
			popupMenuLocation = null;
			toolbarLocation = null;
		}

		#region Properties

		public string Name {
			get { return name; }
		}

		public ActionModule ExtendedModule {
			get { return extendedModule; }
			set { extendedModule = value; }
		}

		public string Class {
			get { return invocationClass; }
		}

		public int Width {
			get { return width; }
			set { width = value; }
		}

		public bool Visible {
			get { return visible; }
		}

		/// <summary>
		/// Reads null until AddExtraLocation has been called at least once.
		/// </summary>
		public List<ActionExtraLocation> ExtraLocation {
			get { return extraLocations; }
		}

		/// <summary>
		/// Creates the list on first use; the same location can be added more than once.
		/// </summary>
		public void AddExtraLocation(ActionExtraLocation extraLocation) {
			if (extraLocations == null) {
				extraLocations = new List<ActionExtraLocation>();
			}
			extraLocations.Add(extraLocation);
		}

		/// <summary>
		/// Splits at the last dot, so "A.B.Run" gives class name "A.B" and delegate name "Run".
		/// Null clears both names, while a string with no dot leaves whatever names were stored
		/// before.
		/// </summary>
		public void SetInvocationDelegate(string invocationDelegate) {
			if (invocationDelegate == null) {
				invocationDelegateName = invocationClassName = null;
				return;
			}
			int last = invocationDelegate.LastIndexOf('.');
			if (last >= 0) {
				invocationClassName = invocationDelegate.Substring(0, last);
				invocationDelegateName = invocationDelegate.Substring(last + 1);
			}
		}

		public string InvocationDelegateName {
			get { return invocationDelegateName; }
		}

		public string InvocationClassName {
			get { return invocationClassName; }
		}

		public ActionLocation PopupMenuLocation {
			get { return popupMenuLocation; }
		}

		public ActionLocation ToolbarLocation {
			get { return toolbarLocation; }
		}

		public ActionEntry Action {
			get { return action; }
		}

		public string SelCount {
			get { return selCount; }
		}

		public Guid[] DocumentGuid {
			get { return documentGuid; }
			set { documentGuid = value; }
		}

		#endregion
	}
}
