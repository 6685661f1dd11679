/*
 * Loads a workflow markup file from the path in Xoml into a workflow designer host, and writes it
 * back out. Initialize registers the services the designer needs, including a type provider that
 * is fed the code-beside compile unit built in the constructor. PerformLoad pre-scans the raw XML
 * for the script version, deserializes the activity tree, and adds edition-specific errors by
 * searching the file text. It then logs or shows the errors and raises an older script version to
 * the current one. Next it adds every activity to the host container and buffers a sibling
 * ".rules" file in memory, which GetFileReader and GetFileWriter serve. Xoml must be set before
 * loading, because PerformLoad, OnEndLoad and PerformFlush all build their paths from it.
 */
using System;
using System.CodeDom;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Data.Odbc;
using System.Drawing;
using System.Drawing.Design;
using System.Globalization;
using System.IO;
using System.Text;
using System.Collections;
using System.Xml;
using Quest.Toad.Automation;
using Quest.Toad.Gui.Confirmations;
using Quest.Toad.Gui;
using Quest.Toad.Util;
using Quest.Toad.Workflow.Activities;
using System.Windows.Forms;
using System.Workflow.ComponentModel.Serialization;
using System.Workflow.ComponentModel.Compiler;
using System.Workflow.ComponentModel.Design;
using System.Workflow.ComponentModel;
using System.Collections.Generic;

namespace Quest.Toad.Workflow.UI
{
	/// <summary>
	/// Sealed designer loader that keeps per-document state: the markup path, the version flags set
	/// during load, the error flag and the in-memory rules buffer.
	/// </summary>
	public sealed class WorkflowLoader : System.Workflow.ComponentModel.Design.WorkflowDesignerLoader
	{
		/// <summary>
		/// Set in PerformLoad when the raw markup had a non-empty ScriptVersion attribute but the
		/// deserialized description activity's version parses to 0.0.
		/// </summary>
		private bool silentVersionUpdateNeeded;
		IServiceProvider serviceProvider;
		IToolboxService toolbox;
		ISnippetManagerService snippetManager;
		private bool updateVersion;
		/// <summary>
		/// Target script version, compared as a double parsed with the en-US format, so a document
		/// at "2.3" (2.3 &lt; 2.34) is raised to "2.34".
		/// </summary>
		private static string currentScriptVersion = "2.34";
		private bool thereAreErrors;
		private StringBuilder tempRulesStream;

		#region Constructor
		/// <summary>
		/// Builds the code-beside unit: namespace "Automation" holding a public partial class
		/// Workflow1 derived from SequentialWorkflowActivity, which Initialize hands to the type
		/// provider so that "Automation.Workflow1" can be resolved.
		/// </summary>
		internal WorkflowLoader(IServiceProvider serviceProvider, IToolboxService toolbox, ISnippetManagerService snippetManager)
		{
			this.serviceProvider = serviceProvider;
			this.toolbox = toolbox;
			this.snippetManager = snippetManager;

			//CodeBeside
			codeBesideccu = new CodeCompileUnit();
			codeBesideccu.ReferencedAssemblies.Add("System.Workflow.Activities");

			CodeNamespace ns = new CodeNamespace("Automation");
			ns.Imports.Add(new CodeNamespaceImport("System"));
			ns.Imports.Add(new CodeNamespaceImport("System.ComponentModel"));
			ns.Imports.Add(new CodeNamespaceImport("System.ComponentModel.Design"));
			ns.Imports.Add(new CodeNamespaceImport("System.Workflow.ComponentModel.Design"));
			ns.Imports.Add(new CodeNamespaceImport("System.Workflow.ComponentModel"));
			ns.Imports.Add(new CodeNamespaceImport("System.Workflow.ComponentModel.Serialization"));
			ns.Imports.Add(new CodeNamespaceImport("System.Workflow.ComponentModel.Compiler"));

			ns.Imports.Add(new CodeNamespaceImport("System.Drawing"));
			ns.Imports.Add(new CodeNamespaceImport("System.Collections"));
			ns.Imports.Add(new CodeNamespaceImport("System.Workflow.Activities"));
			ns.Imports.Add(new CodeNamespaceImport("System.Workflow.ComponentModel"));
			ns.Imports.Add(new CodeNamespaceImport("System.Workflow.Runtime"));
			ns.Imports.Add(new CodeNamespaceImport("System.Data"));


			codeBesideccu.Namespaces.Add(ns);

			CodeTypeDeclaration typeDeclaration = new CodeTypeDeclaration("Workflow1");
			typeDeclaration.BaseTypes.Add("System.Workflow.Activities.SequentialWorkflowActivity");
			typeDeclaration.IsPartial = true;
			typeDeclaration.Attributes = MemberAttributes.Public;
			ns.Types.Add(typeDeclaration);
			//CodeBeside
		}
		#endregion Constructor

