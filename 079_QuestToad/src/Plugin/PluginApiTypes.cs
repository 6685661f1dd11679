using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml;

using Quest.Toad.Controls;
using Quest.Toad.Exceptions;
using Quest.Toad.Gui.Confirmations;
using Quest.Toad.Plugin;
using Quest.Toad.Processing;
using Quest.Toad.Trl;

namespace Quest.Toad.Plugin
{
    /// <summary>
    /// The purpose for this class is to avoid to have to change all plugins if the argument
    /// list for the Confirmation.Show method is changed. This way the argument list can be
    /// changed later without invalidating all plugins.
    /// </summary>
    public sealed class ConfirmationForm
    {
        public static DialogResult Show( string text, params ConfParam[] parameters )
        {
            return PluginImplementation.ConfirmationShow( text, parameters );
        }

        /// <summary>
        /// This is the way a ConfirmationForm should be called.
        /// </summary>
        public static DialogResult Show( Enum confirmation, ConfirmationButtons buttons,
            DialogResult defaultButton, Icon icon, string caption, string text, string helpTopic,
            Control extraControl )
        {
            return PluginImplementation.ConfirmationShow(
                text,
                new ConfParam[]{
                    new ConfButtons(defaultButton,buttons),
                    new ConfIcon(icon),
                    new ConfCaption(caption),
                    new ConfIdentifier(confirmation),
                    new ConfHelp(helpTopic),
                    new ConfExtra(extraControl)
                } );
        }

        public static DialogResult Show( Enum confirmation, ConfirmationButtons buttons,
            Icon icon, string caption, string text, string helpTopic,
            Control extraControl )
        {
            return Show(confirmation,buttons,DialogResult.None,icon,caption,text,helpTopic,extraControl );
        }

        public static DialogResult Show( Enum confirmation, ConfirmationButtons buttons,
            Icon icon, string caption, string text, string helpTopic, string extraMessage )
        {
            return PluginImplementation.ConfirmationShow(
                text,
                new ConfParam[]{
                    new ConfIdentifier(confirmation),
                    new ConfButtons(buttons),
                    new ConfIcon(icon),
                    new ConfCaption(caption),
                    new ConfHelp(helpTopic),
                    new ConfExtra(extraMessage)
                } );
        }

        public static DialogResult Show( Enum confirmation, ConfirmationButtons buttons,
            Icon icon, string caption, string text, string helpTopic )
        {
            return Show( confirmation, buttons, icon, caption, text, helpTopic, (Control)null );
        }

        public static DialogResult Show( Enum confirmation, ConfirmationButtons buttons,
            Icon icon, string caption, string text )
        {
            return Show( confirmation, buttons, icon, caption, text, null, (Control)null );
        }

        public static DialogResult Show( Enum confirmation, Icon icon,
            string caption, string text, string helpTopic )
        {
            return Show( confirmation, ConfirmationButtons.Ok, icon, caption, text, helpTopic, (Control)null );
        }

        public static DialogResult Show( Enum confirmation, Icon icon,
            string caption, string text )
        {
            return Show( confirmation, ConfirmationButtons.Ok, icon, caption, text, null, (Control)null );
        }

        public static DialogResult Show( Enum confirmation,
            string caption, string text )
        {
            return Show( confirmation, ConfirmationButtons.Ok, SystemIcons.Information, caption, text, null );
        }

        public static DialogResult Show( Enum confirmation,
            string caption, string text, string helpTopic )
        {
            return Show( confirmation, ConfirmationButtons.Ok, SystemIcons.Information, caption, text, helpTopic );
        }

        public static DialogResult Show( Enum confirmation, ConfirmationButtons buttons,
            string caption, string text )
        {
            return Show( confirmation, buttons, SystemIcons.Information, caption, text, null );
        }

        public static DialogResult Show( ConfirmationButtons buttons,
            string caption, string text )
        {
            return Show( null, buttons, SystemIcons.Information, caption, text, null );
        }

        public static DialogResult Show( ConfirmationButtons buttons,
            string caption, string text, string helpTopic )
        {
            return Show( null, buttons, SystemIcons.Information, caption, text, helpTopic );
        }

        public static DialogResult Show( ConfirmationButtons buttons, Icon icon, string caption, string text )
        {
            return Show( null, buttons, icon, caption, text, null );
        }

