// Stand-in for Windows Workflow Foundation 3 (System.Workflow.ComponentModel.Design): the
// workflow designer's types as plain holders. A designer keeps its activity, bounds and verbs; the
// loader is the designer-loader base the script loader derives from. The root designer's view is a plain list
// of the workflow's activities in order: its selection feeds the selection service, a toolbox item
// dropped on it is inserted into the workflow, its keys go to the message filters and a double
// click to the activity's designer.
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Printing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;

namespace System.Workflow.ComponentModel.Design
{
    public class ActivityDesigner : IDesigner
    {
        IComponent IDesigner.Component => Activity;
        DesignerVerbCollection IDesigner.Verbs => Verbs;
        void IDesigner.DoDefaultAction() { }
        void IDesigner.Initialize(IComponent component) => Initialize((Activity)component);
        Point location;
        Size size = new Size(90, 50);
        public Activity Activity { get; private set; }
        public Rectangle Bounds => new Rectangle(location, size);
        public virtual Point Location { get => location; set => location = value; }
        public virtual Size Size { get => size; set => size = value; }
        public virtual Image Image { get; protected set; }
        public virtual string Text { get; protected set; }
        public CompositeActivityDesigner ParentDesigner { get; internal set; }
        protected virtual ActivityDesignerVerbCollection Verbs => new ActivityDesignerVerbCollection();
        internal void DoInitialize(Activity activity) => Initialize(activity);
        protected virtual void Initialize(Activity activity)
        {
            Activity = activity;
            Text = activity?.Name;
        }
        protected object GetService(Type serviceType) => Activity?.Site?.GetService(serviceType);
        public virtual bool CanBeParentedTo(CompositeActivityDesigner parentActivityDesigner) => true;
        protected virtual Size OnLayoutSize(ActivityDesignerLayoutEventArgs e) => size;
        protected virtual void OnPaint(ActivityDesignerPaintEventArgs e) { }
        protected virtual void OnMouseDoubleClick(MouseEventArgs e) { }
        internal void DoubleClick(MouseEventArgs e) => OnMouseDoubleClick(e);
        protected virtual void OnMouseEnter(MouseEventArgs e) { }
        protected virtual void OnMouseHover(MouseEventArgs e) { }
        protected virtual void OnMouseMove(MouseEventArgs e) { }
        /// <summary>
        /// Does nothing in this stub; in Workflow Foundation it makes the view lay the designers
        /// out again.
        /// </summary>
        protected void PerformLayout() { }
        protected string InfoTip { get; private set; }
        /// <summary>
        /// The tip is only stored in InfoTip here; Workflow Foundation shows it as a tooltip over
        /// the designer.
        /// </summary>
        protected void ShowInfoTip(string infoTip) => InfoTip = infoTip;
        protected void ShowInfoTip(string title, string infoTip) => InfoTip = title + ": " + infoTip;
        public void Dispose() { }
    }

    public abstract class CompositeActivityDesigner : ActivityDesigner
    {
        /// <summary>
        /// Always empty in this stub, while Workflow Foundation gives the designers of the
        /// contained activities; the three Can checks below answer true without looking at their
        /// arguments.
        /// </summary>
        public virtual ReadOnlyCollection<ActivityDesigner> ContainedDesigners => new List<ActivityDesigner>().AsReadOnly();
        public virtual bool CanInsertActivities(HitTestInfo insertLocation, ReadOnlyCollection<Activity> activitiesToInsert) => true;
        public virtual bool CanMoveActivities(HitTestInfo moveLocation, ReadOnlyCollection<Activity> activitiesToMove) => true;
        public virtual bool CanRemoveActivities(ReadOnlyCollection<Activity> activitiesToRemove) => true;
    }

    public abstract class StructuredCompositeActivityDesigner : CompositeActivityDesigner
    {
        public virtual ReadOnlyCollection<DesignerView> Views => new List<DesignerView> { new DesignerView(1, "View", null) }.AsReadOnly();
        protected virtual void OnViewChanged(DesignerView view) { }
    }

    public class SequentialActivityDesigner : StructuredCompositeActivityDesigner { }

    public class ParallelActivityDesigner : StructuredCompositeActivityDesigner
    {
        protected virtual CompositeActivity OnCreateNewBranch() => null;
    }

