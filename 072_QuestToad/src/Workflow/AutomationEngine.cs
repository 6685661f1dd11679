/*
 * Supplies the workflow designer's plumbing: a toolbox item type, event-argument types that carry
 * a message (and optionally workflow compiler results), a menu command service that builds the
 * designer's context menus, and an attribute holding an integer order for properties.
 * WorkflowMenuCommandService.ShowContextMenu dispatches on the requested menu ID and fills a
 * WinForms menu through the AddCommand helpers, which only add commands the service can find. It
 * shows the menu at screen coordinates converted into the WorkflowView's client space. Every item
 * click is routed through OnMenuClicked. For MenuItem entries it invokes the MenuCommand or
 * DesignerVerb stored in the Tag; for designer-action strip items it navigates to the property
 * name stored in the Tag.
 */
using System;
using System.Collections;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;
using System.Workflow.ComponentModel;
using System.Workflow.ComponentModel.Compiler;
using System.Workflow.ComponentModel.Design;

namespace Quest.Toad.Workflow
{
    #region toad system workflows

    /// <summary>
    /// Custom toolbox item
    /// </summary>
    public sealed class SystemToolBoxItem : System.Workflow.ComponentModel.Design.ActivityToolboxItem
    {
        public SystemToolBoxItem() : base() {}
    }
    #endregion

    #region workflow engine stuff

    /// <summary>
    /// Carries a text message; the message can be replaced after construction through its setter.
    /// </summary>
    public class EngineEventArgs
    {
        string message;

        public EngineEventArgs(string message)
        {
            this.message = message;
        }
        public string Message
        {
            get { return message; }
            set { message = value; }
        }
    }
    /// <summary>
    /// Adds the workflow compiler results to the message; unlike the message, the results cannot be
    /// changed after construction.
    /// </summary>
    public sealed class CompilerResultEventArgs : EngineEventArgs
    {
        WorkflowCompilerResults compilerResults;

        public CompilerResultEventArgs(WorkflowCompilerResults compilerResults, string message)
            : base(message)
        {
            this.compilerResults = compilerResults;
        }
        public WorkflowCompilerResults CompilerResults
        {
            get { return compilerResults; }
        }
    }
    #endregion
}

namespace Quest.Toad.Workflow.UI
{

    #region WorkflowMenuCommandService
    /// <summary>
    /// Custom menu command service that builds the workflow designer context menus
    /// </summary>
    sealed class WorkflowMenuCommandService : MenuCommandService
    {
        /// <summary>
        /// Flips each time the Print Preview command is clicked, before that command is invoked.
        /// </summary>
        bool _printPreview;
        public WorkflowMenuCommandService(IServiceProvider serviceProvider)
            : base(serviceProvider)
        {
        }