        public static DialogResult Show( ConfirmationButtons buttons, Icon icon,
            string caption, string text, string helpTopic )
        {
            return Show( null, buttons, icon, caption, text, helpTopic );
        }

        public static DialogResult Show( string caption, string text )
        {
            return Show( null, ConfirmationButtons.Ok, SystemIcons.Information, caption, text, null );
        }

        public static DialogResult Show( string text )
        {
            return Show( null, ConfirmationButtons.Ok, SystemIcons.Information, Plugin.ApplicationTitle, text, null );
        }

        public static DialogResult Show( Icon icon, string text )
        {
            return Show( null, ConfirmationButtons.Ok, icon, Plugin.ApplicationTitle, text, null );
        }       
        
        public static DialogResult Show( string caption, string text, string helpTopic )
        {
            return Show( null, ConfirmationButtons.Ok, SystemIcons.Information, caption, text, helpTopic );
        }

        public static DialogResult Show( ConfButtons buttons, Icon icon, string caption,
            string text, string helpTopic )
        {
            return PluginImplementation.ConfirmationShow(
                text,
                new ConfParam[]{
                    buttons,
                    new ConfIcon(icon),
                    new ConfCaption(caption),
                    new ConfHelp(helpTopic)
                } );
        }
    }
}
namespace Quest.Toad.Gui.Confirmations
{
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    // This class was auto-generated by the StronglyTypedResourceBuilder
    // class via a tool like ResGen or Visual Studio.
    // To add or remove a member, edit your .ResX file then rerun ResGen
    // with the /str option, or rebuild your VS project.
    [GeneratedCodeAttribute( "System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0" )]
    [DebuggerNonUserCodeAttribute()]
    internal class ConfirmationResources
    {
        private static System.Resources.ResourceManager resourceMan;
        private static System.Globalization.CultureInfo resourceCulture;
        
