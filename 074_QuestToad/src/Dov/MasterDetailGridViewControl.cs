/*
 * Pairs a master grid with a detail area that follows the master's focused row. Whenever the
 * master grid's focused row or data source changes, the control finds the focused FastRow and
 * fills three panels: a description from an optional delegate, a property table from another
 * optional delegate, and a detail grid fed by the detail Trl that the master Trl supplies when it
 * is an ITrlDetail. UpdateUIControls then hides each panel that ended up empty. The detail Trl's
 * Updated event is re-subscribed on each assignment, so the detail grid reloads when its source
 * reports a change.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Windows.Forms;

using DevExpress.XtraGrid.Views.Base;
using DevExpress.Skins;

using Quest.FastData;
using Quest.Toad.Grid.Vertical;
using Quest.Toad.Trl;

namespace Quest.Toad.Dov
{
	public class MasterDetailGridViewControl : BaseGridViewControl
	{
		public delegate string FocusedRowGetDescriptionDelegate(FastRow row);

		public delegate FastTable FocusedRowGetPropertiesDelegate(FastRow row);

		/// <summary>
		/// Detail source currently shown; assign it only through DetailTrl so the Updated
		/// subscription stays in step with it.
		/// </summary>
		private Trl.ITrl detailTrl;

		/// <summary>
		/// Both delegates are optional; when one is null its panel gets null content and is hidden.
		/// </summary>
		private FocusedRowGetPropertiesDelegate focusedRowPropertiesDelegate = null;
		private FocusedRowGetDescriptionDelegate focusedRowDescriptionDelegate = null;
		private System.ComponentModel.IContainer components;

		public MasterDetailGridViewControl()
		{
			InitializeComponent();
			detailGrid.GridView.OptionsBehavior.Editable = false;
			detailGrid.CardView.OptionsBehavior.Editable = false;
			// Focus changes and data source changes both end in DisplayDetails.
			Grid.GridView.FocusedRowChanged += grid_FocusedRowChanged;
			Grid.GridView.DataSourceChanged += grid_DataSourceChanged;
			Grid.GridView.SelectionChanged += grid_SelectionChanged;
		}

		public MasterDetailGridViewControl(Quest.Toad.Trl.CreateTrlCallback createTrl) :
			this()
		{
			CreateTrlCallback = createTrl;
		}

		public virtual Trl.ITrl DetailTrl
		{
			get { return detailTrl; }
			// Detaches from the old Trl before storing the new one, so a replaced source can no
			// longer reach DetailTrlUpdated; assigning null (as Dispose does) only detaches.
			set
			{
				ITrlUpdate trlUpdate = detailTrl as ITrlUpdate;
				if (trlUpdate != null)
				{
					trlUpdate.Updated -= DetailTrlUpdated;
				}

				detailTrl = value;

				trlUpdate = detailTrl as ITrlUpdate;
				if (trlUpdate != null)
				{
					trlUpdate.Updated += DetailTrlUpdated;
				}
			}
		}

		public FocusedRowGetPropertiesDelegate FocusedRowPropertiesDelegate
		{
			get { return focusedRowPropertiesDelegate; }
			set { focusedRowPropertiesDelegate = value; }
		}

		public FocusedRowGetDescriptionDelegate FocusedRowDescriptionDelegate
		{
			get { return focusedRowDescriptionDelegate; }
			set { focusedRowDescriptionDelegate = value; }
		}

		public string DescriptionCaption
		{
			get { return labelControlDescription.Text; }
			set { labelControlDescription.Text = value; }
		}

		public string DetailsCaption
		{
			get { return labelControlDetails.Text; }
			set { labelControlDetails.Text = value; }
		}

		public string PropertiesCaption
		{
			get { return labelControlProperties.Text; }
			set { labelControlProperties.Text = value; }
		}

		/// <summary>
		/// Returns oldControl itself when it can show trl as is: same runtime Trl type and same
		/// CreateTrlCallback, plus an equal Statement when both are BaseSqlTrl. A mix of one
		/// BaseSqlTrl and one other Trl, or an oldControl of another type, yields a new control.
		/// For example, two BaseSqlTrl of one type with different statements get a new control.
		/// Reuse does not assign trl to the returned control.
		/// </summary>
		public static MasterDetailGridViewControl CheckControl(ITrl trl, Control oldControl, CreateTrlCallback createTrlCallback)
		{
			MasterDetailGridViewControl mdcontrol = oldControl as MasterDetailGridViewControl;
			if (mdcontrol != null)
			{
				BaseSqlTrl oldSqlTrl = mdcontrol.Trl as BaseSqlTrl;
				BaseSqlTrl newSqlTrl = trl as BaseSqlTrl;

				// This branch covers sources where neither side is a BaseSqlTrl. Reuse needs a
				// current Trl of the same runtime type, and the same callback.
				if (oldSqlTrl == null && newSqlTrl == null)
				{
					if (mdcontrol.Trl != null && trl.GetType() == mdcontrol.Trl.GetType() &&
						mdcontrol.CreateTrlCallback == createTrlCallback)
					{
						return mdcontrol;
					}
				}
				else if (oldSqlTrl != null && newSqlTrl != null && oldSqlTrl.GetType() == newSqlTrl.GetType() &&
					oldSqlTrl.Statement == newSqlTrl.Statement &&
					mdcontrol.CreateTrlCallback == createTrlCallback)
				{
					return mdcontrol;
				}
			}

			mdcontrol = new MasterDetailGridViewControl(createTrlCallback);
			return mdcontrol;
		}

		/// <summary>
		/// Negative handles are clamped to 0, so the first row's details are shown instead. Inside,
		/// the local detailTrl shadows the field, while DetailTrl refers to the field through the
		/// property.
		/// </summary>
		private void DisplayDetails(int focusedRowHandle)
		{
			string description = null;
			FastTable properties = null;

			ITrl detailTrl = null;
			if (focusedRowHandle < 0)
			{
				focusedRowHandle = 0;
			}

			if (Trl != null && focusedRowHandle >= 0)
			{
				FastRow row = GetCurrentRow(focusedRowHandle);
				if (row != null)
				{
					if (focusedRowPropertiesDelegate != null)
					{
						properties = focusedRowPropertiesDelegate(row);
					}

					if (FocusedRowDescriptionDelegate != null)
					{
						description = FocusedRowDescriptionDelegate(row);
					}

					ITrlDetail dtrl = Trl as ITrlDetail;
					if (dtrl != null)
					{
						detailTrl = dtrl.DetailTrl(row);
					}
				}
			}

			// The detail source is replaced only when either side is null or the Locations differ.
			// When two rows give detail Trls with the same Location, the current grid data is kept
			// and the newly built Trl is dropped.
			if (detailTrl == null || DetailTrl == null ||
				DetailTrl.Location != detailTrl.Location)
			{
				DetailTrl = detailTrl;
				SetDetailDataSource(detailTrl);
			}

			// Always overwritten, so a missing row or delegate clears the previous row's text and
			// properties.
			memoEditDescription.Text = description;
			verticalGridControl.DataSource = properties;

			// Must run after the three panels are filled, because visibility is decided from their
			// contents.
			UpdateUIControls();
		}

		/// <summary>
		/// A null detail Trl, or one that is not ITrlData, empties the detail grid.
		/// </summary>
		private void SetDetailDataSource(ITrl detailTrl)
		{
			ITrlData data = detailTrl as ITrlData;

			if (data != null)
			{
				detailGrid.DataSource = data.Data;
			}
			else
			{
				detailGrid.DataSource = null;
			}
		}

		/// <summary>
		/// Shows a section only when it has content: non-empty description text, at least one
		/// detail row, or at least one property row. ResumeLayout sits in finally so that a failure
		/// while toggling items still resumes the layout.
		/// </summary>
		private void UpdateUIControls()
		{
			const DevExpress.XtraLayout.Utils.LayoutVisibility fontVisibility =
				DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
			const DevExpress.XtraLayout.Utils.LayoutVisibility contentVisibility =
				DevExpress.XtraLayout.Utils.LayoutVisibility.Always;
			DevExpress.XtraLayout.Utils.LayoutVisibility descriptionVisibility = fontVisibility;
			DevExpress.XtraLayout.Utils.LayoutVisibility detailsVisibility = fontVisibility;
			DevExpress.XtraLayout.Utils.LayoutVisibility propertiesVisibility = fontVisibility;

			try
			{
				if (!String.IsNullOrEmpty(memoEditDescription.Text))
				{
					descriptionVisibility = contentVisibility;
				}

				if (detailGrid.GridView.RowCount > 0)
				{
					detailsVisibility = contentVisibility;
				}

				if (verticalGridControl.GridControl.Rows.Count > 0)
				{
					propertiesVisibility = contentVisibility;
				}

				layoutControl1.SuspendLayout();

				layoutControlDescription.Visibility = labelControlDescription.Visibility = descriptionVisibility;
				layoutControlDetails.Visibility = labelControlDetails.Visibility = detailsVisibility;
				layoutControlProperties.Visibility = labelControlProperties.Visibility = propertiesVisibility;

				// The splitter between details and properties, and the spacer above it, appear
				// only when both sections are visible.
				if (layoutControlDetails.Visible && layoutControlProperties.Visible)
				{
					splitterDetailsProperties.Visibility = emptySpaceItem1.Visibility =
						DevExpress.XtraLayout.Utils.LayoutVisibility.Always;
				}
				else
				{
					splitterDetailsProperties.Visibility = emptySpaceItem1.Visibility =
						DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
				}

				// When all three sections are hidden, the whole layout and the outer splitter are
				// hidden too.
				layoutControl1.Visible = splitterControl.Visible = layoutControlDescription.Visible ||
					layoutControlDetails.Visible || layoutControlProperties.Visible;
			}
			finally
			{
				layoutControl1.ResumeLayout();
			}
		}

		/// <summary>
		/// Row handles differ from data indices once the view is sorted or grouped, so the handle
		/// is mapped to a data source index first. The result is null when there is no data row for
		/// the handle or when Grid.DataSource is not a FastTable.
		/// </summary>
		private FastRow GetCurrentRow(int focusedRowHandle)
		{
			ColumnView view = Grid.GridView;

			int rowIndex = view.GetDataSourceRowIndex(focusedRowHandle);
			if (rowIndex >= 0)
			{
				FastTable dataTable = Grid.DataSource as FastTable;
				if (dataTable != null)
				{
					FastRow row = dataTable.Rows[rowIndex];

					return row;
				}
			}

			return null;
		}

		/// <summary>
		/// Reacts only when the sender's Location matches the current detail Trl, and it reloads
		/// only the detail grid and visibility, not the description or properties.
		/// </summary>
		private void DetailTrlUpdated(object sender, EventArgs e)
		{
			if (detailTrl != null)
			{
				ITrl trl = sender as ITrl;
				if (trl != null && detailTrl.Location == trl.Location)
				{
					SetDetailDataSource(detailTrl);
					UpdateUIControls();
				}
			}
		}

		private void grid_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
		{
			DisplayDetails(e.FocusedRowHandle);
		}

		private void grid_DataSourceChanged(object sender, EventArgs e)
		{
			DisplayDetails(Grid.GridView.FocusedRowHandle);
		}

		private void grid_SelectionChanged(object sender, DevExpress.Data.SelectionChangedEventArgs e)
		{
		}

		[ExcludeFromCodeCoverage]
		protected override void Dispose(bool disposing)
		{
			// Runs whether or not disposing is true, so the Updated handler is always detached.
			DetailTrl = null;
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources =
				new System.ComponentModel.ComponentResourceManager(typeof(MasterDetailGridViewControl));
			this.detailGrid = new Quest.Toad.Grid.ToadGridControl();
			this.verticalGridControl = new Quest.Toad.Grid.Vertical.VerticalGridControl();
			this.layoutControl1 = new DevExpress.XtraLayout.LayoutControl();
			this.memoEditDescription = new DevExpress.XtraEditors.MemoEdit();
			this.layoutControlGroup1 = new DevExpress.XtraLayout.LayoutControlGroup();
			this.layoutControlDescription = new DevExpress.XtraLayout.LayoutControlItem();
			this.layoutControlDetails = new DevExpress.XtraLayout.LayoutControlItem();
			this.layoutControlProperties = new DevExpress.XtraLayout.LayoutControlItem();
			this.labelControlDescription = new DevExpress.XtraLayout.SimpleLabelItem();
			this.labelControlDetails = new DevExpress.XtraLayout.SimpleLabelItem();
			this.labelControlProperties = new DevExpress.XtraLayout.SimpleLabelItem();
			this.splitterDetailsProperties = new DevExpress.XtraLayout.SplitterItem();
			this.emptySpaceItem1 = new DevExpress.XtraLayout.EmptySpaceItem();
			this.splitterControl = new DevExpress.XtraEditors.SplitterControl();
			((System.ComponentModel.ISupportInitialize)(this.layoutControl1)).BeginInit();
			this.layoutControl1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.memoEditDescription.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.layoutControlDescription)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.layoutControlDetails)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.layoutControlProperties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.labelControlDescription)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.labelControlDetails)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.labelControlProperties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.splitterDetailsProperties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem1)).BeginInit();
			this.SuspendLayout();
			// 
			// grid
			// 
			this.helpTopicProvider.SetHelpFile(this.grid, "");
			this.helpTopicProvider.SetHelpTopic(this.grid, "");
			this.grid.MinimumSize = new System.Drawing.Size(300, 100);
			resources.ApplyResources(this.grid, "grid");
			// 
			// detailGrid
			// 
			this.detailGrid.AllowDeleteRow = false;
			this.detailGrid.AllowFooter = Quest.Toad.Grid.SettingOverride.False;
			this.detailGrid.AllowInsertRow = false;
			this.detailGrid.AutoValidate = System.Windows.Forms.AutoValidate.Disable;
			this.detailGrid.ColumnAutoWidth = false;
			this.detailGrid.ConfirmationRowDeletion = true;
			this.detailGrid.Connection = null;
			this.detailGrid.Editable = false;
			this.helpTopicProvider.SetHelpFile(this.detailGrid, "");
			this.helpTopicProvider.SetHelpTopic(this.detailGrid, "");
			resources.ApplyResources(this.detailGrid, "detailGrid");
			this.detailGrid.Name = "detailGrid";
			this.detailGrid.ShowContextMenu = false;
			this.detailGrid.ShowNavigatorPanelEditButtons = true;
			this.detailGrid.UseEmbeddedNavigator = false;
			// 
			// verticalGridControl
			// 
			this.verticalGridControl.AllowDeleteRow = true;
			this.verticalGridControl.AllowInsertRow = true;
			this.verticalGridControl.AutoPopulateRows = true;
			this.verticalGridControl.AutoValidate = System.Windows.Forms.AutoValidate.Disable;
			this.verticalGridControl.Connection = null;
			this.verticalGridControl.DataSource = null;
			this.verticalGridControl.DefaultCategory = null;
			this.verticalGridControl.DefaultSchema = null;
			this.verticalGridControl.DisposeOldSource = false;
			this.verticalGridControl.Editable = false;
			this.verticalGridControl.ForceLeftAlignment = true;
			this.verticalGridControl.ForceSingleClickEditing = false;
			this.helpTopicProvider.SetHelpFile(this.verticalGridControl, "");
			this.helpTopicProvider.SetHelpTopic(this.verticalGridControl, "");
			this.verticalGridControl.LayoutStyle = DevExpress.XtraVerticalGrid.LayoutViewStyle.SingleRecordView;
			resources.ApplyResources(this.verticalGridControl, "verticalGridControl");
			this.verticalGridControl.Name = "verticalGridControl";
			this.verticalGridControl.ShowContextMenu = false;
			this.verticalGridControl.ShowNavigatorPanel = Quest.Toad.Grid.SettingOverride.False;
			this.verticalGridControl.ShowNavigatorPanelEditButtons = true;
			this.verticalGridControl.UseEmbeddedNavigator = false;
			// 
			// layoutControl1
			// 
			this.layoutControl1.Controls.Add(this.memoEditDescription);
			this.layoutControl1.Controls.Add(this.detailGrid);
			this.layoutControl1.Controls.Add(this.verticalGridControl);
			resources.ApplyResources(this.layoutControl1, "layoutControl1");
			this.globalImageListManager.SetGlobalImages(this.layoutControl1, null);
			this.helpTopicProvider.SetHelpFile(this.layoutControl1, "");
			this.helpTopicProvider.SetHelpTopic(this.layoutControl1, "");
			this.layoutControl1.Name = "layoutControl1";
			this.layoutControl1.Root = this.layoutControlGroup1;
			// 
			// memoEditDescription
			// 
			this.helpTopicProvider.SetHelpFile(this.memoEditDescription, "");
			this.helpTopicProvider.SetHelpTopic(this.memoEditDescription, "");
			resources.ApplyResources(this.memoEditDescription, "memoEditDescription");
			this.memoEditDescription.Name = "memoEditDescription";
			this.memoEditDescription.Properties.Appearance.BackColor =
				((System.Drawing.Color)(resources.GetObject("memoEditDescription.Properties.Appearance.BackColor")));
			this.memoEditDescription.Properties.Appearance.Options.UseBackColor = true;
			this.memoEditDescription.Properties.ReadOnly = true;
			this.memoEditDescription.StyleController = this.layoutControl1;
			// 
			// layoutControlGroup1
			// 
			resources.ApplyResources(this.layoutControlGroup1, "layoutControlGroup1");
			this.layoutControlGroup1.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.False;
			this.layoutControlGroup1.GroupBordersVisible = false;
			this.layoutControlGroup1.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.layoutControlDescription,
            this.layoutControlDetails,
            this.layoutControlProperties,
            this.labelControlDescription,
            this.labelControlDetails,
            this.labelControlProperties,
            this.splitterDetailsProperties,
            this.emptySpaceItem1});
			this.layoutControlGroup1.Location = new System.Drawing.Point(0, 0);
			this.layoutControlGroup1.Name = "Root";
			this.layoutControlGroup1.Padding = new DevExpress.XtraLayout.Utils.Padding(8, 8, 4, 8);
			this.layoutControlGroup1.Size = new System.Drawing.Size(597, 259);
			this.layoutControlGroup1.TextVisible = false;
			// 
			// layoutControlDescription
			// 
			this.layoutControlDescription.Control = this.memoEditDescription;
			resources.ApplyResources(this.layoutControlDescription, "layoutControlDescription");
			this.globalImageListManager.SetGlobalImages(this.layoutControlDescription, null);
			this.layoutControlDescription.Location = new System.Drawing.Point(0, 23);
			this.layoutControlDescription.Name = "layoutControlDescription";
			this.layoutControlDescription.Padding = new DevExpress.XtraLayout.Utils.Padding(0, 0, 0, 0);
			this.layoutControlDescription.Size = new System.Drawing.Size(581, 33);
			this.layoutControlDescription.TextLocation = DevExpress.Utils.Locations.Top;
			this.layoutControlDescription.TextSize = new System.Drawing.Size(0, 0);
			this.layoutControlDescription.TextToControlDistance = 0;
			this.layoutControlDescription.TextVisible = false;
			// 
			// layoutControlDetails
			// 
			this.layoutControlDetails.Control = this.detailGrid;
			resources.ApplyResources(this.layoutControlDetails, "layoutControlDetails");
			this.globalImageListManager.SetGlobalImages(this.layoutControlDetails, null);
			this.layoutControlDetails.Location = new System.Drawing.Point(0, 79);
			this.layoutControlDetails.Name = "layoutControlDetails";
			this.layoutControlDetails.Padding = new DevExpress.XtraLayout.Utils.Padding(0, 0, 0, 0);
			this.layoutControlDetails.Size = new System.Drawing.Size(271, 168);
			this.layoutControlDetails.TextLocation = DevExpress.Utils.Locations.Top;
			this.layoutControlDetails.TextSize = new System.Drawing.Size(0, 0);
			this.layoutControlDetails.TextToControlDistance = 0;
			this.layoutControlDetails.TextVisible = false;
			// 
			// layoutControlProperties
			// 
			this.layoutControlProperties.Control = this.verticalGridControl;
			resources.ApplyResources(this.layoutControlProperties, "layoutControlProperties");
			this.globalImageListManager.SetGlobalImages(this.layoutControlProperties, null);
			this.layoutControlProperties.Location = new System.Drawing.Point(276, 79);
			this.layoutControlProperties.Name = "layoutControlProperties";
			this.layoutControlProperties.Padding = new DevExpress.XtraLayout.Utils.Padding(0, 0, 0, 0);
			this.layoutControlProperties.Size = new System.Drawing.Size(305, 168);
			this.layoutControlProperties.TextLocation = DevExpress.Utils.Locations.Top;
			this.layoutControlProperties.TextSize = new System.Drawing.Size(0, 0);
			this.layoutControlProperties.TextToControlDistance = 0;
			this.layoutControlProperties.TextVisible = false;
			// 
			// labelControlDescription
			// 
			resources.ApplyResources(this.labelControlDescription, "labelControlDescription");
			this.globalImageListManager.SetGlobalImages(this.labelControlDescription, null);
			this.labelControlDescription.Location = new System.Drawing.Point(0, 0);
			this.labelControlDescription.Name = "labelControlDescription";
			this.labelControlDescription.Size = new System.Drawing.Size(581, 23);
			this.labelControlDescription.Spacing = new DevExpress.XtraLayout.Utils.Padding(0, 0, 4, 2);
			this.labelControlDescription.TextSize = new System.Drawing.Size(57, 13);
			// 
			// labelControlDetails
			// 
			resources.ApplyResources(this.labelControlDetails, "labelControlDetails");
			this.globalImageListManager.SetGlobalImages(this.labelControlDetails, null);
			this.labelControlDetails.Location = new System.Drawing.Point(0, 56);
			this.labelControlDetails.Name = "labelControlDetails";
			this.labelControlDetails.Size = new System.Drawing.Size(271, 23);
			this.labelControlDetails.Spacing = new DevExpress.XtraLayout.Utils.Padding(0, 0, 4, 2);
			this.labelControlDetails.TextSize = new System.Drawing.Size(57, 13);
			// 
			// labelControlProperties
			// 
			resources.ApplyResources(this.labelControlProperties, "labelControlProperties");
			this.globalImageListManager.SetGlobalImages(this.labelControlProperties, null);
			this.labelControlProperties.Location = new System.Drawing.Point(277, 56);
			this.labelControlProperties.Name = "labelControlProperties";
			this.labelControlProperties.Size = new System.Drawing.Size(304, 23);
			this.labelControlProperties.Spacing = new DevExpress.XtraLayout.Utils.Padding(0, 0, 4, 2);
			this.labelControlProperties.TextSize = new System.Drawing.Size(57, 13);
			// 
			// splitterDetailsProperties
			// 
			this.splitterDetailsProperties.AllowHotTrack = true;
			resources.ApplyResources(this.splitterDetailsProperties, "splitterDetailsProperties");
			this.globalImageListManager.SetGlobalImages(this.splitterDetailsProperties, null);
			this.splitterDetailsProperties.Location = new System.Drawing.Point(271, 79);
			this.splitterDetailsProperties.Name = "splitterDetailsProperties";
			this.splitterDetailsProperties.Size = new System.Drawing.Size(5, 168);
			this.splitterDetailsProperties.TrimClientAreaToControl = false;
			// 
			// emptySpaceItem1
			// 
			resources.ApplyResources(this.emptySpaceItem1, "emptySpaceItem1");
			this.globalImageListManager.SetGlobalImages(this.emptySpaceItem1, null);
			this.emptySpaceItem1.Location = new System.Drawing.Point(271, 56);
			this.emptySpaceItem1.MaxSize = new System.Drawing.Size(6, 23);
			this.emptySpaceItem1.MinSize = new System.Drawing.Size(6, 23);
			this.emptySpaceItem1.Name = "emptySpaceItem1";
			this.emptySpaceItem1.Size = new System.Drawing.Size(6, 23);
			this.emptySpaceItem1.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
			this.emptySpaceItem1.TextSize = new System.Drawing.Size(0, 0);
			// 
			// splitterControl
			// 
			resources.ApplyResources(this.splitterControl, "splitterControl");
			this.helpTopicProvider.SetHelpFile(this.splitterControl, "");
			this.helpTopicProvider.SetHelpTopic(this.splitterControl, "");
			this.splitterControl.Name = "splitterControl";
			this.splitterControl.TabStop = false;
			// 
			// MasterDetailGridViewControl
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.splitterControl);
			this.Controls.Add(this.layoutControl1);
			this.helpTopicProvider.SetHelpFile(this, "");
			this.helpTopicProvider.SetHelpTopic(this, "");
			this.Name = "MasterDetailGridViewControl";
			this.Controls.SetChildIndex(this.layoutControl1, 0);
			this.Controls.SetChildIndex(this.splitterControl, 0);
			this.Controls.SetChildIndex(this.grid, 0);
			((System.ComponentModel.ISupportInitialize)(this.layoutControl1)).EndInit();
			this.layoutControl1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.memoEditDescription.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.layoutControlDescription)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.layoutControlDetails)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.layoutControlProperties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.labelControlDescription)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.labelControlDetails)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.labelControlProperties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.splitterDetailsProperties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem1)).EndInit();
			this.ResumeLayout(false);

		}

		#endregion

		private Grid.ToadGridControl detailGrid;
		private Grid.Vertical.VerticalGridControl verticalGridControl;
		private DevExpress.XtraLayout.LayoutControl layoutControl1;
		private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup1;
		private DevExpress.XtraEditors.SplitterControl splitterControl;
		private DevExpress.XtraEditors.MemoEdit memoEditDescription;
		private DevExpress.XtraLayout.LayoutControlItem layoutControlDescription;
		private DevExpress.XtraLayout.LayoutControlItem layoutControlProperties;
		private DevExpress.XtraLayout.LayoutControlItem layoutControlDetails;
		private DevExpress.XtraLayout.SimpleLabelItem labelControlDescription;
		private DevExpress.XtraLayout.SimpleLabelItem labelControlDetails;
		private DevExpress.XtraLayout.SimpleLabelItem labelControlProperties;
		private DevExpress.XtraLayout.SplitterItem splitterDetailsProperties;
		private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem1;
	}
}