        /// <summary>
        /// Menu IDs not handled by any branch below show nothing.
        /// </summary>
        public override void ShowContextMenu(CommandID menuID, int x, int y)
        {
            if (menuID == WorkflowMenuCommands.PageLayoutMenu)
            {
                ContextMenu contextMenu = new ContextMenu();
                SetupPrintCommands(contextMenu);
                ShowContextMenu(contextMenu, x, y);
            }
            else if (menuID == WorkflowMenuCommands.ZoomMenu)
            {
                ContextMenu contextMenu = new ContextMenu();
                // Returns 0 when the view's zoom is not one of the seven presets, so no zoom entry
                // is checked; for example, a zoom of 125 matches no ID and every entry stays
                // unchecked.
                int idOfZoomCommandToCheck = GetZoomCommandId();
            
                // Each entry is added only if its command is registered, so some presets may be
                // missing from the menu.
                AddCommand(contextMenu, "400%", WorkflowMenuCommands.Zoom400Mode, idOfZoomCommandToCheck == WorkflowMenuCommands.Zoom400Mode.ID);
                AddCommand(contextMenu, "300%", WorkflowMenuCommands.Zoom300Mode, idOfZoomCommandToCheck == WorkflowMenuCommands.Zoom300Mode.ID);
                AddCommand(contextMenu, "200%", WorkflowMenuCommands.Zoom200Mode, idOfZoomCommandToCheck == WorkflowMenuCommands.Zoom200Mode.ID);
                AddCommand(contextMenu, "150%", WorkflowMenuCommands.Zoom150Mode, idOfZoomCommandToCheck == WorkflowMenuCommands.Zoom150Mode.ID);
                AddCommand(contextMenu, "100%", WorkflowMenuCommands.Zoom100Mode, idOfZoomCommandToCheck == WorkflowMenuCommands.Zoom100Mode.ID);
                AddCommand(contextMenu, "75%", WorkflowMenuCommands.Zoom75Mode, idOfZoomCommandToCheck == WorkflowMenuCommands.Zoom75Mode.ID);
                AddCommand(contextMenu, "50%", WorkflowMenuCommands.Zoom50Mode, idOfZoomCommandToCheck == WorkflowMenuCommands.Zoom50Mode.ID);
                // A MenuItem whose text is "-" renders as a separator line.
                contextMenu.MenuItems.Add(new MenuItem("-"));
                AddCommand(contextMenu, "Show All", WorkflowMenuCommands.ShowAll);

                ShowContextMenu(contextMenu, x, y);
            }
            else if (menuID == WorkflowMenuCommands.PanMenu)
            {
                ContextMenu contextMenu = new ContextMenu();
                AddCommand(contextMenu, "Zoom In", WorkflowMenuCommands.ZoomIn);
                AddCommand(contextMenu, "Zoom Out", WorkflowMenuCommands.ZoomOut);
                AddCommand(contextMenu, "Navigation Tool", WorkflowMenuCommands.Pan);
                AddCommand(contextMenu, "Default", WorkflowMenuCommands.DefaultFilter);
                ShowContextMenu(contextMenu, x, y);
            }
            else if (menuID == WorkflowMenuCommands.SelectionMenu)
            {
                ContextMenu contextMenu = new ContextMenu();
                ShowSelectionContextMenu(contextMenu);
                ShowContextMenu(contextMenu, x, y);
            }
            else if (menuID == WorkflowMenuCommands.DesignerActionsMenu)
            {
                // The designer actions menu builds and shows its own ContextMenuStrip, so it does
                // not go through the ContextMenu path used by the other branches.
                ShowDesignerActionsContextMenu(menuID, x, y);                
            }
        }

        /// <summary>
        /// Returns null and adds nothing when FindCommand cannot locate the command. The command is
        /// stored in Tag so OnMenuClicked can invoke it.
        /// </summary>
        MenuItem AddCommand(Menu menu, string menuText, CommandID cmdId)
        {
            MenuCommand cmd = FindCommand(cmdId);
            if (cmd != null)
            {
                MenuItem item = new MenuItem(menuText, new EventHandler(OnMenuClicked));
                item.Tag = cmd;
                menu.MenuItems.Add(item);
                return item;
            }
            return null;
        }

        /// <summary>
        /// The checked state is applied only when the item was actually created.
        /// </summary>
        void AddCommand(Menu menu, string menuText, CommandID cmdId, bool isChecked)
        {
            MenuItem item = AddCommand(menu, menuText, cmdId);
            if (item != null)
                item.Checked = isChecked;
        }

        void SetupPrintCommands(Menu contextMenu)
        {
            AddCommand(contextMenu, "Page Setup...", WorkflowMenuCommands.PageSetup);
            AddCommand(contextMenu, "Print Preview", WorkflowMenuCommands.PrintPreview);
            AddCommand(contextMenu, "Print Script...", WorkflowMenuCommands.Print);
        }

        /// <summary>
        /// Only designer verbs matched by their display text or by one of two command IDs are
        /// copied into the menu. Each verb is stored in its item's Tag and invoked through
        /// OnMenuClicked.
        /// </summary>
        void ShowSelectionContextMenu(Menu contextMenu)
        {
            Activity selectedActivity = null;
            ISelectionService selectionService = GetService(typeof(ISelectionService)) as ISelectionService;
            if (selectionService != null)
                selectedActivity = selectionService.PrimarySelection as Activity;

            foreach(DesignerVerb verb in Verbs)
            {
                if("&Add Branch".Equals(verb.Text) || verb.CommandID.ID == 8197
                    || "Save As Template".Equals(verb.Text) || verb.CommandID.ID == 8217
                    )
                {
                    // "Save As Template" is left out when the primary selection is a
                    // DefaultDescriptionActivity.
                    if (selectedActivity != null && selectedActivity is Workflow.Activities.DefaultDescriptionActivity && 
                        "Save As Template".Equals(verb.Text)) continue;
                    MenuItem menuItem = new MenuItem(verb.Text, new EventHandler(OnMenuClicked));
                    menuItem.Tag = verb;
                    contextMenu.MenuItems.Add(menuItem);
                }

            }

            // The separator is added only when at least one verb was added, so the menu does not
            // start with a divider.
            if (contextMenu.MenuItems.Count > 0)
                contextMenu.MenuItems.Add(new MenuItem("-"));
            AddCommand(contextMenu, "Copy Image to Clipboard", WorkflowMenuCommands.CopyToClipboard);
            contextMenu.MenuItems.Add(new MenuItem("-"));
            SetupPrintCommands(contextMenu);
            contextMenu.MenuItems.Add(new MenuItem("-"));
            SetupSelectionSpecificCommands(contextMenu);
        }

