using System;
using System.Linq;
using Quest.Toad.ActionManagement;
using DevExpress.XtraEditors;
using DevExpress.XtraBars;
using System.Windows.Forms;
using Quest.Toad.Trl;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraTabbedMdi;
using Quest.Toad.Util;
using DevExpress.XtraPrinting.Preview;
using DevExpress.XtraEditors.Popup;
using DevExpress.XtraEditors.Repository;
using System.ComponentModel;
using System.Drawing;
using DevExpress.XtraTab;
using DevExpress.XtraPrinting;

namespace Quest.Toad.Gui
{
	public class ActionDocument : DocumentForm, IActionExtensible, IActionConnection, IUIInvocationPoint
	{
		private BarManager barManager;
		private Bar documentBar;
		private System.ComponentModel.IContainer components;

		#region Construction

		/// <summary>
		/// Constructor
		/// </summary>
		public ActionDocument()
		{
			InitializeComponent();
		}
		#endregion

		#region IActionExtensible Members

		/// <summary>
		/// Name of the module with which the extender is associated.
		/// Used to load plug-ins & determine compatibility
		/// </summary>
		string IActionExtensible.ModuleName
		{
			// Plug-ins are matched to this window by this fixed module name.
			get { return "Document"; }
		}

		/// <summary>
		/// The underlying instance.
		/// </summary>
		object IActionExtensible.Instance
		{
			get { return this; }
		}

		/// <summary>
		/// Provides plug-ins the opportunity to initialize themselves.
		/// </summary>
		/// <param name="ipName">An identifier for this document type.</param>
		/// <returns>The IUIInvocationPoint instance which will determine which plug-ins
		/// receive invocations</returns>
		IUIInvocationPoint IActionExtensible.GetUIInvocationPoint(string ipName)
		{
            // Every invocation point name resolves to this same document.
            return this;
		}
		#endregion

		#region IUIInvocationPoint Members

		/// <summary>
		/// Determines the type of ActionCommand associated with the current action
		/// It is determined based on how many items are selected within the component / document
		/// </summary>
		/// <returns>The flags associated with the command.</returns>
		int IUIInvocationPoint.GetSelCount()
		{
			// No selection is reported, so commands that depend on a selection count see zero.
			return 0;
		}

		/// <summary>
		/// Provides plug-ins with a connection instance through which they can
		/// perform database interactions
		/// </summary>
		IActionConnection IUIInvocationPoint.GetConnection()
		{
			return this;
		}

		/// <summary>
		/// Returns the popup menu that plugins should extend through the ActionsRenderer.
		/// </summary>
		/// <param name="location">The location specifying the popup menu and section
		/// in which new menu actions should be placed.</param>
		/// <param name="mergeOrder">The merge order with which the document-specific
		/// menu actions should be placed.</param>
		/// <returns></returns>
		BarLinksHolder IUIInvocationPoint.GetPopupMenu(ActionLocation location, out int mergeOrder)
		{
			mergeOrder = 0;
			// A null menu with merge order zero means this document offers no popup menu for
			// plug-ins to extend.
			return null;
		}

		#region Toolbar/Menu Integration
		// These requirements revolve around the need for a document to selectively allow
		// plug-ins contributing from one module to contribute to its toolbar, while
		// preventing others from doing so.
		//
		// The IUIInvocationPoint interface solves this by allowing a document to transform
		// a location hint in a way that controls where it will be placed in the collection of
		// toolbars.
		//
		// Along these lines, it is also important to be able to put contributions from
		// different modules onto the same toolbar; IUIInvocationPoint.GetToolbar()
		// allows the document to resolve a location to the actual toolbar to use.

		/// <summary>
		/// Provides the location that ActionsRenderer should place UI instances within.
		/// </summary>
		/// <param name="toolbar">A boolean that indicates whether or not the location
		/// is within a toolbar or the main menu</param>
		/// <param name="ipName">The invocation point name assigned in GetUIInvocationPoint</param>
		/// <param name="location">The location hint passed to ActionsRenderer by a plug-in</param>
		ActionLocation IUIInvocationPoint.TransformLocation(bool toolbar, string ipName, ActionLocation location)
		{
			// Location hints are passed through unchanged; eligibility is decided in GetToolbar
			// instead.
			return location;
		}