		/// <summary>
		/// Runs only when a loader host exists; the base class name set here matches the type
		/// declared in the constructor, and PerformLoad may replace it with the markup's x:Class
		/// type.
		/// </summary>
		protected override void Initialize()
		{
			base.Initialize();

			IDesignerLoaderHost loaderHost = LoaderHost;
			if (loaderHost != null)
			{
                SetBaseComponentClassName("Automation.Workflow1");
				loaderHost.AddService(typeof(IMenuCommandService), new WorkflowMenuCommandService(loaderHost));
				loaderHost.AddService(typeof(IToolboxService), toolbox);
				loaderHost.AddService(typeof(ISnippetManagerService), snippetManager);

				// The type provider resolves types from the code-beside unit and from the
				// assemblies that hold each listed type, including this assembly and the ODBC data
				// types, so activity types named in the markup can be found.
				TypeProvider tp = new TypeProvider((IServiceProvider)loaderHost);

				tp.AddCodeCompileUnit(CodeBesideCCU);

				tp.AddAssemblyReference(typeof(EventHandler).Assembly.Location);
				tp.AddAssemblyReference(typeof(AttributeCollection).Assembly.Location);
				tp.AddAssemblyReference(typeof(System.Workflow.ComponentModel.CompositeActivity).Assembly.Location);
				tp.AddAssemblyReference(typeof(System.Workflow.Activities.SequentialWorkflowActivity).Assembly.Location);
				tp.AddAssemblyReference(this.GetType().Assembly.Location);
				tp.AddAssemblyReference(typeof(OdbcException).Assembly.Location);


				// Removes whatever identifier creation service the host already holds so that the
				// custom one replaces it rather than colliding with it.
				loaderHost.RemoveService(typeof(IIdentifierCreationService));
				loaderHost.AddService(typeof(IIdentifierCreationService), new AutomationIdentifierCreationService());

				// Promoting the type provider also registers it with the host's parent service
				// containers, and Dispose removes it with the same promote flag.
				loaderHost.AddService(typeof(ITypeProvider), tp, true/*promote*/);

				// The member creation and event binding services get both the outer service
				// provider and this loader.
				loaderHost.AddService(typeof(IMemberCreationService), new MemberCreationService(serviceProvider, this));
				loaderHost.AddService(typeof(IPropertyValueUIService), new PropertyValueUIService());

				loaderHost.AddService(typeof(IEventBindingService), new EventBindingService(serviceProvider, this));

				loaderHost.AddService(typeof(IExtendedUIService), new ExtendedUIService(serviceProvider));
			}
		}

		public bool UpdateVersion
		{
			get { return updateVersion; }
			set { updateVersion = value; }
		}

		public bool SilentVersionUpdateNeeded
		{
			get { return silentVersionUpdateNeeded; }
		}

		public bool ThereAreErrors
		{
			get { return thereAreErrors; }
			set { thereAreErrors = value; }
		}

		/// <summary>
		/// Removes the services registered in Initialize before the base class tears down the host.
		/// </summary>
		public override void Dispose()
		{
			IDesignerLoaderHost loaderHost = LoaderHost;
			if (loaderHost != null)
			{
				loaderHost.RemoveService(typeof(IIdentifierCreationService));
				loaderHost.RemoveService(typeof(IMenuCommandService));
				loaderHost.RemoveService(typeof(IToolboxService));
				loaderHost.RemoveService(typeof(ISnippetManagerService));
				loaderHost.RemoveService(typeof(ITypeProvider), true);
				loaderHost.RemoveService(typeof(IWorkflowCompilerOptionsService));
				loaderHost.RemoveService(typeof(IEventBindingService));
				loaderHost.RemoveService(typeof(IExtendedUIService));
			}

			base.Dispose();
		}

