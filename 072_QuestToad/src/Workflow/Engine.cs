using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Workflow.ComponentModel.Compiler;
using System.Workflow.Activities;
using System.Workflow.Runtime;
using System.Text;
using Quest.Toad.Automation;
using Quest.Toad.Util;

namespace Quest.Toad.Workflow
{
	// EngineEventArgs and CompilerResultEventArgs: see AutomationEngine.cs (the form reads their Message).

	// Builds a XOML workflow for compiling
	// and handles the basic start up of the engine

	// WF dependencies
	//      System.Workflow.ComponentModel.v3.0
	//      System.Workflow.Runtime.v3.0
	//      System.Workflow.Activities.v3.0

	/// <summary>
	/// This class handles the running of a Automation Script
	/// </summary>
	public sealed class Engine : IDisposable
	{
		#region IDisposable Members

		/// <summary>
		/// Stops the runtime before disposing it. The field is nulled so a second Dispose does
		/// nothing and Runtime returns null afterwards.
		/// </summary>
		public void Dispose()
		{
			if (workflowRuntime != null)
			{
				workflowRuntime.StopRuntime();
				workflowRuntime.Dispose();
				workflowRuntime = null;
			}
		}

		#endregion IDisposable Members

		public delegate void EngineMessageDelegate(EngineEventArgs e);

		public event EngineMessageDelegate BuildStarted;
		public event EngineMessageDelegate BuildCompleted;
		public event EngineMessageDelegate BuildFailed;

		public event EngineMessageDelegate Complete;

		/// <summary>
		/// The runtime comes from a field initializer, so it already exists when the handlers are
		/// attached here.
		/// </summary>
		public Engine()
		{
			workflowRuntime.WorkflowCompleted += delegate (object sender, WorkflowCompletedEventArgs e)
			{
				if (Complete != null)
				{
					Complete(new EngineEventArgs("Done"));
				}
			};

			// Fires Complete with "Failed" for any termination, including the one Cancel requests.
			workflowRuntime.WorkflowTerminated += delegate (object sender, WorkflowTerminatedEventArgs e)
			{
				if (Complete != null)
				{
					Complete(new EngineEventArgs("Failed"));
				}
			};
		}

		/// <summary>
		/// Access the runtime host
		/// </summary>
		public WorkflowRuntime Runtime
		{
			get
			{
				return workflowRuntime;
			}
		}

		/// <summary>
		/// Get the running workflow instance
		/// </summary>
		private WorkflowInstance workflowInstance;

		public WorkflowInstance Instance
		{
			get
			{
				return workflowInstance;
			}
			set
			{
				workflowInstance = value;
			}
		}

		/// <summary>
		/// This tells us to terminate the workflow instance
		/// </summary>
		public void Cancel()
		{
			if (BuildFailed != null)
			{
				BuildFailed(new EngineEventArgs("User requested Cancel"));
			}

			if (workflowInstance != null)
			{
				workflowInstance.Terminate("Workflow manually terminated");
			}
			cancelled = true;
		}

		/// <summary>
		/// Expose read access to the current cancellation state
		/// </summary>
		public bool Cancelled
		{
			get
			{
				return cancelled;
			}
		}

		/// <summary>
		/// Called from within the Automation Form to execute a XOML workflow file
		/// </summary>
		/// <param name="fileName"></param>
		/// <param name="services"></param>
		public void Run(string fileName, params WorkflowService[] services)
		{
			// Exit code and cancel flag are reset at the start of every run.
			Global.ExitCode = 0;

			cancelled = false;

			if (AutomationLogging.TruncateLog)
			{
				AutomationLogging.DeleteLog();
			}

			AutomationLogging.LogMessage(null, 494, "Setting up environment");

			AutomationLogging.LogMessage(null, 494, string.Format("Script run by {0}", Map.MapValidation.GenerateAppTitleFromInstalledPlugins(true)));

			// Setup some service that NEED to be there

			// Exchange service for manual gui exchange (not required for this application in this context
			// so we add it here because we need it for manual Generic Declaration purposes
			var externalDataExchangeService = new ExternalDataExchangeService();
			workflowRuntime.AddService(externalDataExchangeService);

			// A service type that is already registered is not added again. The existing instance
			// only gets OnPreExecution, and the newly passed instance is dropped.
			foreach (var service in services)
			{
				var oldService = workflowRuntime.GetService(service.GetType());
				if (oldService == null)
				{
					// The service gets its runtime reference before it is registered.
					service.Runtime = workflowRuntime;
					workflowRuntime.AddService(service);
				}
				else
				{
					// Just call startup
					var wfService = oldService as WorkflowService;
					if (wfService != null)
					{
						wfService.OnPreExecution();
					}
				}
			}

			// Check to see if we're running a file from a Script Dashboard.
			// If so, don't clear the log...
			var ws = workflowRuntime.GetService<ToadWorkflowService>();
			// Messages are cleared only when a ToadWorkflowService is registered and no automation
			// script from a file is running.
			if (ws != null && !UI.ToadFile.RunningAutomationScript)
			{
				ws.ClearMessages();
			}

			// Output Window start message
			if (BuildStarted != null)
			{
				BuildStarted(new EngineEventArgs("Build started"));
			}

			// Application directory
			var currentAssemblyLocation = Path.GetFullPath(Global.ApplicationDirectory);

			// Required references being passed into the Compiler for building 
			// the temporary Assembly to load into the WF Engine
			var references = new List<string>
                             	{
                             		Path.Combine(currentAssemblyLocation, @"Plugins\Automation\ToadAutomation.dll"),
                             		currentAssemblyLocation + @"\ToadCore.dll",
                             		currentAssemblyLocation + @"\FastData.dll",
                             		currentAssemblyLocation + @"\ToadPlugin.dll",
									Path.Combine(currentAssemblyLocation, @"Plugins\Core\ToadCommon.dll"),
									GetFullReference("DevExpress.Data.v12.1.dll"),
									GetFullReference("DevExpress.XtraReports.v12.1.dll"),
								};

			// Dump what we're about to do to the Output Window
			AutomationLogging.LogMessage(null, 494, "Compiling Script");

			// Every run recompiles the markup file into a new in-memory assembly.
			WorkflowCompilerResults cr = CompileWorkflow(fileName,
										 references.ToArray()
										 );

			// If we have build errors, dump them to the Output Window 
			// and exit without creating the Workflow Instance
			if (cr.Errors.HasErrors)
			{
				// On build errors no instance is created and Complete is never raised.
				if (BuildFailed != null)
				{
					BuildFailed(new CompilerResultEventArgs(cr, "Build Failed"));
				}
			}
			else
			{
				// So far, so good...
				if (BuildCompleted != null)
				{
					BuildCompleted(new CompilerResultEventArgs(cr, "Build Completed"));
				}

				// In our XOML code, the workflow sequence element x:Name
				// setting is hard-coded to "Workflow1" and is probably something we want to strive
				// for when authoring XOML
				var t = cr.CompiledAssembly.GetType("Automation.Workflow1");

				// Only validation failures are caught here. Any other exception from
				// CreateWorkflow or Start propagates to the caller.
				try
				{
					// Create an instance of the workflow and start it up
					workflowInstance = workflowRuntime.CreateWorkflow(t);
					// Status is set to success before Start. A validation failure resets it to
					// NotExecuted.
					if (ws != null)
						ws.ExecutionStatus = ExecuteStatus.ExecutionSuccess;
					workflowInstance.Start();
				}
				catch (WorkflowValidationFailedException vfe)
				{
					StringBuilder errorBuilder = new StringBuilder();
					foreach (ValidationError ve in vfe.Errors)
					{
						errorBuilder.AppendLine(ve.ToString());
					}
					if (ws != null)
					{
						ws.LogMessage(330, errorBuilder.ToString());
						ws.ExecutionStatus = ExecuteStatus.NotExecuted;
					}
				}
			}
		}