		/// <summary>
		/// Returns the toolbar that should be used for a particular location
		/// </summary>
		/// <param name="location">The location specifying the toolbar and section
		/// in which new menu actions should be placed.</param>
		/// <param name="mergeOrder">The merge order with which the new toolbar buttons
		/// should be placed.</param>
		/// <returns></returns>
		Bar IUIInvocationPoint.GetToolbar(ActionLocation location, out int mergeOrder)
		{
			mergeOrder = 0;
			// Only a toolbar whose name matches the location's parent and whose DocumentGuid list
			// contains this document's Guid is used; otherwise null is returned and nothing is
			// created.
			foreach (ActionToolbar tb in ActionManager.Toolbars)
			{
				if (tb.Name == location.Parent)
				{
					bool isEligible = false;
					foreach (Guid docId in tb.DocumentGuid)
						if (docId == this.Guid)
						{
							isEligible = true;
							break;
						}

					if (isEligible)
					{
						// The bar manager and document bar are created together only on the first
						// eligible request; later calls reuse them, so documentBar is non-null
						// whenever barManager is.
						if (barManager == null)
						{
							barManager = new BarManager();
							// Adding the manager to components ties its lifetime to the form, so
							// Dispose releases it along with the designer components.
							this.components.Add(barManager, "TheBarManager");
							barManager.AllowCustomization = false;
							barManager.AllowQuickCustomization = false;
							barManager.AllowShowToolbarsPopup = false;
							barManager.Form = this;
							barManager.Images = Global.ImageList;

							//add the dock controls.
							BarDockControl left = new BarDockControl();
							BarDockControl right = new BarDockControl();
							BarDockControl top = new BarDockControl();
							BarDockControl bottom = new BarDockControl();

							left.BackColor = Color.Aqua;
							right.BackColor = Color.Brown;
							top.BackColor = Color.Crimson;
							bottom.BackColor = Color.DarkGreen;

							// The dock controls are added to the manager in left, right, top,
							// bottom order, which the index notes record.
							barManager.DockControls.Add(left); //index=0
							barManager.DockControls.Add(right); //index=1
							barManager.DockControls.Add(top);	//index=2
							barManager.DockControls.Add(bottom); //index=3

							// These are added to the form's Controls in a different order from the
							// DockControls collection; the order of form controls affects how
							// docked controls share the edges.
							this.Controls.Add(top);
							this.Controls.Add(bottom);
							this.Controls.Add(right);
							this.Controls.Add(left);

							// set the properties of the document toolbar
							documentBar = new Bar(barManager, tb.Name + base.Name);
							documentBar.OptionsBar.AllowQuickCustomization = false;
							// Settings from the shared toolbar definition are applied once, when
							// the bar is created, and are not reapplied on later calls.
							tb.ApplyBarSettings(documentBar);
						}
						// Visibility is set on every call so that a hidden bar shows again when
						// another action is placed on it.
						documentBar.Visible = true;
						// The merge order comes from the items already on the bar, so buttons from
						// different modules can be interleaved by section and order.
						mergeOrder = ActionManagement.ActionsRenderer.FindMergeOrder(documentBar.ItemLinks, location.Section, location.Order);
						return documentBar;
					}
				}
			}
			return null;
		}
		#endregion

		#region Trl
		/// <summary>
		/// Provides a broad set of objects which relate to the content of the relevant catalog.
		/// </summary>
		ITrl[] IUIInvocationPoint.GetDataTrls()
		{
			return new ITrl[0];
		}
		#endregion

		#endregion

		protected override void Dispose(bool disposing)
		{
			// The disposed-object tracking happens only on an explicit dispose that has components
			// to release.
			if (disposing && (components != null))
			{
				components.Dispose();
				DisposedObjectsTracker.TrackDisposedObject(this);
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ActionDocument));
			this.SuspendLayout();
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.helpTopicProvider.SetHelpFile(this, "");
			this.helpTopicProvider.SetHelpTopic(this, "");
			this.Name = "ActionDocument";
			this.ResumeLayout(false);
		}
	}
}