		/// <summary>
		/// The path argument is ignored: every request gets a reader over the single rules buffer,
		/// or null if no rules were loaded or written.
		/// </summary>
		public override TextReader GetFileReader(string filePath)
		{
			if (tempRulesStream != null)
			{
				return new StringReader(tempRulesStream.ToString());
			}
			return null;
		}

		/// <summary>
		/// Each call replaces the buffer, so earlier rules text is dropped and the returned writer
		/// fills the buffer that GetFileReader reads later.
		/// </summary>
		public override TextWriter GetFileWriter(string filePath)
		{
			tempRulesStream = new StringBuilder();
			return new StringWriter(tempRulesStream);
		}

		public override string FileName
		{
			get
			{
				return string.Empty;
			}
		}

		/// <summary>
		/// After the base load completes, restores designer layout from a file beside the markup,
		/// e.g. "dir\job.xoml" gives "dir\job.layout"; layout errors returned in the list are not
		/// used.
		/// </summary>
		protected override void OnEndLoad(bool successful, ICollection errors)
		{
			base.OnEndLoad(successful, errors);

			string layoutFile = Path.Combine(Path.GetDirectoryName(xoml), Path.GetFileNameWithoutExtension(xoml) + ".layout");

			if (File.Exists(layoutFile))
			{
				IList list;
				using (XmlReader reader = XmlReader.Create(layoutFile))
					LoadDesignerLayout(reader, out list);
			}
		}

