using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Workflow.ComponentModel;
using System.Workflow.ComponentModel.Compiler;
using System.Workflow.ComponentModel.Design;

using Quest.Toad.Automation;
using Quest.Toad.Util;
using Quest.Toad.Workflow.Activities;

namespace Quest.Toad.Workflow.UI
{
	/// <summary>
	/// The automation script designer: hosts the workflow view of the loaded script on a design
	/// surface (WorkflowLoader reads the .xoml), offers its services to the property grid, toolbox
	/// and entry panels, and follows the selection into the document's entry panels.
	/// </summary>
	public class Designer : UserControl, IServiceProvider
	{
		public delegate void DesignerChangedDelegate(object sender, EventArgs e);

		/// <summary>
		/// Raised when a step of the script is added, removed or changed.
		/// </summary>
		public event DesignerChangedDelegate DesignerChanged;

		private DesignSurface surface;
		private WorkflowLoader loader;
		private WorkflowView view;
		private ToadPropertyGrid propertyGrid;
		private Toolbox toolbox;
		private bool addedActivityFromToolBox;
		private ArrayList priorSelectedActs = new ArrayList();

		public ToadPropertyGrid PropertyGrid
		{
			get { return propertyGrid; }
			set { propertyGrid = value; }
		}

		public Toolbox Toolbox
		{
			get { return toolbox; }
			set { toolbox = value; }
		}

		public WorkflowView View
		{
			get { return view; }
		}

		public WorkflowLoader Loader
		{
			get { return loader; }
		}

		public IComponentChangeService ChangeService
		{
			get { return (IComponentChangeService)GetService(typeof(IComponentChangeService)); }
		}

		/// <summary>
		/// Set while a step dropped from the toolbox is being added, so its panel opens selected.
		/// </summary>
		public bool AddedActivityFromToolBox
		{
			get { return addedActivityFromToolBox; }
			set { addedActivityFromToolBox = value; }
		}

		public ArrayList PriorSelectedActs
		{
			get { return priorSelectedActs; }
			set { priorSelectedActs = value; }
		}

		/// <summary>
		/// The script's name, kept by its description step.
		/// </summary>
		public string ScriptName
		{
			get
			{
				DefaultDescriptionActivity description = GetDefaultDescriptionActivity();
				return description != null ? description.ScriptName : string.Empty;
			}
			set
			{
				DefaultDescriptionActivity description = GetDefaultDescriptionActivity();
				if (description != null)
				{
					description.ScriptName = value;
				}
			}
		}

		public new object GetService(Type serviceType)
		{
			return surface != null ? surface.GetService(serviceType) : null;
		}

		/// <summary>
		/// Loads a script (.xoml) into a new design surface and shows its view.
		/// </summary>
		public void LoadWorkflow(string xomlFile)
		{
			SuspendLayout();
			UnloadWorkflow();

			ServiceContainer services = new ServiceContainer();
			if (toolbox != null)
			{
				services.AddService(typeof(IToolboxService), toolbox);
			}
			surface = new DesignSurface(services);
			loader = new WorkflowLoader(this, toolbox, toolbox);
			loader.Xoml = xomlFile;
			surface.BeginLoad(loader);

			IDesignerHost host = (IDesignerHost)GetService(typeof(IDesignerHost));
			if (host != null && host.RootComponent != null)
			{
				IRootDesigner rootDesigner = host.GetDesigner(host.RootComponent) as IRootDesigner;
				if (rootDesigner != null)
				{
					view = rootDesigner.GetView(ViewTechnology.Default) as WorkflowView;
					if (view != null)
					{
						view.Dock = DockStyle.Fill;
						view.AddDesignerMessageFilter(new CustomMessageFilter(this, view, loader));
						Controls.Add(view);
					}
				}
				ISelectionService selection = (ISelectionService)GetService(typeof(ISelectionService));
				if (selection != null)
				{
					selection.SelectionChanged += OnSelectionChanged;
				}
				IComponentChangeService changes = ChangeService;
				if (changes != null)
				{
					changes.ComponentChanged += delegate { OnDesignerChanged(); };
					changes.ComponentAdded += delegate { OnDesignerChanged(); };
					changes.ComponentRemoved += delegate { OnDesignerChanged(); };
				}
			}
			ResumeLayout(true);

			if (!Global.BatchMode)
			{
				SelectDefaultDescriptionAndUserControl();
			}
		}

		private void UnloadWorkflow()
		{
			if (view != null)
			{
				Controls.Remove(view);
				view.Dispose();
				view = null;
			}
			if (surface != null)
			{
				surface.Dispose();
				surface = null;
			}
			loader = null;
		}