    public class SequentialWorkflowHeaderFooter
    {
        /// <summary>
        /// Both arguments are ignored here; in Workflow Foundation the header or footer belongs to
        /// the given root designer.
        /// </summary>
        public SequentialWorkflowHeaderFooter(SequentialWorkflowRootDesigner parent, bool isHeader) { }
        public virtual string Text { get; set; }
        public virtual Image Image { get; set; }
    }

    public class SequentialWorkflowRootDesigner : SequentialActivityDesigner, IRootDesigner, IToolboxUser
    {
        SequentialWorkflowHeaderFooter header;
        WorkflowView view;
        protected virtual SequentialWorkflowHeaderFooter Header => header ?? (header = new SequentialWorkflowHeaderFooter(this, true));
        protected virtual Rectangle ImageRectangle => Rectangle.Empty;
        internal string HeaderText => Header?.Text;
        ViewTechnology[] IRootDesigner.SupportedTechnologies => new[] { ViewTechnology.Default };
        object IRootDesigner.GetView(ViewTechnology technology) => view ?? (view = new WorkflowView(Activity.Site) { RootDesigner = this });
        bool IToolboxUser.GetToolSupported(ToolboxItem tool) => true;
        void IToolboxUser.ToolPicked(ToolboxItem tool) => ((WorkflowView)((IRootDesigner)this).GetView(ViewTechnology.Default)).Insert(tool, -1);
    }

    public class DesignerView
    {
        public DesignerView(int viewId, string text, Image image) { ViewId = viewId; Text = text; Image = image; }
        public int ViewId { get; }
        public string Text { get; }
        public Image Image { get; }
    }

    public class HitTestInfo
    {
        public HitTestInfo(ActivityDesigner designer) { AssociatedDesigner = designer; }
        public ActivityDesigner AssociatedDesigner { get; }
    }

    public class ConnectorHitTestInfo : HitTestInfo
    {
        public ConnectorHitTestInfo(CompositeActivityDesigner compositeActivityDesigner, int connector) : base(compositeActivityDesigner) { MapToIndex = connector; }
        public int MapToIndex { get; }
    }

    public class ActivityDesignerLayoutEventArgs : EventArgs
    {
        public ActivityDesignerLayoutEventArgs(Graphics graphics) { Graphics = graphics; }
        public Graphics Graphics { get; }
    }

    public class ActivityDesignerPaintEventArgs : EventArgs
    {
        public ActivityDesignerPaintEventArgs(Graphics graphics) { Graphics = graphics; }
        public Graphics Graphics { get; }
    }

    public enum DesignerVerbGroup { General, View, Edit, Options, Actions, Misc }

    public class ActivityDesignerVerb : DesignerVerb
    {
        public ActivityDesignerVerb(ActivityDesigner activityDesigner, DesignerVerbGroup verbGroup, string text, EventHandler invokeHandler)
            : base(text, invokeHandler) { ActivityDesigner = activityDesigner; Group = verbGroup; }
        public ActivityDesigner ActivityDesigner { get; }
        public DesignerVerbGroup Group { get; }
    }

    public sealed class ActivityDesignerVerbCollection : DesignerVerbCollection
    {
        public ActivityDesignerVerbCollection() { }
    }

    public abstract class DesignerTheme
    {
        /// <summary>
        /// The theme is ignored here; Workflow Foundation keeps it as the containing theme.
        /// </summary>
        protected DesignerTheme(WorkflowTheme theme) { }
    }

    public class ActivityDesignerTheme : DesignerTheme
    {
        public ActivityDesignerTheme(WorkflowTheme theme) : base(theme) { }
        public virtual Color ForeColor { get; set; }
        public virtual Color BorderColor { get; set; }
        public virtual Color BackColorStart { get; set; }
        public virtual Color BackColorEnd { get; set; }
    }

    public class CompositeDesignerTheme : ActivityDesignerTheme
    {
        public CompositeDesignerTheme(WorkflowTheme theme) : base(theme) { }
    }

    public class WorkflowTheme { }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityDesignerThemeAttribute : Attribute
    {
        public ActivityDesignerThemeAttribute(Type designerThemeType) { DesignerThemeType = designerThemeType; }
        public Type DesignerThemeType { get; }
    }