		/// <summary>
		/// Called from within the Run function for compiling a XOML workflow to a 
		/// runtime Assembly
		/// </summary>
		/// <param name="xomlFilePath"></param>
		/// <param name="activityAssemblies"></param>
		/// <returns></returns>
		private WorkflowCompilerResults CompileWorkflow(string xomlFilePath, IEnumerable<string> activityAssemblies)
		{
			// Setup a compiler
			WorkflowCompiler compiler = new WorkflowCompiler();

			// Setup compiler parameters
			WorkflowCompilerParameters parameters = new WorkflowCompilerParameters();

			// Compile takes an array of files, and here it always holds exactly one markup file.
			System.Collections.Generic.List<string> paths = new System.Collections.Generic.List<string>();
			paths.Add(xomlFilePath);

			// Add required references
			foreach (string reference in activityAssemblies)
				parameters.ReferencedAssemblies.Add(reference);

			// Build in memory instead of disk
			parameters.GenerateInMemory = true;
			// Level 4 reports every warning. Warnings do not set HasErrors, so they never stop the
			// run.
			parameters.WarningLevel = 4;
			parameters.TreatWarningsAsErrors = false;

			// Build me
			WorkflowCompilerResults results = compiler.Compile(parameters, paths.ToArray());

			return results;
		}

		/// <summary>
		/// Resolves the full path of a referenced assembly
		/// </summary>
		/// <param name="relativeReference"></param>
		/// <returns></returns>
		private string GetFullReference(string relativeReference)
		{
			// Stays empty when the assembly is found nowhere, and that empty string is then passed
			// on as a reference.
			string finalRef = string.Empty;

			// Looks beside the executing assembly, not the application directory used for the
			// other references.
			Assembly thisAssemblyToFindTheDir = Assembly.GetExecutingAssembly();
			string entryAssemblyLocation = Path.GetDirectoryName(thisAssemblyToFindTheDir.Location);

			string checkReference = Path.Combine(entryAssemblyLocation, relativeReference);

			if (File.Exists(checkReference))
			{
				finalRef = checkReference;
			}
			else
			{
				// Drops a ".dll" suffix, in any case, so the name can be compared with
				// AssemblyName.Name. For example, "DevExpress.Data.v12.1.dll" becomes
				// "DevExpress.Data.v12.1".
				if (String.Compare(relativeReference.Substring(relativeReference.Length - 4), ".dll", true) == 0)
				{
					checkReference = relativeReference.Substring(0, relativeReference.Length - 4);
				}
				else
				{
					checkReference = relativeReference;
				}

				foreach (AssemblyName an in thisAssemblyToFindTheDir.GetReferencedAssemblies())
				{
					if (String.Compare(an.Name, checkReference, true) == 0)
					{
						// Loading the referenced assembly resolves its actual location, which may
						// be the GAC.
						Assembly al = Assembly.Load(an.FullName);
						return al.Location;
					}
				}

				// Not found, maybe it's already loaded?
				foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
				{
					// The first loaded assembly whose simple name matches, ignoring case, wins.
					string name = assembly.GetName().Name;
					if (String.Compare(name, checkReference, true) == 0)
					{
						finalRef = assembly.Location;
						break;
					}
				}
			}

			return finalRef;
		}

		private AutoResetEvent waitHandle = new AutoResetEvent(false);

		/// <summary>
		/// Our WorkflowRuntime object for executing workflows
		/// </summary>
		private WorkflowRuntime workflowRuntime = new WorkflowRuntime();

		/// <summary>
		/// Flag to denote a user requested Cancel
		/// </summary>
		private bool cancelled;
	}
}