        /// <summary>
        /// Each command from the list for this menu's GUID becomes a strip item, provided its index
        /// is 23 or higher and it has non-empty "Text". The item is tagged with the PropertyName of
        /// the first validation error on the primary selection whose text equals the command text,
        /// so clicking it navigates to that property.
        /// </summary>
        void ShowDesignerActionsContextMenu(CommandID menuID, int x, int y)
        {
            ArrayList list = GetCommandList(menuID.Guid) as ArrayList;
            
            ContextMenuStrip cms = new ContextMenuStrip();

            for (int i=0; i< list.Count; i++ )
            {
                // Any exception while building one item is swallowed, so that command is simply
                // left out and the rest of the menu is still built.
                try
                {
                    string commandText=string.Empty;
                    if((list[i] as MenuCommand).Properties["Text"]!=null)
                        commandText = (list[i] as MenuCommand).Properties["Text"].ToString();
                    if (!string.IsNullOrEmpty(commandText) && i >= 23)
                    {
                        System.Windows.Forms.ToolStripMenuItem tsMenuItem = new ToolStripMenuItem(commandText, null, new EventHandler(OnMenuClicked));
                        
                        IDesignerHost host = (GetService(typeof(IDesignerHost)) as IDesignerHost);
                        ISelectionService select = (GetService(typeof(ISelectionService)) as ISelectionService);
                        if (select != null)
                        {
                            ValidationErrorCollection actionErrors = new ValidationErrorCollection();
                            Activity primarySelectedActivity = select.PrimarySelection as Activity;
                            
                            ValidationManager validationManager = new ValidationManager(host.RootComponent.Site);
                            if (primarySelectedActivity != null)
                            {
                                // Runs every validator registered for the selected activity's type
                                // and gathers all of their errors.
                                foreach (Validator validator in validationManager.GetValidators(primarySelectedActivity.GetType()))
                                {
                                    actionErrors.AddRange(validator.Validate(validationManager, primarySelectedActivity));
                                }
                            }
                            // Only the first matching error is used. If none matches, Tag stays
                            // null and OnMenuClicked ignores the click.
                            for (int j = 0; j < actionErrors.Count; j++)
                            {
                                ValidationError compilerError = actionErrors[j];
                                if (compilerError.ErrorText == commandText)
                                {
                                    tsMenuItem.Tag = compilerError.PropertyName;
                                    break;
                                }
                            }
                        }
                        cms.Items.Add(tsMenuItem);
                    }
                }
                catch(Exception)
                {
                }
            }

            WorkflowView view = GetService(typeof(WorkflowView)) as WorkflowView;
            if (view != null)
            {
                // The strip closes as soon as the mouse leaves it.
                cms.MouseLeave += new EventHandler((object sender, EventArgs e) => 
                {
                    cms.Close();
                });
                // The x and y values are screen coordinates, so they are converted to the view's
                // client coordinates before showing; without a WorkflowView nothing is displayed.
                cms.Show(view, view.PointToClient(new Point(x, y)));
            }
            return;
        }

        /// <summary>
        /// Silently does nothing when no WorkflowView service is available.
        /// </summary>
        void ShowContextMenu(ContextMenu contextMenu, int x, int y)
        {
            WorkflowView view = GetService(typeof(WorkflowView)) as WorkflowView;
            if( view != null )
                contextMenu.Show(view, view.PointToClient(new Point(x, y) ) );
        }

        /// <summary>
        /// Maps the view's current zoom percentage to the matching zoom command ID so
        /// ShowContextMenu can check that entry.
        /// </summary>
        int GetZoomCommandId()
        {
            WorkflowView view = GetService(typeof(WorkflowView)) as WorkflowView;
            if (view != null)
            {
                int zoom = view.Zoom;
                switch (zoom)
                {
                    case 50:
                        return WorkflowMenuCommands.Zoom50Mode.ID;
                    case 75:
                        return WorkflowMenuCommands.Zoom75Mode.ID;
                    case 100:
                        return WorkflowMenuCommands.Zoom100Mode.ID;
                    case 150:
                        return WorkflowMenuCommands.Zoom150Mode.ID;
                    case 200:
                        return WorkflowMenuCommands.Zoom200Mode.ID;
                    case 300:
                        return WorkflowMenuCommands.Zoom300Mode.ID;
                    case 400:
                        return WorkflowMenuCommands.Zoom400Mode.ID;
                }
            }
            return 0;
        }