    public class ActivityToolboxItem : ToolboxItem
    {
        public ActivityToolboxItem() { }
        public ActivityToolboxItem(Type type) : base(type) { }
        protected override IComponent[] CreateComponentsCore(IDesignerHost host)
        {
            var type = host?.GetType(TypeName) ?? Type.GetType(TypeName + ", " + AssemblyName);
            return type == null ? new IComponent[0] : new IComponent[] { (IComponent)Activator.CreateInstance(type) };
        }
    }

    public class DesignerAction
    {
        public DesignerAction(ActivityDesigner activityDesigner, int actionId, string text) { ActivityDesigner = activityDesigner; ActionId = actionId; Text = text; }
        public ActivityDesigner ActivityDesigner { get; }
        public int ActionId { get; }
        public string Text { get; }
    }

    public interface IExtendedUIService
    {
        DialogResult AddWebReference(out Uri url, out Type proxyClass);
        Uri GetUrlForProxyClass(Type proxyClass);
        Type GetProxyClassForUrl(Uri url);
        void AddDesignerActions(DesignerAction[] actions);
        void RemoveDesignerActions();
        bool NavigateToProperty(string propName);
        ITypeDescriptorContext GetSelectedPropertyContext();
        void ShowToolsOptions();
        Dictionary<string, Type> GetXsdProjectItemsInfo();
        void AddAssemblyReference(AssemblyName assemblyName);
    }

    public interface IIdentifierCreationService
    {
        void ValidateIdentifier(Activity activity, string identifier);
        void EnsureUniqueIdentifiers(CompositeActivity parentActivity, ICollection childActivities);
    }

    public interface IMemberCreationService
    {
        void CreateField(string className, string fieldName, Type fieldType, Type[] genericParameterTypes, System.CodeDom.MemberAttributes attributes, System.CodeDom.CodeSnippetExpression initializationExpression, bool overwriteExisting);
        void CreateProperty(string className, string propertyName, Type propertyType, Compiler.AttributeInfo[] attributes, bool emitDependencyProperty, bool isMetaProperty, bool isAttached, Type ownerType, bool isReadOnly);
        void CreateEvent(string className, string eventName, Type eventType, Compiler.AttributeInfo[] attributes, bool emitDependencyProperty);
        void UpdateTypeName(string oldClassName, string newClassName);
        void UpdateBaseType(string className, Type baseType);
        void UpdateProperty(string className, string oldPropertyName, Type oldPropertyType, string newPropertyName, Type newPropertyType, Compiler.AttributeInfo[] attributes, bool emitDependencyProperty, bool isMetaProperty);
        void UpdateEvent(string className, string oldEventName, Type oldEventType, string newEventName, Type newEventType, Compiler.AttributeInfo[] attributes, bool emitDependencyProperty, bool isMetaProperty);
        void RemoveProperty(string className, string propertyName, Type propertyType);
        void RemoveEvent(string className, string eventName, Type eventType);
        void ShowCode(Activity activity, string methodName, Type delegateType);
        void ShowCode();
    }

    public class WorkflowMenuCommands : StandardCommands
    {
        static readonly Guid Group = new Guid("5f1c3c8d-60f1-4b98-b85b-8679f97e8eac");
        public static readonly CommandID CopyToClipboard = new CommandID(Group, 1), DefaultFilter = new CommandID(Group, 2),
            DesignerActionsMenu = new CommandID(Group, 3), Enable = new CommandID(Group, 4), PageLayoutMenu = new CommandID(Group, 5),
            PageSetup = new CommandID(Group, 6), Pan = new CommandID(Group, 7), PanMenu = new CommandID(Group, 8),
            Print = new CommandID(Group, 9), PrintPreview = new CommandID(Group, 10), SelectionMenu = new CommandID(Group, 11),
            ShowAll = new CommandID(Group, 12), Zoom100Mode = new CommandID(Group, 13), Zoom150Mode = new CommandID(Group, 14),
            Zoom200Mode = new CommandID(Group, 15), Zoom300Mode = new CommandID(Group, 16), Zoom400Mode = new CommandID(Group, 17),
            Zoom50Mode = new CommandID(Group, 18), Zoom75Mode = new CommandID(Group, 19), ZoomIn = new CommandID(Group, 20),
            ZoomMenu = new CommandID(Group, 21), ZoomOut = new CommandID(Group, 22);
    }

