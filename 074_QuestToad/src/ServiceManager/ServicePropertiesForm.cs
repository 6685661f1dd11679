/*
 * Runs a modal dialog that creates a new service or edits an existing one and links it to saved
 * connections. The type combo lists the ServiceManager factories, and each selection builds that
 * factory's definition control once and keeps it in the controls cache. The connection list is a
 * flat copy of the connection hierarchy, pre-checked where a connection already points at the
 * edited service. On OK, the old entry is taken out of ServiceManager's list and the factory
 * writes the selected control into a Service XML element. A new ID is assigned, connection links
 * are rewritten, and the rebuilt service goes back into the old slot (or at the end) before
 * saving.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Xml;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using NJFLib.Controls;
using Quest.Toad.Controls;
using Quest.Toad.Exceptions;
using Quest.Toad.Grouping;
using Quest.Toad.Notification;
using System.Globalization;
using Quest.Toad.Gui;
using Quest.Toad.Util;
using Quest.Toad.ConnectionManager;

#endregion

namespace Quest.Toad.ServiceManager
{
    /// <summary>
    /// Describes the service properties.
    /// </summary>
    public sealed class ServicePropertiesForm : BaseModalForm
    {
        private ButtonPanelControl buttonPanelControl;
        private System.Windows.Forms.Panel panel;
        private CollapsibleSplitter collapsibleSplitter;
        private System.Windows.Forms.Panel centerDockPanel;
        private System.Windows.Forms.Panel servicePanel;
        private ToadLabel typeLabel;
        private DevExpress.XtraEditors.ComboBoxEdit serviceType;
        private System.ComponentModel.Container components = null;
        /// <summary>
        /// Null when creating a service; otherwise its TypePath picks the initial type, its ID
        /// marks linked connections, and its list position is reused on OK.
        /// </summary>
        private Service service;

        private System.Windows.Forms.Panel panel1;
        private DevExpress.XtraEditors.CheckedListBoxControl connectionList;
        private System.Windows.Forms.Label label1;

        /// <summary>
        /// With no service to edit, the dialog starts from blank definition controls.
        /// </summary>
        public ServicePropertiesForm()
            : this(null)
        {
        }

        /// <summary>
        /// One definition control per factory type path, so switching types and back keeps what was
        /// entered; the OK handler reads the selected type's control from here.
        /// </summary>
        private Dictionary<string, Control> controls = new Dictionary<string, Control>();

        internal ServicePropertiesForm(Service service)
        {
            InitializeComponent();
            this.service = service;

            foreach (KeyValuePair<string, string> p in ServiceManager.GetFactories())
            {
                Item i = new Item(p.Key, p.Value);
                serviceType.Properties.Items.Add(i);
                // The first factory becomes the default selection, and a later key equal to the
                // edited service's TypePath overrides it; with factories A, B, C and a service of
                // type B, A is selected and then replaced by B.
                if (serviceType.SelectedItem == null || (service != null && p.Key == service.TypePath))
                {
                    serviceType.SelectedItem = i;
                }
            }
            // Starts the walk at the root group so every connection in every nested group is
            // listed.
            AddConnections((Global.ConnHierarchy.Root as ConnGroupNode));
        }

        /// <summary>
        /// Depth-first walk: groups recurse and leaves are appended, so the list keeps the
        /// hierarchy's order with groups flattened away.
        /// </summary>
        private void AddConnections(ConnGroupNode connGroupNode)
        {
            for (int i = 0; i < connGroupNode.ChildCount; i++)
            {
                Node node = connGroupNode.Child(i);
                if (node.IsGroup)
                {
                    AddConnections(node as ConnGroupNode);
                }
                else
                {
                    ConnectionItem it = new ConnectionItem(node);
                    // A connection counts as linked when its "Service" extra parameter equals the
                    // service ID in invariant form; a service with ID 7 pre-checks connections
                    // holding "7".
                    if (service != null
                        && it.ConnectOptions.ExtraParameters.ContainsKey("Service")
                        && it.ConnectOptions.ExtraParameters["Service"] == service.ID.ToString(CultureInfo.InvariantCulture))
                    {
                        it.CheckState = CheckState.Checked;
                    }
                    connectionList.Items.Add(it);
                }
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ServicePropertiesForm));
            this.buttonPanelControl = new Quest.Toad.Controls.ButtonPanelControl();
            this.panel = new System.Windows.Forms.Panel();
            this.centerDockPanel = new System.Windows.Forms.Panel();
            this.servicePanel = new System.Windows.Forms.Panel();
            this.typeLabel = new Quest.Toad.Controls.ToadLabel();
            this.serviceType = new DevExpress.XtraEditors.ComboBoxEdit();
            this.collapsibleSplitter = new NJFLib.Controls.CollapsibleSplitter();
            this.panel1 = new System.Windows.Forms.Panel();
            this.connectionList = new DevExpress.XtraEditors.CheckedListBoxControl();
            this.label1 = new System.Windows.Forms.Label();
            this.panel.SuspendLayout();
            this.centerDockPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.serviceType.Properties)).BeginInit();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.connectionList)).BeginInit();
            this.SuspendLayout();
            // 
            // buttonPanelControl
            // 
            this.buttonPanelControl.ButtonDistance = 8;
            this.buttonPanelControl.ButtonMargin = 4;
            this.buttonPanelControl.ButtonType = Quest.Toad.Controls.ButtonPanelType.OkCancelHelp;
            this.buttonPanelControl.DefaultResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.buttonPanelControl, "buttonPanelControl");
            this.buttonPanelControl.DrawSeparator = true;
            this.buttonPanelControl.Expanded = false;
            this.helpTopicProvider.SetHelpFile(this.buttonPanelControl, "");
            this.helpTopicProvider.SetHelpTopic(this.buttonPanelControl, "");
            this.buttonPanelControl.Name = "buttonPanelControl";
            this.buttonPanelControl.OKButtonClick += new System.EventHandler(this.buttonPanelControl_OKButtonClick);
            this.buttonPanelControl.CancelButtonClick += new System.EventHandler(this.buttonPanelControl_CancelButtonClick);
            // 
            // panel
            // 
            this.panel.Controls.Add(this.centerDockPanel);
            this.panel.Controls.Add(this.collapsibleSplitter);
            this.panel.Controls.Add(this.panel1);
            resources.ApplyResources(this.panel, "panel");
            this.helpTopicProvider.SetHelpFile(this.panel, "");
            this.helpTopicProvider.SetHelpTopic(this.panel, "");
            this.panel.Name = "panel";
            // 
            // centerDockPanel
            // 
            this.centerDockPanel.Controls.Add(this.servicePanel);
            this.centerDockPanel.Controls.Add(this.typeLabel);
            this.centerDockPanel.Controls.Add(this.serviceType);
            resources.ApplyResources(this.centerDockPanel, "centerDockPanel");
            this.helpTopicProvider.SetHelpFile(this.centerDockPanel, "");
            this.helpTopicProvider.SetHelpTopic(this.centerDockPanel, "");
            this.centerDockPanel.Name = "centerDockPanel";
            // 
            // servicePanel
            // 
            resources.ApplyResources(this.servicePanel, "servicePanel");
            this.helpTopicProvider.SetHelpFile(this.servicePanel, "");
            this.helpTopicProvider.SetHelpTopic(this.servicePanel, "");
            this.servicePanel.Name = "servicePanel";
            // 
            // typeLabel
            // 
            resources.ApplyResources(this.typeLabel, "typeLabel");
            this.helpTopicProvider.SetHelpFile(this.typeLabel, "");
            this.helpTopicProvider.SetHelpTopic(this.typeLabel, "");
            this.typeLabel.Name = "typeLabel";
            // 
            // serviceType
            // 
            resources.ApplyResources(this.serviceType, "serviceType");
            this.helpTopicProvider.SetHelpFile(this.serviceType, "");
            this.helpTopicProvider.SetHelpTopic(this.serviceType, "");
            this.serviceType.Name = "serviceType";
            this.serviceType.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.serviceType.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.serviceType.SelectedIndexChanged += new System.EventHandler(this.serviceType_SelectedIndexChanged);
            // 
            // collapsibleSplitter
            // 
            this.collapsibleSplitter.AnimationDelay = 20;
            this.collapsibleSplitter.AnimationStep = 20;
            this.collapsibleSplitter.BorderStyle3D = System.Windows.Forms.Border3DStyle.Flat;
            this.collapsibleSplitter.ControlToHide = this.panel1;
            resources.ApplyResources(this.collapsibleSplitter, "collapsibleSplitter");
            this.collapsibleSplitter.ExpandParentForm = false;
            this.helpTopicProvider.SetHelpFile(this.collapsibleSplitter, "");
            this.helpTopicProvider.SetHelpTopic(this.collapsibleSplitter, "");
            this.collapsibleSplitter.HotColor = System.Drawing.Color.Lavender;
            this.collapsibleSplitter.Name = "collapsibleSplitter";
            this.collapsibleSplitter.TabStop = false;
            this.collapsibleSplitter.UseAnimations = false;
            this.collapsibleSplitter.VisualStyle = NJFLib.Controls.VisualStyles.XP;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.connectionList);
            this.panel1.Controls.Add(this.label1);
            resources.ApplyResources(this.panel1, "panel1");
            this.helpTopicProvider.SetHelpFile(this.panel1, "");
            this.helpTopicProvider.SetHelpTopic(this.panel1, "");
            this.panel1.Name = "panel1";
            // 
            // connectionList
            // 
            resources.ApplyResources(this.connectionList, "connectionList");
            this.helpTopicProvider.SetHelpFile(this.connectionList, "");
            this.helpTopicProvider.SetHelpTopic(this.connectionList, "");
            this.connectionList.Name = "connectionList";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.helpTopicProvider.SetHelpFile(this.label1, "");
            this.helpTopicProvider.SetHelpTopic(this.label1, "");
            this.label1.Name = "label1";
            // 
            // ServicePropertiesForm
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.panel);
            this.Controls.Add(this.buttonPanelControl);
            this.helpTopicProvider.SetHelpFile(this, "");
            this.helpTopicProvider.SetHelpTopic(this, "Service_Manager\\Defining_Service_Properties.htm");
            this.Name = "ServicePropertiesForm";
            this.panel.ResumeLayout(false);
            this.centerDockPanel.ResumeLayout(false);
            this.centerDockPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.serviceType.Properties)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.connectionList)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Builds the control for a type only on its first selection and reuses it afterwards.
        /// </summary>
        private void serviceType_SelectedIndexChanged(object sender, EventArgs e)
        {
            Item i = serviceType.SelectedItem as Item;
            if (i != null)
            {
                Control c;
                if (!controls.ContainsKey(i.Type))
                {
                    IServiceFactory f = ServiceManager.GetFactory(i.Type);
                    // Only the edited service's own type gets its stored definition; any other
                    // type starts from a null definition.
                    if (service != null && i.Type == service.TypePath)
                    {
                        c = f.GetServiceDefinitionControl(service.ServiceDefinition);
                    }
                    else
                    {
                        c = f.GetServiceDefinitionControl(null);
                    }
                    c.Parent = servicePanel;
                    c.Dock = DockStyle.Fill;
                    controls[i.Type] = c;
                }
                else
                {
                    c = controls[i.Type];
                }
                // All cached controls fill servicePanel, so bringing this one to the front is what
                // shows it over the others.
                c.BringToFront();
            }
        }

        /// <summary>
        /// Closes the dialog without touching the service list or any connection.
        /// </summary>
        private void buttonPanelControl_CancelButtonClick(object sender, EventArgs e)
        {
            base.Dispose();
        }

        private void buttonPanelControl_OKButtonClick(object sender, EventArgs e)
        {
            try
            {
                //Remove the old item from our list
                int index = -1;
                // The old entry is removed first and its index kept, so the rebuilt service can
                // take the same slot.
                if (service != null)
                {
                    index = ServiceManager.Instance.Services.IndexOf(service);
                    if (index >= 0)
                    {
                        ServiceManager.Instance.Services.RemoveAt(index);
                    }
                }
                //Create the service XML
                XmlDocument doc = new XmlDocument();
                XmlElement root = doc.CreateElement("Service");
                doc.AppendChild(root);
                Item i = serviceType.SelectedItem as Item;
                IServiceFactory f = ServiceManager.GetFactory(i.Type);
                root.SetAttribute("Type", i.Type);
                // When the factory returns false, the removed entry goes back into its slot and
                // the dialog stays open without saving.
                if (f.CreateServiceXml(controls[i.Type], root))
                {
                    //Set the ID of the item
                    int id = ServiceManager.Instance.GetNextID();
                    // A fresh ID is taken even when editing, so links to the old ID must be
                    // rewritten below.
                    root.SetAttribute("ID", id.ToString(CultureInfo.InvariantCulture));
                    //Create the service
                    foreach (ConnectionItem ci in connectionList.Items)
                    {
                        string idStr = id.ToString(CultureInfo.InvariantCulture);
                        if (ci.CheckState == CheckState.Checked)
                        {
                            ci.ConnectOptions.ExtraParameters["Service"] = idStr;
                        }
                        else if (service != null && ci.ConnectOptions.ExtraParameters.ContainsKey("Service"))
                        {
                            if (ci.ConnectOptions.ExtraParameters["Service"] == service.ID.ToString(CultureInfo.InvariantCulture))
                            {
                                ci.ConnectOptions.ExtraParameters.Remove("Service");
                            }
                        }
                    }
                    // The stored XML is the whole document, so it carries the Type and ID
                    // attributes along with the factory's content.
                    Service s = new Service(i.Type, f.CreateService(root), doc.InnerXml, id);
                    if (index >= 0)
                    {
                        ServiceManager.Instance.Services.Insert(index, s);
                    }
                    else
                    {
                        ServiceManager.Instance.Services.Add(s);
                    }
                }
                else
                {
                    if (index >= 0)
                    {
                        ServiceManager.Instance.Services.Insert(index, service);
                    }
                    // Returning here skips saving and leaves the dialog open.
                    return;
                }
                //Save the services
                ServiceManager.Instance.SaveServices();
                //Dispose of the dialog
                base.Dispose();
            }
            catch (Exception exc)
            {
                // Any failure is reported to the user and the dialog stays open.
                NotificationManager.Exception(this, new InformationException(SystemIcons.Error, Global.GetString(typeof(ServicePropertiesForm), "Encountered errors saving the service"), exc));
            }
        }

        /// <summary>
        /// List entry captioned with the connection's short description; it keeps the connection's
        /// options so OK can change their extra parameters.
        /// </summary>
        private sealed class ConnectionItem : DevExpress.XtraEditors.Controls.CheckedListBoxItem
        {
            public ConnectMediator ConnectOptions;
            public ConnectionItem(Node options)
                : base(options.ConnectOptions.DescriptionShort)
            {
                ConnectOptions = options.ConnectOptions;
            }
        }

        /// <summary>
        /// Combo entry pairing a factory key with its display name; ToString returns the name,
        /// which is what the combo shows.
        /// </summary>
        private sealed class Item
        {
            public string Type;
            string name;
            public Item(string type, string name)
            {
                Type = type;
                this.name = name;
            }

            public override string ToString()
            {
                return name;
            }
        }
    }
}