		/// <summary>
		/// Deserializes the markup at Xoml, reports errors, updates the script version, populates
		/// the designer host and buffers the rules file, in that order.
		/// </summary>
		protected override void PerformLoad(IDesignerSerializationManager serializationManager)
		{
			//read start version
			bool scVersionFound = false;
			string oldScriptVersion = string.Empty;
			// The start template skips the pre-scan. Otherwise, the reader is set to fragment
			// conformance and stops at the first element whose name is literally
			// "ta0:DefaultDescriptionActivity". oldScriptVersion stays empty if that element or
			// its ScriptVersion attribute is missing.
			if (!xoml.Equals(AutomationSettings.Instance.StartTemplatePath.ToLower()))
			{
				XmlReaderSettings xrs = new XmlReaderSettings();
				xrs.ConformanceLevel = ConformanceLevel.Fragment;
				XmlReader tempXreader = XmlReader.Create(xoml, xrs);
				try
				{
					scVersionFound = tempXreader.ReadToFollowing("ta0:DefaultDescriptionActivity");
					if (scVersionFound)
					{
						scVersionFound = tempXreader.MoveToAttribute("ScriptVersion");
						if (scVersionFound)
						{
							oldScriptVersion = tempXreader.Value;
						}
					}

				}
				finally
				{
					tempXreader.Close();
				}
			}

			// With a null resolver, external resources referenced by the markup are not fetched
			// while reading.
			XmlTextReader xreader = new XmlTextReader(xoml);
			xreader.XmlResolver = null;
			Activity rootActivity;
			bool unknownPropertyErrorRaised = false;
			try
			{

                WorkflowMarkupSerializer serializer = new WorkflowMarkupSerializer();

                // The cast requires the caller's manager to be a DesignerSerializationManager,
                // because its Errors list is read and extended below.
                DesignerSerializationManager serializerDesignManager = (DesignerSerializationManager)serializationManager;
                rootActivity = serializer.Deserialize(serializerDesignManager, xreader) as Activity;

                // Edition checks are plain substring searches on the file text for the opening tag
                // with its exact prefix. Each hit is inserted at the front of the error list, and
                // only one of the two branches can run.
                if (!xoml.Equals(AutomationSettings.Instance.StartTemplatePath))
			    {
                    string xomlContent = string.Empty;
                    using (var sr = new StreamReader(xoml))
                    {
                        xomlContent = sr.ReadToEnd();
                    }
                    if (!Map.MapValidation.IsAnalystProEdition)
                    {
                        if (xomlContent.Contains("<ta0:DataVisualizationActivity"))
                        {
                            serializerDesignManager.Errors.Insert(0, new WorkflowMarkupSerializationException("DataVisualizationActivity is only supported in TDP Pro edition."));
                        }
                        if (xomlContent.Contains("<ta1:DataCleansingActivity"))
                        {
                            serializerDesignManager.Errors.Insert(0, new WorkflowMarkupSerializationException("DataCleansingActivity is only supported in TDP Pro edition."));
                        }
                    }
                    else if (!Map.MapValidation.IsSqlServerApp() || 
                        Map.MapValidation.ApplicationIdentityType == Map.ApplicationIdentityType.Analyst_Pro_PostgreSQL)
                    {
                        if (xomlContent.Contains("<ta0:SchemaCompareActivity"))
                        {
                            serializerDesignManager.Errors.Insert(0, new WorkflowMarkupSerializationException("SchemaCompareActivity is only supported in Toad for SQL Server."));
                        }
                    }
                }

                //Error handling - notify user about compability issues
                if (serializerDesignManager.Errors.Count > 0 && Global.MainForm.ActiveDocument is AutomationForm)
				{
					//close opened file
					((AutomationForm)Global.MainForm.ActiveDocument).Close();
				}
                // The first error whose lowercased message starts with "could not find property or
                // event" shows the newer-version notice once. Any later such error, and every
                // other error, sets thereAreErrors. For example, two unknown-property errors give
                // one notice and thereAreErrors true.
                thereAreErrors = false;
                foreach (WorkflowMarkupSerializationException ex in serializerDesignManager.Errors)
				{
					AutomationLogging.LogMessage(this, 330, ex.Message);
					if (!unknownPropertyErrorRaised && ex.Message.ToLower().StartsWith("could not find property or event"))//display error only once
                    {
                        unknownPropertyErrorRaised = true;
                        StringBuilder sb = new StringBuilder();
						sb.AppendLine(Global.GetString(typeof(WorkflowLoader), "You are opening a script that was created using a newer version of Automation."));
						sb.AppendLine(Global.GetString(typeof(WorkflowLoader), "That version introduced new properties that the current version is not aware of."));
						sb.AppendLine(Global.GetString(typeof(WorkflowLoader), "The script will not run in this version."));
						sb.AppendLine();

                        AutomationLogging.LogMessage(this, 331, sb.ToString());
						// In batch mode the notice is only logged, with no dialog.
						if (!Global.BatchMode)
                        { 
                            ConfirmationForm.Show(ConfirmationButtons.OK, SystemIcons.Exclamation, "Automation", sb.ToString());
						}
					}
					else
					{
						thereAreErrors = true;
					}
				}

				// The generic error dialog is shown only when thereAreErrors was set and batch
				// mode is off.
				if (thereAreErrors && !Global.BatchMode)
				{
					ConfirmationForm.Show(ConfirmationButtons.OK, SystemIcons.Exclamation, "Automation", Global.GetString(typeof(WorkflowLoader), "There were errors during the script opening.\nPlease consult log file for details.\nScript won't be opened."));
				}
			}
			finally
			{
				// Closing in finally releases the file even when deserialization throws, in which
				// case the code after this block is not reached.
				xreader.Close();
			}

			//auto update to current ver
            if (rootActivity != null && !xoml.Equals(AutomationSettings.Instance.StartTemplatePath))
            {
                // Parsing with en-US keeps the decimal point a dot whatever the user's culture is.
                System.Globalization.NumberFormatInfo nfi = new CultureInfo("en-US").NumberFormat;
                double documentScriptVersion = Convert.ToDouble(((DefaultDescriptionActivity)((ToadAutomationScript)rootActivity).Activities[0]).ScriptVersion, nfi);
                silentVersionUpdateNeeded = (!string.IsNullOrEmpty(oldScriptVersion) && (documentScriptVersion == 0.0));

                UpdateVersion = (documentScriptVersion < Convert.ToDouble(currentScriptVersion, nfi));
                ((DefaultDescriptionActivity)((ToadAutomationScript)rootActivity).Activities[0]).ScriptVersionInitial = documentScriptVersion.ToString(nfi);
                if (UpdateVersion)
                {
                    ((DefaultDescriptionActivity)((ToadAutomationScript)rootActivity).Activities[0]).ScriptVersion = currentScriptVersion;
                }
            }
            System.ComponentModel.Design.IDesignerHost designerHost = (IDesignerHost)GetService(typeof(IDesignerHost));

            // The root and all its descendants become components of the host container; if the
            // markup carried an x:Class type, its full name becomes the base class name.
            if (rootActivity != null && designerHost != null)
            {
                AddObjectGraphToDesignerHost(designerHost, rootActivity);
                Type rootActivityType = rootActivity.GetValue(WorkflowMarkupSerializer.XClassProperty) as Type;
                if (rootActivityType != null)
                {
                    SetBaseComponentClassName(rootActivityType.FullName);
                }
            }

            if (designerHost != null)
            {
                designerHost.Activate();
            }

		   //load rules file
            string rulesPath = Path.Combine(Path.GetDirectoryName(xoml), Path.GetFileNameWithoutExtension(xoml) + ".rules");
            if (File.Exists(rulesPath))
            {
                StreamReader rulesStream = new StreamReader(rulesPath);
                tempRulesStream = new StringBuilder(rulesStream.ReadToEnd());
                rulesStream.Close();				
            }
        }