    public class WorkflowPageSetupDialog : Form
    {
        /// <summary>
        /// The service provider is ignored and the form has no controls, unlike the Workflow
        /// Foundation dialog, which edits the page settings used to print the workflow.
        /// </summary>
        public WorkflowPageSetupDialog(IServiceProvider serviceProvider) { Text = "Page Setup"; }
    }

    /// <summary>
    /// Unlike the Workflow Foundation view, which draws the designers on a canvas, this one is a
    /// ListBox of indented activity names under a header label; Zoom and PrintDocument are only
    /// held, and nothing is drawn or printed. Item i of the list shows rows[i], and Fill rebuilds
    /// both together. The filling flag keeps the list's own index change, made while refilling or
    /// mirroring the selection service, from being sent back to that service.
    /// </summary>
    public class WorkflowView : UserControl, IServiceProvider
    {
        readonly IServiceProvider serviceProvider;
        readonly ListBox list = new ListBox { Dock = DockStyle.Fill, IntegralHeight = false, AllowDrop = true };
        readonly Label header = new Label { Dock = DockStyle.Top, Height = 24, TextAlign = ContentAlignment.MiddleLeft };
        readonly List<WorkflowDesignerMessageFilter> filters = new List<WorkflowDesignerMessageFilter>();
        readonly List<Activity> rows = new List<Activity>();
        ActivityDesigner rootDesigner;
        bool filling;
        public WorkflowView() { }
        public WorkflowView(IServiceProvider serviceProvider)
        {
            this.serviceProvider = serviceProvider;
            Controls.Add(list);
            Controls.Add(header);
            list.SelectedIndexChanged += (s, e) => { if (!filling && list.SelectedIndex >= 0) Selection?.SetSelectedComponents(new object[] { rows[list.SelectedIndex] }, SelectionTypes.Replace); };
            list.MouseDoubleClick += (s, e) => { int row = list.IndexFromPoint(e.Location); if (row >= 0) ((serviceProvider.GetService(typeof(IDesignerHost)) as IDesignerHost)?.GetDesigner(rows[row]) as ActivityDesigner)?.DoubleClick(e); };
            list.KeyDown += (s, e) => { foreach (var filter in filters) if (filter.OnKeyDown(e)) { e.Handled = true; break; } };
            // A right click selects the row and shows its designer's verbs.
            list.MouseUp += (s, e) =>
            {
                int row = list.IndexFromPoint(e.Location);
                if (e.Button != MouseButtons.Right || row < 0) return;
                list.SelectedIndex = row;
                var menu = new ContextMenuStrip();
                foreach (DesignerVerb verb in ((serviceProvider.GetService(typeof(IDesignerHost)) as IDesignerHost)?.GetDesigner(rows[row]))?.Verbs ?? new DesignerVerbCollection())
                    menu.Items.Add(verb.Text, null, (o, a) => verb.Invoke());
                if (menu.Items.Count > 0) menu.Show(list, e.Location);
            };
            list.DragOver += (s, e) => e.Effect = ToolboxItemOf(e.Data) != null ? DragDropEffects.Copy : DragDropEffects.None;
            list.DragDrop += (s, e) => { var item = ToolboxItemOf(e.Data); if (item != null) Insert(item, list.IndexFromPoint(list.PointToClient(new Point(e.X, e.Y)))); };
            if (serviceProvider.GetService(typeof(IComponentChangeService)) is IComponentChangeService changes)
            {
                changes.ComponentAdded += (s, e) => Fill();
                changes.ComponentRemoved += (s, e) => Fill();
                changes.ComponentChanged += (s, e) => Fill();
                changes.ComponentRename += (s, e) => Fill();
            }
            if (Selection != null) Selection.SelectionChanged += (s, e) => ShowSelection();
        }
        object IServiceProvider.GetService(Type serviceType) => serviceProvider?.GetService(serviceType) ?? GetService(serviceType);
        public ActivityDesigner RootDesigner { get => rootDesigner; set { rootDesigner = value; Fill(); } }
        public int Zoom { get; set; } = 100;
        public PrintDocument PrintDocument { get; } = new PrintDocument();
        /// <summary>
        /// Only OnKeyDown reaches a filter here, while Workflow Foundation also passes filters
        /// mouse, paint and other messages; the newest filter is asked first, and the first that
        /// handles a key stops the rest.
        /// </summary>
        public void AddDesignerMessageFilter(WorkflowDesignerMessageFilter filter) { filter.SetParent(this); filters.Insert(0, filter); }
        ISelectionService Selection => serviceProvider?.GetService(typeof(ISelectionService)) as ISelectionService;

