using System;
using DevExpress.XtraBars;
using Quest.Toad.Util;
using Quest.Toad.Plugin;
using Quest.Toad.Notification;
using Quest.Toad.ActionManagement;

namespace Quest.Toad.Gui
{
	/// <summary>
	/// This class will listen to focus changes in a Toad MDI window. If the control supports
	/// the IBarPublisher interface, it will dynamically modify the tool items on the statusbar
	/// </summary>
	internal sealed class StatusbarPublisher: IFocusEventSink
	{
		/// <summary>
		/// Last publisher prior to the current one
		/// </summary>
		private IBarPublisher lastPublisher;
		/// <summary>
		/// Last item publisher prior to current one
		/// </summary>
		private IItemPublisher lastItemPublisher;
		/// <summary>
		/// Currently active action items
		/// </summary>
		private ActionItem[] currentActionItems;
		/// <summary>
		/// Currently active BarItems
		/// </summary>
		private BarItem[] currentItems;

		/// <summary>
		/// Initializes an instance of StatusbarPublisher
		/// </summary>
		internal StatusbarPublisher()
		{
			// Registering in the constructor means focus notifications can arrive as soon as the
			// instance exists, so statusBar must be assigned before any document change is
			// delivered.
			NotificationManager.AddSubscriber(this);
            statusBar = Global.MainForm.StatusBar;
		}

		private Bar statusBar;

		/// <summary>
		/// Invoked when a control becomes active within a Toad MDI window
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="args"></param>
		public void CurrentControlChanged(object sender, EditControlEventArgs args)
		{
		}

		/// <summary>
		/// Invoked when a document becomes active within a Toad MDI window
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="args"></param>
		public void CurrentDocumentChanged(object sender, EditControlEventArgs args)
		{
			// Only one of lastPublisher and lastItemPublisher is ever non-null, because each
			// attach branch clears the other, so at most one detach path runs.
			if (lastPublisher != null)
			{
				if (currentItems != null)
				{
					foreach (BarItem i in currentItems)
					{
						foreach (BarItemLink l in i.Links)
						{
							// An item may also be linked on other bars; only its status bar link
							// is removed, and the loop stops after the first match.
							if (l.Bar == statusBar)
							{
								statusBar.RemoveLink(l);
								break;
							}
						}
					}
				}
				// The publisher is told about the removal even when currentItems is null, so
				// RemovedItems must accept null.
				lastPublisher.RemovedItems(currentItems);
			}
			else if (lastItemPublisher != null)
			{
				if (currentActionItems != null)
				{
					foreach (ActionItem i in currentActionItems)
					{
                        // Action items that were never implemented have no BarItem and so no link
                        // on the status bar to remove.
                        if (i.Implementation != null)
                        {
                            foreach (BarItemLink l in ((BarItem)i.Implementation).Links)
                            {
                                if (l.Bar == statusBar)
                                {
                                    statusBar.RemoveLink(l);
                                    break;
                                }
                            }
                        }
					}
				}
				lastItemPublisher.RemovedActionItems(currentActionItems);
			}
			//^
			//| detach from the old publisher
			//|
			//| attach to the new publisher
			//v
			lastPublisher = args.Control as IBarPublisher;
			if (lastPublisher != null)
			{
				currentItems = lastPublisher.GetBarItems();
				//Insert the items after the first auto-sized static item.
				BarItemLink link = null;
				bool seenFirstAutoItem = false;
				// The anchor is the link that follows the first auto-sized static item; with no
				// such item, or nothing after it, link stays null.
				foreach (BarItemLink l in Global.MainForm.StatusBar.ItemLinks)
				{
					if (seenFirstAutoItem)
					{
						link = l;
						break;
					}
					BarStaticItem static1 = l.Item as BarStaticItem;
					if (static1 != null && static1.AutoSize == BarStaticItemSize.Auto)
						seenFirstAutoItem = true;
				}
				// Items are inserted in reverse, each one before the previous, so they end up in
				// array order. For items A, B, C: C goes in before the anchor, then B before C,
				// then A before B.
				for (int i = (currentItems != null ? currentItems.Length : 0) - 1; i >= 0; i--)
				{
					BarItem item = currentItems[i];
					//Force the item to visible in any case.
					item.Visibility = BarItemVisibility.Always;
					// The item is bound to the main form's bar manager before insertion so the
					// status bar can host it.
					item.Manager = Global.MainForm.BarManager;
					link = statusBar.InsertItem(link, item);
				}
                if (currentItems != null && currentItems.Length > 0)
                {
                    // Only the first published item can override the message area, and only when
                    // it is a BarMessageItem; otherwise the cast gives null and clears the
                    // override.
                    Global.MainForm.SetOverrideMessageItem(currentItems[0] as BarMessageItem);
                }
                else
                {
                    Global.MainForm.SetOverrideMessageItem(null);
                }
				lastItemPublisher = null;
				currentActionItems = null;
			}
			else
			{
				lastItemPublisher = args.Control as IItemPublisher;
				if (lastItemPublisher != null)
				{
					currentActionItems = lastItemPublisher.GetActionItems();
					//Insert the items after the first auto-sized static item.
					BarItemLink link = null;
					bool seenFirstAutoItem = false;
					foreach (BarItemLink l in Global.MainForm.StatusBar.ItemLinks)
					{
						if (seenFirstAutoItem)
						{
							link = l;
							break;
						}
						BarStaticItem static1 = l.Item as BarStaticItem;
						if (static1 != null && static1.AutoSize == BarStaticItemSize.Auto)
							seenFirstAutoItem = true;
					}
					if (currentActionItems != null)
					{
						for (int i = currentActionItems.Length - 1; i >= 0; i--)
						{
							ActionItem actionItem = currentActionItems[i];
							//Force the item to visible in any case.
							actionItem.Visibility = ActionItemVisibilityEnum.Always;
							BarItem item = actionItem.Implementation as BarItem;
							if (item == null)
							{
								// Action items without a BarItem are implemented on demand against
								// the main form's bar manager.
								item = ActionItemImplementation.Implement(actionItem, Global.MainForm.BarManager);
							}
							link = statusBar.InsertItem(link, item);
						}
					}
				}
				else
				{
					lastItemPublisher = null;
					currentActionItems = null;
				}
				lastPublisher = null;
				currentItems = null;
                // An item publisher, or a control with no publisher, never supplies a message
                // item, so any override from a previous bar publisher is cleared.
                Global.MainForm.SetOverrideMessageItem(null);
			}
		}

        public void ApplicationActivated(object sender, EventArgs args)
        {
            /** Nothing to do here **/
        }
	}
}