		/// <summary>
		/// Delegates to PerformFlush, which does not use its manager argument.
		/// </summary>
		public override void Flush()
		{
			PerformFlush(null);
		}

		/// <summary>
		/// Serializes the current root activity to a string without touching the file, first
		/// forcing its x:Class to "Automation.Workflow1". Each serialization error is shown to the
		/// user, and an empty string is returned when there is no root activity.
		/// </summary>
		public override string ToString()
		{
			string xomlString = string.Empty;
			IDesignerHost designerHost = (IDesignerHost)GetService(typeof(IDesignerHost));
			Activity rootActivity = designerHost.RootComponent as Activity;

			if (designerHost.RootComponent != null && rootActivity != null)
			{
				rootActivity.SetValue(WorkflowMarkupSerializer.XClassProperty, "Automation.Workflow1");
				var stream = new MemoryStream();
				XmlTextWriter xmlWriter = new XmlTextWriter(stream, Encoding.Unicode);
				try
				{
					WorkflowMarkupSerializer serializer = new WorkflowMarkupSerializer();
					DesignerSerializationManager sm = new DesignerSerializationManager();

					using (sm.CreateSession())
					{
						serializer.Serialize(sm, xmlWriter, rootActivity);

						foreach (WorkflowMarkupSerializationException ex in sm.Errors)
						{
							Global.DisplayMessage("Automation", ex);
						}
					}
					// The writer used UTF-16 (Encoding.Unicode), so the buffered bytes are decoded
					// with a matching UnicodeEncoding.
					byte[] bytearr = stream.ToArray();
					UnicodeEncoding unient = new UnicodeEncoding();
					char[] charArr = new char[unient.GetCharCount(bytearr, 0, bytearr.Length)];
					unient.GetDecoder().GetChars(bytearr, 0, bytearr.Length, charArr, 0);

					xomlString = new string(charArr);
				}
				finally
				{
					xmlWriter.Close();
					stream.Close();
				}
			}
			return xomlString;
		}

		/// <summary>
		/// Overwrites the file at Xoml with the current root activity, forcing x:Class to
		/// "Automation.Workflow1". Xoml must be an absolute path, because constructing a Uri from a
		/// relative path throws. The rules and layout files are not written here.
		/// </summary>
		protected override void PerformFlush(IDesignerSerializationManager manager)
		{
			IDesignerHost designerHost = (IDesignerHost)GetService(typeof(IDesignerHost));

			Activity rootActivity = designerHost.RootComponent as Activity;

			if (designerHost.RootComponent != null && rootActivity != null)
			{
				rootActivity.SetValue(WorkflowMarkupSerializer.XClassProperty, "Automation.Workflow1");
				Uri xomlFile = new Uri(xoml);
				XmlTextWriter xmlWriter = new XmlTextWriter(xomlFile.LocalPath, Encoding.Unicode);
				try
				{
					WorkflowMarkupSerializer serializer = new WorkflowMarkupSerializer();
					serializer.Serialize(xmlWriter, rootActivity);
				}
				finally
				{
					xmlWriter.Close();
				}
			}
		}

		/// <summary>
		/// Matches the namespace declared in the code-beside unit.
		/// </summary>
		public static string DefaultNamespace
		{
			get { return "Automation"; }
		}

		#region CodeBeside

