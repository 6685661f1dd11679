/*
 * Shows a modal dialog listing five automation tours as radio items and fills a welcome panel with
 * the selected tour's name, description, image and requirements. Pressing Next hides the panel and
 * docks the chosen tour control in its place. The static Begin, BeginSql and BeginImport entry
 * points build the dialog, with or without preset ActivityEventArgs. On an OK result they open the
 * automation document and pass the active tour's TourEventArgs to it as context data. Radio item
 * positions, SelectedIndex and indexes into Tours all rely on the order in which InitializeTours
 * adds the tours.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using Quest.Toad.ActionManagement;
using Quest.Toad.Analyst;
using Quest.Toad.Automation.AutomationTours.CommonEventArgs;
using Quest.Toad.ConnectionManager;
using Quest.Toad.Gui;
using Quest.Toad.Gui.Confirmations;
using Quest.Toad.Util;
using System.Collections.Generic;
using Quest.Toad.Db;
using Quest.Toad.Properties;
using Resources = Quest.Toad.Properties.Resources;


namespace Quest.Toad.Automation.AutomationTours
{
	/// <summary>
	/// Wizard that lets the user pick one of the automation tours.
	/// </summary>
	public class AutomationTourWizard : BaseDialogForm
	{
		/// <summary>
		/// Filled with the selected tour's RequiredText in tourList_SelectedIndexChanged.
		/// </summary>
		private const string requireText = "In order to {0}, you will require the following:";

		private const string continueText = "Click Next to begin. If you do not have these items, samples will be provided for you.";

		/// <summary>
		/// Position in this list equals the radio item's value and the list's SelectedIndex, so
		/// both handlers index it directly.
		/// </summary>
		private List<AutomationTour> Tours;

		private string welcomeHeader;

		private string welcomeText;

		/// <summary>
		/// Set only when Next is pressed; the static entry points read its TourEventArgs after the
		/// dialog returns OK.
		/// </summary>
		private AutomationTour activeTour;

		private System.ComponentModel.IContainer components;
		private DevExpress.XtraEditors.GroupControl grpTourList;
		private DevExpress.XtraEditors.LabelControl lblTourList;
		private DevExpress.XtraEditors.RadioGroup tourList;
		private DevExpress.XtraEditors.LabelControl lblRequiredItems;
		private System.Windows.Forms.PictureBox picWorkflow;
		private DevExpress.XtraEditors.LabelControl lblWelcomeMessage;
		private DevExpress.XtraEditors.LabelControl lblWelcomeHeader;
		private DevExpress.XtraEditors.PanelControl panelWelcome;
		private DevExpress.XtraEditors.GroupControl grpRightBorder;
		private DevExpress.XtraEditors.XtraUserControl pnlButtons;
		private DevExpress.XtraEditors.SimpleButton btnCancel;
		private DevExpress.XtraEditors.SimpleButton btnBegin;
		private DevExpress.XtraEditors.LabelControl labelControl2;
		private DevExpress.XtraEditors.PanelControl panelRequiredItems;
		private DevExpress.XtraEditors.LabelControl lblRequiredItems2;

		public AutomationTourWizard()
		{
			// Must exist before InitializeTours adds to it.
			Tours = new List<AutomationTour>();

			InitializeComponent();

			// Read after InitializeComponent because the designer loads these label texts from
			// resources.
			welcomeHeader = this.lblWelcomeHeader.Text;
			welcomeText = this.lblWelcomeMessage.Text;
			this.picWorkflow.Image = Resources.AutomationIntro;

			// A null argument builds every tour without preset SQL, import file or connection.
			InitializeTours(null);

			InitializeWelcomePage();
		}

		public AutomationTourWizard(ActivityEventArgs actionEventArgs)
		{
			Tours = new List<AutomationTour>();

			InitializeComponent();

			welcomeHeader = this.lblWelcomeHeader.Text;
			welcomeText = this.lblWelcomeMessage.Text;
			this.picWorkflow.Image = Resources.AutomationIntro;

			InitializeTours(actionEventArgs);

			InitializeWelcomePage();
		}

		/// <summary>
		/// Enables the bar item whatever its current state.
		/// </summary>
		public static void ActionIdle(BarItem item)
		{
			item.Enabled = true;
		}

		/// <summary>
		/// Returns true only when the dialog closes with OK; any other result, including Cancel,
		/// gives false.
		/// </summary>
		public static bool Begin(object sender, ItemClickEventArgs e)
		{
			using (var dialog = new AutomationTourWizard())
			{
				if (dialog.ShowDialog() == DialogResult.OK)
				{
					// The document is opened before ActiveDocument is read; if the active document
					// is not an IAnalystContext, the tour args are not passed on, yet true is
					// still returned.
					OpenDocument("Automation.ToadAutomation");
					CommonEventArgs.ITourEventArgs args = dialog.activeTour.TourEventArgs;
					var form = Global.MainForm.ActiveDocument as IAnalystContext;
					if (form != null)
						form.ContextData = args;

					return (true);
				}
			}
			return (false);
		}

		/// <summary>
		/// Presets the SQL text. With no connection, it tries the bundled database of the "Access"
		/// provider instead.
		/// </summary>
		public static bool BeginSql(string sql, IConnection connection)
		{
			var args = new ActivityEventArgs
			{
				SqlStatement = sql,
			};

			if (connection != null)
				args.Mediator = (ConnectMediator)connection.ConnectOptions;
			else
			{
				var provider = Provider.Instance("Access");
				if (provider != null)
				{
					try
					{
						// Any exception from the bundled connection is swallowed, leaving Mediator
						// unset, and the wizard still opens.
						args.Mediator = provider.ConnectToBundledDatabase(true);
					}
					catch
					{}
				}
			}

			using (var dialog = new AutomationTourWizard(args))
			{
				if (dialog.ShowDialog() == DialogResult.OK)
				{
					OpenDocument("Automation.ToadAutomation");
					CommonEventArgs.ITourEventArgs tourArgs = dialog.activeTour.TourEventArgs;
					var form = Global.MainForm.ActiveDocument as IAnalystContext;
					if (form != null)
						form.ContextData = tourArgs;

					return (true);
				}
			}
			return (false);
		}

		/// <summary>
		/// There is no fallback connection here: connection.ConnectOptions is cast directly to
		/// ConnectMediator.
		/// </summary>
		public static bool BeginImport(string importFileName, IConnection connection)
		{
			var args = new ActivityEventArgs
			{
				ImportTemplateFileName = importFileName,
				Mediator = (ConnectMediator)connection.ConnectOptions,
			};

			using (var dialog = new AutomationTourWizard(args))
			{
				// Preselects the import tour, which is third in the order InitializeTours adds
				// them; reordering that list changes which tour opens here.
				dialog.tourList.SelectedIndex = 2;
				if (dialog.ShowDialog() == DialogResult.OK)
				{
					OpenDocument("Automation.ToadAutomation");
					CommonEventArgs.ITourEventArgs tourArgs = dialog.activeTour.TourEventArgs;
					var form = Global.MainForm.ActiveDocument as IAnalystContext;
					if (form != null)
						form.ContextData = tourArgs;

					return (true);
				}
			}
			return (false);
		}

		/// <summary>
		/// An unknown action name creates nothing. Layout resumes in finally, so it is restored
		/// even if document creation throws. DoEvents then handles pending messages before the
		/// caller reads ActiveDocument.
		/// </summary>
		private static void OpenDocument(string actionId)
		{
			// we are about to start up a really big operation
			// lets tell the main form to refresh at the very end of this
			Global.MainForm.SuspendLayout();
			try
			{
				ActionEntry action = ActionManager.GetActionByName(actionId);
				if (action != null)
					DocumentForm.CreateDocument(action);
			}
			finally
			{
				// allow the form to draw once per all the changes we did above
				Global.MainForm.ResumeLayout(true);
				Application.DoEvents();
			}
		}

		/// <summary>
		/// The order here fixes each tour's radio index: ExportDataAndEmail is 0, ExecuteScript 1,
		/// ImportWizard 2, ExceptionReporting 3, LoopDataset 4.
		/// </summary>
		private void InitializeTours(ActivityEventArgs args)
		{
			Tours.Add(new ExportDataAndEmailTour.ExportDataAndEmail(args));
			Tours.Add((new ExecuteScriptTour.ExecuteScript(args)));
			Tours.Add(new ImportWizardTour.ImportWizard(args));
			Tours.Add(new ExceptionReportingTour.ExceptionReporting(args));
			Tours.Add(new LoopDatasetTour.LoopDataset(args));
		}

		/// <summary>
		/// A tour whose TourEnabled is false is listed but cannot be picked. The list grows 25
		/// pixels per tour, so five tours add 125 pixels to its designer height.
		/// </summary>
		private void InitializeWelcomePage()
		{
			int count = 0;
			foreach (var automationTour in Tours)
			{
				var tmpRadioGroupItem = new RadioGroupItem(count, automationTour.TourName)
				{
					Enabled = automationTour.TourEnabled,
				};

				this.tourList.Properties.Items.Add(tmpRadioGroupItem);

				this.tourList.Size = new Size((this.tourList.Size).Width, this.tourList.Size.Height + 25);

				count++;
			}
		}

		/// <summary>
		/// Rebuilds the requirement labels from scratch on each selection, so labels from the
		/// previous tour do not remain.
		/// </summary>
		private void tourList_SelectedIndexChanged(object sender, EventArgs e)
		{
			int index = this.tourList.SelectedIndex;
			AutomationTour tour = Tours[index];

			this.lblWelcomeHeader.Text = tour.TourName;
			this.lblWelcomeMessage.Text = tour.TourDescription;
			this.picWorkflow.Image = tour.IntroImage;

			this.lblRequiredItems.Text = string.Format(requireText, tour.RequiredText);
			this.panelRequiredItems.Controls.Clear();
			// Each label is docked Top, and a control added later is docked above the earlier
			// ones. Reversing the list first makes the labels appear in RequiredItems order, e.g.
			// A, B, C added as C, B, A shows A at the top.
			var required = Enumerable.Reverse(tour.RequiredItems).ToList();
			foreach (var requirement in required)
			{
				var labelControl = new LabelControl();
				labelControl.Appearance.ImageAlign = ContentAlignment.MiddleLeft;
				labelControl.ImageAlignToText = ImageAlignToText.LeftCenter;
				// The icon depends only on the requirement's Available flag.
				if (requirement.Available)
				{
					labelControl.Appearance.Image = Global.ImageList.Images[15];
				}
				else
				{
					labelControl.Appearance.Image = Global.ImageList.Images[16];
				}
				labelControl.Dock = DockStyle.Top;
				labelControl.Text = (requirement.Description);
				this.panelRequiredItems.Controls.Add(labelControl);
			}

			this.lblRequiredItems2.Text = continueText;
			// Next is enabled only after a tour has been chosen here.
			this.btnBegin.Enabled = true;
		}

		/// <summary>
		/// Guards against pressing Next with no tour selected; the dialog then stays on the welcome
		/// page.
		/// </summary>
		private void btnBegin_Click(object sender, EventArgs e)
		{
			if (this.tourList.SelectedIndex == -1)
			{
				ConfirmationForm.Show(ConfirmationButtons.OK, SystemIcons.Warning, Global.ApplicationTitle,
									  "No Tour topic selected. Please choose one of the common tasks and press the Next button again.");
				return;
			}

			// Hides the welcome panel; the tour control is added to the form and docked Fill so it
			// takes the panel's place.
			this.panelWelcome.Visible = false;

			AutomationTour tour = Tours[this.tourList.SelectedIndex];
			this.activeTour = tour;

			this.Controls.Add(tour);
			tour.Visible = true;
			tour.Dock = DockStyle.Fill;

			this.Text = String.Format("Automation Tour - {0}", tour.TourName);
		}

		private void btnCancel_Click(object sender, EventArgs e)
		{
			this.Close();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
		  base.Dispose(disposing);
		}

		#region Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new ComponentResourceManager(typeof (AutomationTourWizard));
			this.lblRequiredItems = new DevExpress.XtraEditors.LabelControl();
			this.lblWelcomeMessage = new DevExpress.XtraEditors.LabelControl();
			this.lblWelcomeHeader = new DevExpress.XtraEditors.LabelControl();
			this.grpTourList = new DevExpress.XtraEditors.GroupControl();
			this.tourList = new DevExpress.XtraEditors.RadioGroup();
			this.lblTourList = new DevExpress.XtraEditors.LabelControl();
			this.panelWelcome = new DevExpress.XtraEditors.PanelControl();
			this.lblRequiredItems2 = new DevExpress.XtraEditors.LabelControl();
			this.panelRequiredItems = new DevExpress.XtraEditors.PanelControl();
			this.pnlButtons = new DevExpress.XtraEditors.XtraUserControl();
			this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
			this.btnBegin = new DevExpress.XtraEditors.SimpleButton();
			this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
			this.grpRightBorder = new DevExpress.XtraEditors.GroupControl();
			this.picWorkflow = new System.Windows.Forms.PictureBox();
			((System.ComponentModel.ISupportInitialize)(this.grpTourList)).BeginInit();
			this.grpTourList.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.tourList.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.panelWelcome)).BeginInit();
			this.panelWelcome.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.panelRequiredItems)).BeginInit();
			this.pnlButtons.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.grpRightBorder)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.picWorkflow)).BeginInit();
			this.SuspendLayout();
			this.globalImageListManager.SetGlobalImages(this.toolTip, null);
			this.lblRequiredItems.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Top;
			resources.ApplyResources(this.lblRequiredItems, "lblRequiredItems");
			this.helpTopicProvider.SetHelpFile(this.lblRequiredItems, "");
			this.helpTopicProvider.SetHelpTopic(this.lblRequiredItems, "");
			this.lblRequiredItems.Name = "lblRequiredItems";
			this.lblWelcomeMessage.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Top;
			this.lblWelcomeMessage.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.NoWrap;
			resources.ApplyResources(this.lblWelcomeMessage, "lblWelcomeMessage");
			this.helpTopicProvider.SetHelpFile(this.lblWelcomeMessage, "");
			this.helpTopicProvider.SetHelpTopic(this.lblWelcomeMessage, "");
			this.lblWelcomeMessage.Name = "lblWelcomeMessage";
			this.lblWelcomeHeader.Appearance.Font = (System.Drawing.Font)resources.GetObject("lblWelcomeHeader.Appearance.Font");
			this.helpTopicProvider.SetHelpFile(this.lblWelcomeHeader, "");
			this.helpTopicProvider.SetHelpTopic(this.lblWelcomeHeader, "");
			resources.ApplyResources(this.lblWelcomeHeader, "lblWelcomeHeader");
			this.lblWelcomeHeader.Name = "lblWelcomeHeader";
			this.grpTourList.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this.grpTourList.Controls.Add(this.tourList);
			this.grpTourList.Controls.Add(this.lblTourList);
			resources.ApplyResources(this.grpTourList, "grpTourList");
			this.helpTopicProvider.SetHelpFile(this.grpTourList, "");
			this.helpTopicProvider.SetHelpTopic(this.grpTourList, "");
			this.grpTourList.Name = "grpTourList";
			this.grpTourList.ShowCaption = false;
			resources.ApplyResources(this.tourList, "tourList");
			this.helpTopicProvider.SetHelpFile(this.tourList, "");
			this.helpTopicProvider.SetHelpTopic(this.tourList, "");
			this.tourList.Name = "tourList";
			this.tourList.Properties.Appearance.BackColor = (Color)resources.GetObject("tourList.Properties.Appearance.BackColor");
			this.tourList.Properties.Appearance.Options.UseBackColor = true;
			this.tourList.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this.tourList.Properties.GlyphAlignment = HorzAlignment.Default;
			this.tourList.SelectedIndexChanged += new EventHandler(this.tourList_SelectedIndexChanged);
			this.lblTourList.Appearance.BackColor = (Color)resources.GetObject("lblTourList.Appearance.BackColor");
			resources.ApplyResources(this.lblTourList, "lblTourList");
			this.helpTopicProvider.SetHelpFile(this.lblTourList, "");
			this.helpTopicProvider.SetHelpTopic(this.lblTourList, "");
			this.lblTourList.Name = "lblTourList";
			this.panelWelcome.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this.panelWelcome.Controls.Add(this.lblRequiredItems2);
			this.panelWelcome.Controls.Add(this.panelRequiredItems);
			this.panelWelcome.Controls.Add(this.pnlButtons);
			this.panelWelcome.Controls.Add(this.grpRightBorder);
			this.panelWelcome.Controls.Add(this.grpTourList);
			this.panelWelcome.Controls.Add(this.lblWelcomeHeader);
			this.panelWelcome.Controls.Add(this.lblWelcomeMessage);
			this.panelWelcome.Controls.Add(this.picWorkflow);
			this.panelWelcome.Controls.Add(this.lblRequiredItems);
			resources.ApplyResources(this.panelWelcome, "panelWelcome");
			this.helpTopicProvider.SetHelpFile(this.panelWelcome, "");
			this.helpTopicProvider.SetHelpTopic(this.panelWelcome, "");
			this.panelWelcome.Name = "panelWelcome";
			this.lblRequiredItems2.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Top;
			resources.ApplyResources(this.lblRequiredItems2, "lblRequiredItems2");
			this.lblRequiredItems2.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this.helpTopicProvider.SetHelpFile(this.lblRequiredItems2, "");
			this.helpTopicProvider.SetHelpTopic(this.lblRequiredItems2, "");
			this.lblRequiredItems2.Name = "lblRequiredItems2";
			this.panelRequiredItems.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this.helpTopicProvider.SetHelpFile(this.panelRequiredItems, "");
			this.helpTopicProvider.SetHelpTopic(this.panelRequiredItems, "");
			resources.ApplyResources(this.panelRequiredItems, "panelRequiredItems");
			this.panelRequiredItems.Name = "panelRequiredItems";
			this.pnlButtons.Controls.Add(this.btnCancel);
			this.pnlButtons.Controls.Add(this.btnBegin);
			this.pnlButtons.Controls.Add(this.labelControl2);
			resources.ApplyResources(this.pnlButtons, "pnlButtons");
			this.helpTopicProvider.SetHelpFile(this.pnlButtons, "");
			this.helpTopicProvider.SetHelpTopic(this.pnlButtons, "");
			this.pnlButtons.Name = "pnlButtons";
			resources.ApplyResources(this.btnCancel, "btnCancel");
			this.globalImageListManager.SetGlobalImages(this.btnCancel, null);
			this.helpTopicProvider.SetHelpFile(this.btnCancel, "");
			this.helpTopicProvider.SetHelpTopic(this.btnCancel, "");
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
			resources.ApplyResources(this.btnBegin, "btnBegin");
			this.globalImageListManager.SetGlobalImages(this.btnBegin, null);
			this.helpTopicProvider.SetHelpFile(this.btnBegin, "");
			this.helpTopicProvider.SetHelpTopic(this.btnBegin, "");
			this.btnBegin.Name = "btnBegin";
			this.btnBegin.Click += new EventHandler(this.btnBegin_Click);
			resources.ApplyResources(this.labelControl2, "labelControl2");
			this.helpTopicProvider.SetHelpFile(this.labelControl2, "");
			this.helpTopicProvider.SetHelpTopic(this.labelControl2, "");
			this.labelControl2.LineLocation = LineLocation.Top;
			this.labelControl2.LineVisible = true;
			this.labelControl2.Name = "labelControl2";
			this.grpRightBorder.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Simple;
			resources.ApplyResources(this.grpRightBorder, "grpRightBorder");
			this.helpTopicProvider.SetHelpFile(this.grpRightBorder, "");
			this.helpTopicProvider.SetHelpTopic(this.grpRightBorder, "");
			this.grpRightBorder.Name = "grpRightBorder";
			this.grpRightBorder.ShowCaption = false;
			this.helpTopicProvider.SetHelpFile(picWorkflow, "");
			this.helpTopicProvider.SetHelpTopic(picWorkflow, "");
			resources.ApplyResources(this.picWorkflow, "picWorkflow");
			this.picWorkflow.Name = "picWorkflow";
			this.picWorkflow.TabStop = false;
			//
			// $this
			//
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.panelWelcome);
			this.helpTopicProvider.SetHelpFile(this, "");
			this.helpTopicProvider.SetHelpTopic(this, "");
			this.Name = "AutomationTourWizard";
			((System.ComponentModel.ISupportInitialize)(this.grpTourList)).EndInit();
			this.grpTourList.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.tourList.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.panelWelcome)).EndInit();
			this.panelWelcome.ResumeLayout(false);
			this.panelWelcome.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.panelRequiredItems)).EndInit();
			this.pnlButtons.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.grpRightBorder)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.picWorkflow)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion
	}
}