        internal ConfirmationResources()
        {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [EditorBrowsableAttribute( EditorBrowsableState.Advanced )]
        internal static System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if( object.ReferenceEquals( resourceMan, null ) )
                {
                    System.Resources.ResourceManager temp = new System.Resources.ResourceManager( "Quest.Toad.Gui.Confirmations.ConfirmationResources", typeof(ConfirmationResources).Assembly );
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [EditorBrowsableAttribute( EditorBrowsableState.Advanced )]
        internal static CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Abort.
        /// </summary>
        internal static string Abort
        {
            get
            {
                return ResourceManager.GetString( "Abort", resourceCulture );
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to &amp;Apply.
        /// </summary>
        internal static string Apply
        {
            get
            {
                return ResourceManager.GetString( "Apply", resourceCulture );
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Cancel.
        /// </summary>
        internal static string Cancel
        {
            get
            {
                return ResourceManager.GetString( "Cancel", resourceCulture );
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to &amp;No.
        /// </summary>
        internal static string No
        {
            get
            {
                return ResourceManager.GetString( "No", resourceCulture );
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to OK.
        /// </summary>
        internal static string OK
        {
            get
            {
                return ResourceManager.GetString( "OK", resourceCulture );
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Retry.
        /// </summary>
        internal static string Retry
        {
            get
            {
                return ResourceManager.GetString( "Retry", resourceCulture );
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to &amp;Yes.
        /// </summary>
        internal static string Yes
        {
            get
            {
                return ResourceManager.GetString( "Yes", resourceCulture );
            }
        }
    }
}
namespace Quest.Toad.ActionManagement 
{
    public sealed class ActionInvoker
    {
        private const string ActionLog = "Action.log";
        private ActionEntry action;
        private MethodInfo instanceMethodInfo;
        private MethodInfo actionMethodInfo;
        private MethodInfo emptyMethodInfo;
        private MethodInfo senderMethodInfo;
        private MethodInfo clickMethodInfo;
        private Type actionType;
        private static Assembly toadCoreAssembly;

        internal ActionInvoker( ActionEntry action )
        {
            this.action = action;
        }

        public static void AppendLogEntry( string entry, string extraInfo )
        {
            lock( ActionLog )
            {
                StreamWriter writer;
                try
                {
                    writer = File.AppendText(
                        Path.Combine( Quest.Toad.Plugin.Plugin.ApplicationDataDirectory, ActionLog ) );
                }
                catch( IOException )
                {
                    Thread.Sleep( 100 );
                    try
                    {
                        writer = File.AppendText(
                            Path.Combine( Quest.Toad.Plugin.Plugin.ApplicationDataDirectory, ActionLog ) );
                    }
                    catch( IOException )
                    {
                        return;
                    }
                }
                try
                {
                    writer.Write( "{0}: {1}", DateTime.Now.ToString( CultureInfo.InvariantCulture ), entry );
                    if( !string.IsNullOrEmpty( extraInfo ) )
                    {
                        writer.Write( ' ' );
                        writer.Write( extraInfo );
                    }
                    writer.WriteLine();
                }
                finally
                {
                    writer.Close();
                }
            }
        }

        public object UserInvoke( MethodInfo method, object[] data )
        {
            AppendLogEntry( string.Format( "{0}.{1}", this.action.Module.Name, this.action.ActionID ), null );
            return Invoke( method, data );
        }

        public MethodInfo ClickMethodInfo
        {
            get
            {
                return this.clickMethodInfo;
            }
            set
            {
                this.clickMethodInfo = value;
            }
        }

        public object Invoke( MethodInfo method, object[] data )
        {
            if( method == null )
            {
                throw new BaseException( string.Format( "Delegate not found {0}.{1}.\nAction: {2}.{3}",
                    this.action.InvocationClassName, this.action.InvocationDelegateName,
                    this.action.Module.Name, this.action.ActionID ) );
            }
            try
            {
                return InvokeDirect( method, data );
            }
            catch( Exception ex )
            {
                // The action's own exception is handled as if the method had been called directly,
                // not the reflection wrapper around it.
                Quest.Toad.Plugin.Plugin.Exception( this, ex is TargetInvocationException && ex.InnerException != null ? ex.InnerException : ex );
                return null;
            }
        }

        public object InvokeDirect( MethodInfo method, object[] data )
        {
            if( !method.IsStatic )
            {
                object document = Quest.Toad.Plugin.Plugin.MainForm.ActiveDocument;
                if( document != null && document.GetType() == method.DeclaringType )
                {
                    return method.Invoke( document, data );
                }
                return null;
            }
            return method.Invoke( null, data );
        }

        public object Invoke()
        {
            using( new Busy() )
            {
                if( this.emptyMethodInfo == null )
                {
                    this.emptyMethodInfo = GetInokeMethod( Type.EmptyTypes );
                }
                return UserInvoke( this.emptyMethodInfo, new object[0] );
            }
        }

        public object Invoke( ActionEntry entry )
        {
            using( new Busy() )
            {
                if( this.actionMethodInfo == null )
                {
                    this.actionMethodInfo = GetInokeMethod( new Type[] { typeof( ActionEntry ) } );
                }
                if( this.actionMethodInfo == null )
                {
                    return Invoke();
                }
                return UserInvoke( this.actionMethodInfo, new object[] { entry } );
            }
        }

        public Type ActionType
        {
            get
            {
                if( this.actionType == null )
                {
                    this.actionType = GetActionType( this.action.InvocationClassName );
                }
                return this.actionType;
            }
        }

        static ActionInvoker()
        {
            foreach( Assembly loaded in AppDomain.CurrentDomain.GetAssemblies() )
            {
                if( loaded.GetName().Name == "ToadCore" )
                {
                    toadCoreAssembly = loaded;
                    return;
                }
            }
        }

        public Type GetActionType( string typeName )
        {
            Type type = null;
            Exception lastError = null;
            if( this.action.Signed )
            {
                type = toadCoreAssembly.GetType( typeName );
            }
            if( type == null )
            {
                foreach( PluginAssembly plugin in this.action.Module.AssemblyPaths )
                {
                    Assembly assembly = Quest.Toad.Plugin.Plugin.LoadAssembly( plugin.AssemblyFile );
                    try
                    {
                        Type candidate = assembly.GetType( typeName );
                        if( candidate != null )
                        {
                            if( !PluginImplementation.CheckSignedRequired( assembly ) || this.action.Signed )
                            {
                                type = candidate;
                                break;
                            }
                        }
                    }
                    catch( Exception ex )
                    {
                        lastError = ex;
                    }
                }
            }
            if( type == null )
            {
                throw new BaseException( string.Format( "Assembly {0} does not export class {1}.\nAction: {2}.{3}",
                    this.action.Module.AssemblyPaths.Count > 0 ? this.action.Module.AssemblyPaths[0].ToString() : "",
                    typeName, this.action.Module.Name, this.action.ActionID ), lastError );
            }
            return type;
        }

        public object Invoke( object instance, ITrl[] trls )
        {
            using( new Busy() )
            {
                if( this.instanceMethodInfo == null )
                {
                    this.instanceMethodInfo = GetInokeMethod( new Type[] { typeof( object ), typeof( ITrl[] ) } );
                }
                if( this.instanceMethodInfo == null )
                {
                    return Invoke( this.action );
                }
                return UserInvoke( this.instanceMethodInfo, new object[] { instance, trls } );
            }
        }

        /// <summary>
        /// Calls the action's method that takes the window the action was invoked from; an action
        /// without one is invoked with its entry.
        /// </summary>
        public object Invoke( object instance )
        {
            using( new Busy() )
            {
                if( this.senderMethodInfo == null )
                {
                    this.senderMethodInfo = GetInokeMethod( new Type[] { typeof( object ) } );
                }
                if( this.senderMethodInfo == null )
                {
                    return Invoke( this.action );
                }
                return UserInvoke( this.senderMethodInfo, new object[] { instance } );
            }
        }

        private MethodInfo GetInokeMethod( Type[] atParamTypes )
        {
            MethodInfo method = ActionType.GetMethod( this.action.InvocationDelegateName,
                BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic |
                BindingFlags.FlattenHierarchy | BindingFlags.ExactBinding,
                null, atParamTypes, null );
            return method;
        }
    }
}
namespace Quest.Toad.VersionControl
{
    public class TrlLastModifiedState
    {
        public TrlLastModifiedState(ITrl trl, DateTime lastModified)
        {
            if (trl == null)
                throw new ArgumentNullException("trl");

            this.Trl = trl;
            LastModified = lastModified.ToUniversalTime(); // Convert to universal time for correct entering in DB
        }

        public ITrl Trl { get; private set; }

        public DateTime LastModified { get; private set; }
    }
}
namespace Quest.Toad.Loading
{
    /// <summary>
    /// Marks the assembly to implement some sort of initialization interface.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, Inherited = false)]
    public sealed class ToadInitAttribute : Attribute
    {
        private readonly string initClass;

        /// <summary>
        /// Creates a new attribute interface marker.
        /// </summary>
        /// <param name="initClass">Name of initialization class that will be instantiated</param>
        public ToadInitAttribute(string initClass)
        {
            this.initClass = initClass;
        }

        /// <summary>
        /// Retrieves the initialization invoker. Cast it to an explicit interface before use.
        /// </summary>
        /// <param name="assembly">The assembly that will be scanned for type</param>
        /// <returns>Instance of explicit type</returns>
        public IAssemblyInit GetInitializationClass(Assembly assembly)
        {
            // scan assembly
            return (IAssemblyInit) Activator.CreateInstance(
                                       assembly.GetType(this.initClass)
                                       );
        }
    }

    /// <summary>
    /// Used internally only. Initializes Toad in other way.
    /// </summary>
    internal class PluginInit : IAssemblyInit
    {
        public InitSteps GetInitializationSteps
        {
            get
            {
                return new InitSteps(
                    new InitStep(InitPriority.Sql, new ThreadStart(Quest.Toad.Db.Sql.Init))
                    );
            }
        }
    }
}
namespace Quest.Toad.Gui.StickerWindow
{
    /// <summary>
    /// Used to indicate when a sticker form is closed what state it was in.
    /// </summary>
    public sealed class CloseState
    {
        #region Private Fields
        [DebuggerBrowsable( DebuggerBrowsableState.Never )]
        private readonly Point m_closePoint;
        [DebuggerBrowsable( DebuggerBrowsableState.Never )]
        private readonly bool m_customMoved;
        [DebuggerBrowsable( DebuggerBrowsableState.Never )]
        private readonly Size m_closeSize;
        [DebuggerBrowsable( DebuggerBrowsableState.Never )]
        private readonly bool m_customSized;
        #endregion

        /// <summary>
        /// Used to indicate the point when then a form is closed and what 
        /// state it was in.
        /// </summary>
        /// <param name="closePoint">Close Point</param>
        /// <param name="customMoved">Was the form Moved</param>
        /// <param name="closeSize">Close size</param>
        /// <param name="customSized">Was the form sized?</param>
        /// <remarks>
        /// A CloseState is immutable post construction. It returns this object.
        /// </remarks>
        public CloseState( Point closePoint, bool customMoved, Size closeSize, bool customSized )
        {
            m_closePoint = closePoint;
            m_customMoved = customMoved;
            m_closeSize = closeSize;
            m_customSized = customSized;
        }

        /// <summary>
        /// Gets the closing point of the form
        /// </summary>
        public Point ClosePoint
        {
            [DebuggerStepThrough]
            get { return m_closePoint; }
        }

        /// <summary>
        /// Indicates if the form was moved from its docked state.
        /// </summary>
        public bool CustomMoved
        {
            [DebuggerStepThrough]
            get { return m_customMoved; }
        }

        /// <summary>
        /// Gets the closing size
        /// </summary>
        public Size CloseSize
        {
            [DebuggerStepThrough]
            get { return m_closeSize; }
        }

        /// <summary>
        /// Gets if the form was manually sized from its autosized setting.
        /// </summary>
        public bool CustomSized
        {
            [DebuggerStepThrough]
            get { return m_customSized; }
        }

    }
}
namespace Quest.Toad.Plugin
{
    /// <summary>
    /// Represents single plugin assembly to be used in Toad.
    /// </summary>
    public sealed class PluginAssembly
    {
        private string assemblyFile;
        private string assemblyExtensionType;

        private bool loadedExtension;
        private IAssemblyExtension assemblyExtension;
        private int[] imageIndexes;

        private static Dictionary<string, PluginAssembly> plugins = new Dictionary<string, PluginAssembly>();

        /// <summary>
        /// Gets the path to plugin assembly
        /// </summary>
        public string AssemblyFile
        {
            get
            {
                return this.assemblyFile;
            }
        }

        /// <summary>
        /// Gets name of extension type
        /// </summary>
        public string AssemblyExtensionType
        {
            get
            {
                return this.assemblyExtensionType;
            }
        }

        /// <summary>
        /// Gets access to extension for the specified plugin.
        /// </summary>
        public IAssemblyExtension AssemblyExtension
        {
            get
            {
                if (!this.loadedExtension && this.AssemblyExtensionType != null)
                {
                    this.loadedExtension = true;
                    this.assemblyExtension = AssemblyExtensionHandler.GetExtension(this);
                    AssemblyExtensionHandler.CachedAssemblyExtension cachedExt = this.assemblyExtension as AssemblyExtensionHandler.CachedAssemblyExtension;
                    if (cachedExt != null)
                    {
                        this.imageIndexes = new int [cachedExt.ImageCount];
                    }
                    else
                    {
                        this.imageIndexes = new int [this.assemblyExtension.GetImageList().Images.Count];
                    }
                }

                return this.assemblyExtension;
            }
        }

        /// <summary>
        /// Gets image index relative to GlobalComponent.ImageList based on plugin's image index.
        /// </summary>
        /// <param name="imageIndex">Plugin's image index</param>
        /// <returns>GlobalComponent.ImageList's image index</returns>
        public int GetImageIndex(int imageIndex)
        {
            if (this.imageIndexes[imageIndex] == 0)
            {
                AssemblyExtensionHandler.CachedAssemblyExtension cachedExt = this.assemblyExtension as AssemblyExtensionHandler.CachedAssemblyExtension;
                lock (GlobalComponent.Instance)
                {
                    ImageList.ImageCollection globalImages = GlobalComponent.Instance.ImageList.Images;
                    if (cachedExt != null)
                    {
                        this.imageIndexes[imageIndex] = globalImages.Count;
                        globalImages.Add(cachedExt.GetImage(imageIndex));
                    }
                    else
                    {
                        this.imageIndexes[imageIndex] = globalImages.Count;
                        globalImages.Add(this.assemblyExtension.GetImageList().Images[imageIndex]);
                    }
                }
            }
            return this.imageIndexes[imageIndex];
        }

        /// <summary>
        /// Gets image index relative to GlobalComponent.ImageList based on field name
        /// of images in plugin's IconsType type.
        /// </summary>
        /// <param name="name">Icons type's icon field name</param>
        /// <returns>GlobalComponent.ImageList's image index</returns>
        public int GetImageIndex(string name)
        {
            Dictionary<string, int> icons = this.assemblyExtension.GetIconsType() as Dictionary<string, int>;
            if (icons != null)
            {
                int imgIdx;
                if (icons.TryGetValue(name, out imgIdx))
                {
                    return GetImageIndex(imgIdx);
                }
                else
                {
                    return -1;
                }
            }

            Type iconsType = (Type) this.assemblyExtension.GetIconsType();
            FieldInfo field = iconsType.GetField(name);
            if (field != null && field.IsStatic)
            {
                return GetImageIndex((int) field.GetValue(null));
            }
            return -1;
        }

        private PluginAssembly( string file, string extensionType )
        {
            this.assemblyFile = file;
            this.assemblyExtensionType = extensionType;
        }

        public static PluginAssembly GetPlugin(FileInfo context, XmlElement elem)
        {
            string fileName =
                new FileInfo(Path.Combine(context.DirectoryName, elem.GetAttribute("Assembly"))).FullName;
            string extensionType;
            if (elem.HasAttribute("Extension"))
            {
                extensionType = elem.GetAttribute("Extension");
            }
            else
            {
                extensionType = null;
            }
            return CreateOrReusePlugin(fileName, extensionType);
        }

        public static PluginAssembly GetPlugin(string fileName, string extensionType)
        {
            return CreateOrReusePlugin(new FileInfo(fileName).FullName, extensionType);
        }

        public static PluginAssembly GetPlugin(Type assemblyExtensionType)
        {
            return CreateOrReusePlugin(
                assemblyExtensionType.Assembly.Location,
                assemblyExtensionType.FullName);
        }

        private static PluginAssembly CreateOrReusePlugin(string assemblyFile, string extensionType)
        {
            string pluginCacheKey;
            if (extensionType != null)
            {
                pluginCacheKey = string.Format(CultureInfo.InvariantCulture,
                    "{0}:{1}", assemblyFile, extensionType);
            }
            else
            {
                pluginCacheKey = assemblyFile;
            }
            if (plugins.ContainsKey(pluginCacheKey))
            {
                return plugins[pluginCacheKey];
            }

            PluginAssembly assembly = new PluginAssembly(assemblyFile, extensionType);
            plugins[pluginCacheKey] = assembly;
            return assembly;
        }

        public override string ToString()
        {
            return this.assemblyFile;
        }
    }
}
namespace Quest.Toad.ActionManagement
{
    /// <summary>
    /// Represents single item of action tree.
    /// </summary>
    public class ActionContainer : IDocumentHolder
    {
        // Max relative range of item order
        private const int numbersPerSection = 1000;
        // Name of Action Container (for path)
        private readonly string name;
        // Full path of item
        private readonly ActionLocation location;
        // Caption to be shown when item is shown
        private string caption;
        // Name of pre-defined invokation point (e.g. LogonPoint, AfterLogon, ...)
        private string invocationPointName;
        // List of documents open by actions in this container
        private Guid[] documentGuid;

        // Sections for ordering of actions (normally used for submenus of menu bar)
        private Dictionary<string, int> sections;
        // Max natural order in the sections
        private int maxOrder;
        // List of database types to which this actionmenu should appear
        private readonly List<DatabaseInfo> databases = new List<DatabaseInfo>();

        public List<DatabaseInfo> Databases
        {
            get
            {
                return this.databases;
            }
        }

        public IEnumerable Sections
        {
            get
            {
                return this.sections != null ? (IEnumerable) this.sections.Keys : new string[0];
            }
        }

        public Guid[] DocumentGuid
        {
            get
            {
                return this.documentGuid;
            }

            set
            {
                this.documentGuid = value;
            }
        }

        public string Name
        {
            get
            {
                return this.name;
            }
        }

        public string InvocationPointName
        {
            get
            {
                return this.invocationPointName;
            }
            set
            {
                this.invocationPointName = value;
            }
        }

        public string Caption
        {
            get
            {
                return this.caption;
            }
            set
            {
                this.caption = value;
            }
        }

        public ActionLocation Location
        {
            get
            {
                return this.location;
            }
        }

        public string Path
        {
            get
            {
                String parent = this.location.Parent;
                if (parent != null)
                {
                    return parent + "/" + this.name;
                }
                else
                {
                    return this.name;
                }
            }
        }

        public int MaxOrder
        {
            get
            {
                return this.maxOrder;
            }
        }

        /// <summary>
        /// Adds a new section name to the section list
        /// </summary>
        /// <param name="section">Section header</param>
        /// <param name="order">Order no of section</param>
        /// <remarks>The order no of actions in this section will be 
        /// GroupNo * 1000 + position in Toad tree</remarks>
        public void AddSection(string section, int order)
        {
            order = order * numbersPerSection;
            if (order > this.maxOrder)
            {
                this.maxOrder = order;
            }
            if (this.sections == null)
            {
                this.sections = new Dictionary<string, int>();
            }
            this.sections.Add(section, order);
        }

        /// <summary>
        /// Returns the order no of the section to place or get actions within
        /// the actionmenu container.
        /// </summary>
        /// <param name="section">header of section</param>
        /// <returns>User no uf the section</returns>
        public int GetSection(String section)
        {
            if (section != null && this.sections != null && this.sections.ContainsKey(section))
            {
                return this.sections[section];
            }
            return -1;
        }

        /// <summary>
        /// Checks if a container has a specific section
        /// </summary>
        /// <param name="section">Section to find</param>
        /// <returns>The section was found in the container</returns>
        public bool HasSection(String section)
        {
            return this.sections != null && this.sections.ContainsKey(section);
        }

        /// <summary>
        /// Protected in the order to not allow this classe to be instanciated.
        /// </summary>
        /// <param name="name">Name of object</param>
        /// <param name="caption">Text shown in bar</param>
        /// <param name="location">Location in object tree</param>
        protected ActionContainer(string name, ActionLocation location, string caption)
        {
            this.name = name;
            this.location = location;
            this.caption = caption;
        }
    }

    /// <summary>
    /// Represents an ActionMenu of type ActionMenu. This defines an action container.
    /// </summary>
    public sealed class ActionMenu : ActionContainer
    {
        // Module this ActionMenu belongs to
        private string moduleName;
        // Index in image list
        private int imageIndex;
        // Image search source this ActionMenu
        private string imageSource;
        // Caption of category section in the SQL Editor menu
        private String category;
        // Optional extra caption locations
        private List<ActionExtraLocation> extraLocations;

        public void AddExtraLocation(ActionExtraLocation extraLocation)
        {
            if (this.extraLocations == null)
            {
                this.extraLocations = new List<ActionExtraLocation>();
            }
            this.extraLocations.Add(extraLocation);
        }

        public List<ActionExtraLocation> ExtraLocation
        {
            get
            {
                return this.extraLocations;
            }
        }

        public String ModuleName
        {
            get
            {
                return this.moduleName;
            }
        }

        /// <summary>
        /// Gets or sets the name of the category the container belongs to.
        /// </summary>
        public String Category
        {
            get
            {
                return this.category;
            }
            set
            {
                this.category = value;
            }
        }

        /// <summary>
        /// Gets the index of the image according to the global app. image list.
        /// </summary>
        public int ImageIndex
        {
            get
            {
                if (this.imageSource != null && this.imageSource.Length > 0)
                {
                    this.imageIndex = ActionEntry.ResolveImageSource(this.imageSource, null);
                    this.imageSource = null;
                }
                return this.imageIndex;
            }
        }

        public void SetImageSource(string imageSource)
        {
            this.imageSource = imageSource;
        }

        public ActionMenu(String moduleName, string name, ActionLocation location,
            string caption, string category)
            : base(name, location, caption)
        {
            this.moduleName = moduleName;
            this.category = category;
        }
    }
}
namespace Quest.Toad.VersionControl
{
    /// <summary>
    /// This class holds the payload for a version control synchronization 
    /// </summary>
    public class VersionControlSyncScript
    {
        /// <summary>
        /// Gets or sets the script.
        /// </summary>
        /// <value>The script.</value>
        public string Script { get; set; }
    }
}