		private CodeCompileUnit codeBesideccu = null;
		public CodeCompileUnit CodeBesideCCU
		{
			get
			{
				return codeBesideccu;
			}
			set
			{
				codeBesideccu = value;
			}
		}
		private CodeCompileUnit xamlccu = null;
		public CodeCompileUnit XamlCodeCompileUnit
		{
			get
			{
				return xamlccu;
			}
			set
			{
				xamlccu = value;
			}
		}
		#endregion CodeBeside

		/// <summary>
		/// Path of the markup file; the ".layout" and ".rules" paths are derived from it, so it
		/// must be set before loading.
		/// </summary>
		string xoml = String.Empty;
		public string Xoml
		{
			get { return xoml; }
			set { xoml = value; }
		}

		/// <summary>
		/// A null or empty path is ignored. Otherwise Xoml is repointed before flushing, so later
		/// flushes and loads also use the new path.
		/// </summary>
		public void Save(string filePath)
		{
			if (!string.IsNullOrEmpty(filePath))
			{
				Xoml = filePath;
				this.Flush();
			}
		}

		/// <summary>
		/// Registers an activity and all its descendants with the host container. The parentless
		/// root is named after the last dot-separated segment of the string stored in UserData
		/// under the fixed Guid, or of its type's full name if none is stored. For example,
		/// "Automation.Workflow1" gives "Workflow1".
		/// </summary>
		private static void AddObjectGraphToDesignerHost(IDesignerHost designerHost, Activity activity)
		{
			Guid guid = new Guid("3FA84B23-B15B-4161-8EB8-37A54EFEEFC7");
			if (designerHost == null)
				throw new ArgumentNullException("designerHost");
			if (activity == null)
				throw new ArgumentNullException("activity");

			string componentName = activity.QualifiedName;
			if (activity.Parent == null)
			{
				// root activity
				string namespaceName = activity.UserData[guid] as string;
				if (null == namespaceName)
					namespaceName = activity.GetType().FullName;
				componentName = namespaceName.LastIndexOf('.') != -1 ? namespaceName.Substring(namespaceName.LastIndexOf('.') + 1) : namespaceName;
			}

			// add the activity
			designerHost.Container.Add(activity, componentName);

			// add each child activity
			CompositeActivity parentActivity = activity as CompositeActivity;
			if (parentActivity != null)
			{
				// Descendants keep their QualifiedName as component name.
				foreach (Activity childActivity in GetNestedActivities(parentActivity))
				{
					designerHost.Container.Add(childActivity, childActivity.QualifiedName);
				}
			}
		}
		
		/// <summary>
		/// Breadth-first walk that returns every descendant of the composite but not the composite
		/// itself. For a root with children A (a composite holding X) and B, the result is [A, B,
		/// X].
		/// </summary>
		private static Activity[] GetNestedActivities(CompositeActivity compositeActivity)
		{
			if (compositeActivity == null)
				throw new ArgumentNullException("compositeActivity");

			IList<Activity> list = null;
			ArrayList nestedActivityList = new ArrayList();
			Queue queue = new Queue();
			queue.Enqueue(compositeActivity);

			// breadth-first walk over all nested activities
			while (queue.Count > 0)
			{
				CompositeActivity activity = (CompositeActivity)queue.Dequeue();
				list = activity.Activities;

				foreach (Activity nestedActivity in list)
				{
					// add it to our list
					nestedActivityList.Add(nestedActivity);
					// if this one is a composites, then push in on to our queue for 
					// further processing
					if (nestedActivity is CompositeActivity)
						queue.Enqueue(nestedActivity);
				}
			}// end while

			return (Activity[])nestedActivityList.ToArray(typeof(Activity));
		}

		/// <summary>
		/// Destroys the given activity first and then each descendant, in the breadth-first order
		/// from GetNestedActivities.
		/// </summary>
		internal static void DestroyObjectGraphFromDesignerHost(IDesignerHost designerHost, Activity activity)
		{
			if (designerHost == null)
				throw new ArgumentNullException("designerHost");
			if (activity == null)
				throw new ArgumentNullException("activity");

			// remove the activity
			designerHost.DestroyComponent(activity);

			// destroy each child activity
			CompositeActivity parentActivity = activity as CompositeActivity;
			if (parentActivity != null)
			{
				foreach (Activity childActivity in GetNestedActivities(parentActivity))
				{
					designerHost.DestroyComponent(childActivity);
				}
			}
		}


	}
}