		/// <summary>
		/// Loads a script for an unattended run and applies its description step's logging,
		/// error handling and test/production settings. Returns true when the script can't run.
		/// </summary>
		public bool BatchModeSetUpErrorHandlingAndLogging(string xomlFile)
		{
			LoadWorkflow(xomlFile);
			DefaultDescriptionActivity description = GetDefaultDescriptionActivity();
			if (loader == null || loader.ThereAreErrors || description == null)
			{
				return true;
			}

			AutomationLogging.LogLevel = description.LoggingLevel;
			AutomationLogging.LogType = description.LogType;
			if (!string.IsNullOrEmpty(description.LogDir))
			{
				AutomationLogging.LogFileDir = description.LogDir;
			}
			AutomationLogging.TruncateLog = description.TruncateLog;
			AutomationLogging.AttachLogFile = description.AttachLogFile;
			UpdateDefaultErrorHandling();

			bool production = description.Mode == Mode.Production;
			ScriptErrorHandling.Instance.UpdateConnectionAndEmail(description,
				production ? description.ProdConnection : description.TestConnection,
				production ? description.ProductionEmailTo : description.TestEmailTo);
			return false;
		}

		/// <summary>
		/// Puts the description step's stop/continue on error choice on every step.
		/// </summary>
		public void UpdateDefaultErrorHandling()
		{
			DefaultDescriptionActivity description = GetDefaultDescriptionActivity();
			if (description != null)
			{
				ScriptErrorHandling.Instance.ContinueOnError = description.ContinueOnError;
				ScriptErrorHandling.Instance.UpdateStopContinueOnError(description);
				OnDesignerChanged();
			}
		}

		public ToadAutomationScript GetToadAutomationScript()
		{
			IDesignerHost host = (IDesignerHost)GetService(typeof(IDesignerHost));
			return host != null ? host.RootComponent as ToadAutomationScript : null;
		}

		/// <summary>
		/// The script's description step, its first step.
		/// </summary>
		public DefaultDescriptionActivity GetDefaultDescriptionActivity()
		{
			ToadAutomationScript script = GetToadAutomationScript();
			if (script != null && script.Activities.Count > 0)
			{
				return script.Activities[0] as DefaultDescriptionActivity;
			}
			return null;
		}

		public SendEmailActivity GetExceptionEmailActivity()
		{
			DefaultDescriptionActivity description = GetDefaultDescriptionActivity();
			return description != null ? BindVariableCheck.GetExceptionEmailActivity(description) : null;
		}

		/// <summary>
		/// Validates the selected step and hands its errors to the step (its entry panel shows them).
		/// </summary>
		public void ValidateCurrentActivity()
		{
			ISelectionService selection = (ISelectionService)GetService(typeof(ISelectionService));
			Activity activity = selection != null ? selection.PrimarySelection as Activity : null;
			if (activity == null)
			{
				return;
			}
			ValidationManager manager = new ValidationManager(this);
			ValidationErrorCollection errors = new ValidationErrorCollection();
			foreach (Validator validator in manager.GetValidators(activity.GetType()))
			{
				errors.AddRange(validator.Validate(manager, activity));
			}
			IValidationErrors holder = activity as IValidationErrors;
			if (holder != null)
			{
				holder.Errors = errors;
			}
		}

		public void SelectDefaultDescriptionAndUserControl()
		{
			DefaultDescriptionActivity description = GetDefaultDescriptionActivity();
			if (description != null)
			{
				SelectActivityAndUserControl(description);
			}
		}

		/// <summary>
		/// Selects the step in the view, the property grid and the document's entry panels.
		/// </summary>
		public void SelectActivityAndUserControl(Activity activity)
		{
			ISelectionService selection = (ISelectionService)GetService(typeof(ISelectionService));
			if (selection != null)
			{
				selection.SetSelectedComponents(new object[] { activity }, SelectionTypes.Replace);
			}
			ShowActivity(activity);
		}

		private void OnSelectionChanged(object sender, EventArgs e)
		{
			ISelectionService selection = (ISelectionService)sender;
			Activity activity = selection.PrimarySelection as Activity;
			if (activity != null)
			{
				ShowActivity(activity);
			}
		}

		private void ShowActivity(Activity activity)
		{
			if (propertyGrid != null)
			{
				propertyGrid.SelectedObject = activity;
			}
			AutomationForm form = Global.MainForm != null ? Global.MainForm.ActiveDocument as AutomationForm : null;
			if (form != null)
			{
				form.CurrentActivity = activity;
			}
		}

		private void OnDesignerChanged()
		{
			if (DesignerChanged != null)
			{
				DesignerChanged(this, EventArgs.Empty);
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				UnloadWorkflow();
			}
			base.Dispose(disposing);
		}
	}
}