        ToolboxItem ToolboxItemOf(IDataObject data) =>
            (serviceProvider.GetService(typeof(IToolboxService)) as IToolboxService)?.DeserializeToolboxItem(data, serviceProvider.GetService(typeof(IDesignerHost)) as IDesignerHost);

        // The item's activities go after the top-level activity of the given row (at the end without one), named uniquely, sited and selected.
        internal void Insert(ToolboxItem item, int row)
        {
            var host = (IDesignerHost)serviceProvider.GetService(typeof(IDesignerHost));
            var root = (CompositeActivity)rootDesigner.Activity;
            Activity at = row >= 0 && row < rows.Count ? rows[row] : null;
            while (at != null && at.Parent != root) at = at.Parent;
            int index = at != null ? root.Activities.IndexOf(at) + 1 : root.Activities.Count;
            foreach (Activity activity in item.CreateComponents(host))
            {
                (serviceProvider.GetService(typeof(IIdentifierCreationService)) as IIdentifierCreationService)?.EnsureUniqueIdentifiers(root, new List<Activity> { activity });
                root.Activities.Insert(index++, activity);
                host.Container.Add(activity);
                Selection?.SetSelectedComponents(new object[] { activity }, SelectionTypes.Replace);
            }
        }

        // One row an activity, in workflow order, nested ones indented under their parent.
        void Fill()
        {
            if (IsDisposed || rootDesigner?.Activity == null) return;
            filling = true;
            header.Text = (rootDesigner as SequentialWorkflowRootDesigner)?.HeaderText ?? rootDesigner.Activity.Name;
            rows.Clear();
            list.Items.Clear();
            AddRows(rootDesigner.Activity as CompositeActivity, 0);
            filling = false;
            ShowSelection();
        }

        void AddRows(CompositeActivity parent, int depth)
        {
            if (parent == null) return;
            foreach (Activity activity in parent.Activities)
            {
                rows.Add(activity);
                list.Items.Add(new string(' ', 4 * depth) + activity.Name + (activity.Enabled ? "" : " (disabled)"));
                AddRows(activity as CompositeActivity, depth + 1);
            }
        }

        void ShowSelection()
        {
            if (IsDisposed || filling) return;
            filling = true;
            list.SelectedIndex = rows.IndexOf(Selection?.PrimarySelection as Activity);
            filling = false;
        }
    }

    public abstract class WorkflowDesignerMessageFilter : IDisposable
    {
        protected WorkflowView ParentView { get; private set; }
        internal void SetParent(WorkflowView view) => ParentView = view;
        protected internal virtual bool OnKeyDown(KeyEventArgs eventArgs) => false;
        public void Dispose() { }
    }

    public abstract class WorkflowDesignerLoader : BasicDesignerLoader
    {
        public abstract string FileName { get; }
        public abstract TextReader GetFileReader(string filePath);
        public abstract TextWriter GetFileWriter(string filePath);
        protected override void Initialize() => base.Initialize();
        protected override void PerformLoad(IDesignerSerializationManager serializationManager) { }
        protected override void PerformFlush(IDesignerSerializationManager serializationManager) { }
        protected override void OnEndLoad(bool successful, ICollection errors) => base.OnEndLoad(successful, errors);
        public override void Flush() => base.Flush();
        public override void Dispose() => base.Dispose();
        /// <summary>
        /// Nothing is read here and no errors are given; Workflow Foundation applies the layout XML
        /// to the designers and lists what failed.
        /// </summary>
        protected void LoadDesignerLayout(XmlReader layoutReader, out IList layoutLoadErrors) => layoutLoadErrors = new ArrayList();
        public void RemoveActivityFromDesigner(Activity activity)
        {
            var host = (IDesignerHost)LoaderHost;
            if (activity.Site != null) host?.DestroyComponent(activity);
        }
    }
}