        /// <summary>
        /// Cut, Copy, Enabled and Delete require a primary selection that is an Activity other than
        /// ToadAutomationScript. Paste is always attempted. For example, selecting a
        /// DefaultDescriptionActivity yields only Copy and Paste.
        /// </summary>
        void SetupSelectionSpecificCommands(Menu contextMenu)
        {
            // if the selection is empty the edit commands Cut, Copy aren't available; only Paste
            bool addEditCommands = false;
            Activity selectedActivity = null;
            ISelectionService selectionService = GetService(typeof(ISelectionService)) as ISelectionService;
            if (selectionService != null)
            {
                selectedActivity = selectionService.PrimarySelection as Activity;
                addEditCommands = selectedActivity != null &&
                    !(selectedActivity is Automation.ToadAutomationScript);
            }

            if (addEditCommands)
            {
                if (!(selectedActivity is Automation.ToadAutomationScript) && !(selectedActivity is Workflow.Activities.DefaultDescriptionActivity))
                {
                    // The Enabled entry is checked according to the selected activity's current
                    // Enabled value.
                    AddCommand(contextMenu, "Enabled", WorkflowMenuCommands.Enable, selectedActivity.Enabled);
                    contextMenu.MenuItems.Add(new MenuItem("-"));
                }
                if (!(selectedActivity is Workflow.Activities.DefaultDescriptionActivity))
                    AddCommand(contextMenu, "Cut", StandardCommands.Cut);
                AddCommand(contextMenu, "Copy", StandardCommands.Copy);
            }

            AddCommand(contextMenu, "Paste", StandardCommands.Paste);

            // Delete is left out for DefaultDescriptionActivity selections, as Cut is above.
            if (addEditCommands && !(selectedActivity is Workflow.Activities.DefaultDescriptionActivity))
            {
                contextMenu.MenuItems.Add(new MenuItem("-"));
                AddCommand(contextMenu, "Delete", StandardCommands.Delete);
            }
        }

        /// <summary>
        /// Classic MenuItem clicks invoke the MenuCommand in their Tag; designer verbs also pass
        /// this check because DesignerVerb derives from MenuCommand.
        /// </summary>
        void OnMenuClicked(object sender, EventArgs e)
        {
            MenuItem menuItem = sender as MenuItem;
            if (menuItem != null)
            {
                MenuCommand menuCommand = menuItem.Tag as MenuCommand;
                if (menuCommand != null)
                {
                    if (menuCommand.CommandID == WorkflowMenuCommands.PrintPreview)
                        _printPreview = !_printPreview;

                    menuCommand.Invoke();

                    // The property grid refresh must come after Invoke so that it shows the
                    // activity's updated Enabled state.
                    if (menuCommand.CommandID == WorkflowMenuCommands.Enable)
                    {
                        ISelectionService selectionService = GetService(typeof(ISelectionService)) as ISelectionService;
                        if (selectionService != null)
                        {
                            Automation.AutomationForm.RefreshPropertyGrid(selectionService.PrimarySelection as Activity);
                        }
                    }
                }
            }
            else
            {
                // Strip items built by ShowDesignerActionsContextMenu arrive here. Their Tag holds
                // a property name, and the UI service moves focus to that property.
                System.Windows.Forms.ToolStripDropDownItem designerMenuItem = sender as System.Windows.Forms.ToolStripDropDownItem;
                if (designerMenuItem != null && designerMenuItem.Tag != null)
                {
                    IExtendedUIService uiService = (IExtendedUIService)GetService(typeof(IExtendedUIService));
                    uiService.NavigateToProperty(designerMenuItem.Tag as string);
                }
            }
        }

    }

    #endregion

    #region PropertyOrder

    /// <summary>
    /// At most one per property, inherited by overriding properties; it stores a settable integer
    /// order.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public sealed class PropertyOrderAttribute : Attribute
    {
        private Int32 order;

        public PropertyOrderAttribute(Int32 order)
        {
            this.order = order;
        }

        public Int32 Order
        {
            get
            {
                return order;
            }
            set
            {
                order = value;
            }
        }
    }
    #endregion

}
