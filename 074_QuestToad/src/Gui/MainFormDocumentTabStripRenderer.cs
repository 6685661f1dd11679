/*
 * Renders the document tab strip and overlays a small button on each strip that lets the user
 * switch the current document's database connection. Each background paint calls
 * AttachFollowingButton, which creates the button once per strip and keeps it in a static map.
 * Later paints only reposition it. The button is parented to the main form and is moved whenever
 * the strip or any ancestor below the main form moves. Clicking it shows a menu of connections,
 * and picking one assigns it to the selected page's document. Disposing the strip removes its map
 * entry and disposes the button.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using ActiproSoftware.Drawing;
using ActiproSoftware.UIStudio.Dock;
using ActiproSoftware.UIStudio.TabStrip;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using Quest.Toad.Db;
using Quest.Toad.Util;

namespace Quest.Toad.Gui
{
	class MainFormDocumentTabStripRenderer : MainFormTDITabStripRenderer
	{
		public MainFormDocumentTabStripRenderer()
		{
			// Adds 10 to whatever tab indent the base renderer set.
			TabStripTabIndent += 10;
		}

		public override void DrawTabStripBackground(PaintEventArgs e, System.Drawing.Rectangle bounds, TabStrip tabStrip)
		{
			base.DrawTabStripBackground(e, bounds, tabStrip);
			// Runs on every paint, so after the first call this only repositions the existing
			// button.
			SimpleButton button = FollowingChangeButton.AttachFollowingButton(tabStrip);
			SolidColorBackgroundFill fill = TabStripTabContainerBackgroundFill as SolidColorBackgroundFill;
			if (fill != null)
			{
				button.Appearance.BackColor = fill.Color;
			};
		}

		internal class FollowingChangeButton : SimpleButton
		{
			/// <summary>
			/// One button per tab strip, shared by both renderers.
			/// </summary>
			static readonly Dictionary<TabStrip, FollowingChangeButton> m_changeConnection = new Dictionary<TabStrip, FollowingChangeButton>();
			List<Control> m_locationControls = new List<Control>();

			TabStrip m_followControl;
			Control m_container;
			PopupMenu m_popupMenu;

			/// <summary>
			/// Subscribes to LocationChanged on the strip and on every ancestor up to the main
			/// form, because moving any of them changes the button's target position. m_container
			/// becomes the first TabbedMdiContainer ancestor, or the strip itself if there is none.
			/// </summary>
			public FollowingChangeButton(TabStrip tabStrip)
			{
				Control control = tabStrip;
				m_followControl = tabStrip;
				while (control != null && !(control is MainForm))
				{
					control.LocationChanged += tabStrip_LocationChanged;
					m_locationControls.Add(control);

					control = control.Parent;
					if (m_container == null)
						m_container = control as TabbedMdiContainer;
				};

				if (m_container == null)
					m_container = m_followControl;

				Margin = new Padding(0);
				Click += FollowingChangeButton_Click;
			}

			protected override void Dispose(bool disposing)
			{
				if (disposing)
				{
					foreach (Control control in m_locationControls)
						control.LocationChanged -= tabStrip_LocationChanged;
					if (m_popupMenu != null)
						m_popupMenu.Dispose();
				};

				base.Dispose(disposing);
			}

			/// <summary>
			/// Returns the first DocumentForm inside the selected page's document windows, or null
			/// if no page is selected or none is found.
			/// </summary>
			DocumentForm FindDocument()
			{
				TabStripPage page = m_followControl.SelectedPage;
				if (page != null)
				{
					foreach (DocumentWindow window in page.Controls)
					{
						foreach (Control control in window.Controls)
						{
							DocumentForm form = control as DocumentForm;
							if (form != null)
								return form;
						}
					}
				};

				return null;
			}

			void FollowingChangeButton_Click(object sender, System.EventArgs eventArgs)
			{
				if (m_popupMenu == null)
					m_popupMenu = new PopupMenu(Global.MainForm.BarManager);
				// Disposing an item is relied on to remove its link; otherwise this loop would not
				// end.
				while (m_popupMenu.ItemLinks.Count > 0)
					m_popupMenu.ItemLinks[0].Item.Dispose();

				DocumentForm form = FindDocument();
				if (form != null)
				{
					foreach (Connection connection in Global.Connections)
					{
						// Because && binds tighter than ||, the document's current connection is
						// always listed, even when it is hidden or unsupported.
						if (connection.ConnectOptions.Visible && form.CanHandleUI(connection) || connection == form.Connection)
						{
							BarCheckItem item = new BarCheckItem(Global.MainForm.BarManager);
							item.Checked = form.Connection == connection;
							item.Caption = connection.Name;
							// The checked (current) item gets no handler, so clicking it does
							// nothing.
							if (!item.Checked)
							{
								item.ItemClick += item_ItemClick;
								item.Tag = connection;
							};
							item.ImageIndex = connection.ImageIndex;
							m_popupMenu.ItemLinks.Add(item);
						};
					};

					if (m_popupMenu.ItemLinks.Count > 0)
						m_popupMenu.ShowPopup(PointToScreen(new System.Drawing.Point(Size.Width, 0)));
				};
			}

			void item_ItemClick(object sender, ItemClickEventArgs e)
			{
				// Looks the document up again at click time instead of using the one from when the
				// menu was built.
				DocumentForm form = FindDocument();
				if (form != null)
					form.Connection = (IConnection)e.Item.Tag;
			}

			void tabStrip_LocationChanged(object sender, System.EventArgs eventArgs)
			{
				UpdateLocal();
			}

			public void UpdateLocal()
			{
				// Maps the strip's location through m_container to screen coordinates, then into
				// the main form's client area. BringToFront keeps the button above the strip.
				System.Drawing.Point pt = m_container.PointToScreen(m_followControl.Location);
				Location = Parent.PointToClient(pt);
				BringToFront();
			}

			internal static SimpleButton AttachFollowingButton(TabStrip tabStrip)
			{
				FollowingChangeButton button;
				if (m_changeConnection.TryGetValue(tabStrip, out button))
				{
					button.UpdateLocal();
				}
				else
				{
					button = new FollowingChangeButton(tabStrip);
					button.ButtonStyle = BorderStyles.NoBorder;
					button.Image = Global.ImageList.Images[40];
					button.Size = new System.Drawing.Size(16, 20);
					button.Parent = Global.MainForm;
					m_changeConnection.Add(tabStrip, button);
					tabStrip.Disposed += tabStrip_Disposed;
					button.UpdateLocal();
				};

				return button;
			}

			/// <summary>
			/// Static handler shared by all strips; the sender identifies which button to remove
			/// and dispose.
			/// </summary>
			static void tabStrip_Disposed(object sender, System.EventArgs e)
			{
				FollowingChangeButton button;
				if (m_changeConnection.TryGetValue((TabStrip)sender, out button))
				{
					m_changeConnection.Remove((TabStrip)sender);
					button.Dispose();
				};
			}
		}
	}
}
