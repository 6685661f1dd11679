/*
 * Builds a document window that collects database objects into a report item list, lets the user
 * edit report settings, saves and reloads that setup as an XML file, and starts report generation.
 * Objects arrive by drag and drop, through the static AddTrls entry point, or from a loaded file,
 * and all of them pass through AddTrl. AddTrl rejects duplicates, binds the form to the first
 * connection's ReportGenerator, and creates the data set and default settings. Items share
 * defaultSettings by reference until one is given its own clone, and that reference identity marks
 * item-specific settings. shownSettings records what the two checklists display, and ApplySettings
 * writes the checklist state back before the display switches, a file is saved or a report is
 * generated.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;
using DevExpress.XtraBars;
using NJFLib.Controls;
using Quest.Toad.ActionManagement;
using Quest.Toad.DatabaseBrowser;
using Quest.Toad.Db;
using Quest.Toad.Exceptions;
using Quest.Toad.Gui;
using Quest.Toad.Gui.Confirmations;
using Quest.Toad.Trl;
using Quest.Toad.Util;
using Quest.Toad.Util.Iterators;

namespace Quest.Toad.SchemaReport
{
	public sealed class SchemaReportForm : DocumentForm, ITrlReceiver
	{
		private IContainer components;
		private CollapsibleSplitter collapsibleSplitter;
		private Panel itemPanel;
		private DevExpress.XtraEditors.ImageListBoxControl itemList;
		private Label itemLabel;
		private Panel settingPanel;
		private DevExpress.XtraEditors.CheckedListBoxControl settingControl;
		private Label settingLabel;
		private CollapsibleSplitter itemCollapsibleSplitter;
		private Panel itemSettingPanel;
		private DevExpress.XtraEditors.CheckedListBoxControl itemSettingControl;
		private Label itemSettingLabel;
		/// <summary>
		/// Null until the first object with a connection is added; after that, objects whose
		/// connection maps to a different generator are rejected in AddTrl.
		/// </summary>
		private ReportGenerator reportGenerator;
		/// <summary>
		/// Shared settings instance. Items without their own settings point at this exact object,
		/// and ReferenceEquals against it is how the code tells item-specific settings apart.
		/// </summary>
		private ReportSettings defaultSettings;
		/// <summary>
		/// Settings currently loaded into the checklists. Null means the checklists hold nothing
		/// that ApplySettings should copy back.
		/// </summary>
		private ReportSettings shownSettings;
		/// <summary>
		/// Supplies the property group and property rows that fill both checklists; created
		/// together with defaultSettings in AddTrl.
		/// </summary>
		private BaseReportDataSet reportDataSet;

		/// <summary>
		/// Disposes the designer container and, under the same condition, the report data set
		/// created in AddTrl.
		/// </summary>
		protected override void Dispose (bool disposing) {
			if ( disposing && components != null ) {
				components.Dispose();
				if ( reportDataSet != null ) {
					reportDataSet.Dispose();
				}
			}

			base.Dispose ( disposing );
		}
		
		/// <summary>
		/// Designer layout: two collapsible side panels for the global and item-specific setting
		/// checklists, plus the item list panel, with handlers wired for selection, the Delete key
		/// and drag and drop.
		/// </summary>
		private void InitializeComponent () {
			this.components = new System.ComponentModel.Container ();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager (typeof ( SchemaReportForm ) );
			this.collapsibleSplitter = new NJFLib.Controls.CollapsibleSplitter ();
			this.settingPanel = new System.Windows.Forms.Panel ();
			this.settingControl = new DevExpress.XtraEditors.CheckedListBoxControl ();
			this.settingLabel = new System.Windows.Forms.Label ();
			this.itemPanel = new System.Windows.Forms.Panel ();
			this.itemList = new DevExpress.XtraEditors.ImageListBoxControl ();
			this.itemLabel = new System.Windows.Forms.Label ();
			this.itemCollapsibleSplitter = new NJFLib.Controls.CollapsibleSplitter ();
			this.itemSettingPanel = new System.Windows.Forms.Panel ();
			this.itemSettingControl = new DevExpress.XtraEditors.CheckedListBoxControl ();
			this.itemSettingLabel = new System.Windows.Forms.Label ();
			this.settingPanel.SuspendLayout ();
			( (System.ComponentModel.ISupportInitialize) ( this.settingControl ) ).BeginInit ();
			this.itemPanel.SuspendLayout ();
			( (System.ComponentModel.ISupportInitialize) ( this.itemList ) ).BeginInit ();
			this.itemSettingPanel.SuspendLayout ();
			( (System.ComponentModel.ISupportInitialize) ( this.itemSettingControl ) ).BeginInit ();
			this.SuspendLayout ();
			// 
			// collapsibleSplitter
			// 
			this.collapsibleSplitter.AnimationDelay = 20;
			this.collapsibleSplitter.AnimationStep = 20;
			this.collapsibleSplitter.BorderStyle3D = System.Windows.Forms.Border3DStyle.Flat;
			// This splitter collapses the global settings panel; itemCollapsibleSplitter does the
			// same for the item-specific panel.
			this.collapsibleSplitter.ControlToHide = this.settingPanel;
			resources.ApplyResources ( this.collapsibleSplitter, "collapsibleSplitter" );
			this.collapsibleSplitter.ExpandParentForm = false;
			this.helpTopicProvider.SetHelpFile ( this.collapsibleSplitter, "" );
			this.helpTopicProvider.SetHelpTopic ( this.collapsibleSplitter, "" );
			this.collapsibleSplitter.HotColor = System.Drawing.Color.Lavender;
			this.collapsibleSplitter.Name = "collapsibleSplitter";
			this.collapsibleSplitter.TabStop = false;
			this.collapsibleSplitter.UseAnimations = false;
			this.collapsibleSplitter.VisualStyle = NJFLib.Controls.VisualStyles.VS2005;
			// 
			// settingPanel
			// 
			this.settingPanel.Controls.Add ( this.settingControl );
			this.settingPanel.Controls.Add ( this.settingLabel );
			resources.ApplyResources ( this.settingPanel, "settingPanel" );
			this.helpTopicProvider.SetHelpFile ( this.settingPanel, "" );
			this.helpTopicProvider.SetHelpTopic ( this.settingPanel, "" );
			this.settingPanel.Name = "settingPanel";
			// 
			// settingControl
			// 
			this.settingControl.CheckOnClick = true;
			resources.ApplyResources ( this.settingControl, "settingControl" );
			this.helpTopicProvider.SetHelpFile ( this.settingControl, "" );
			this.helpTopicProvider.SetHelpTopic ( this.settingControl, "" );
			this.settingControl.Name = "settingControl";
			this.settingControl.ItemCheck += new DevExpress.XtraEditors.Controls.ItemCheckEventHandler ( this.settingControl_ItemCheck );
			// 
			// settingLabel
			// 
			resources.ApplyResources ( this.settingLabel, "settingLabel" );
			this.globalImageListManager.SetGlobalImages ( this.settingLabel, null );
			this.helpTopicProvider.SetHelpFile ( this.settingLabel, "" );
			this.helpTopicProvider.SetHelpTopic ( this.settingLabel, "" );
			this.settingLabel.Name = "settingLabel";
			// 
			// itemPanel
			// 
			this.itemPanel.Controls.Add ( this.itemList );
			this.itemPanel.Controls.Add ( this.itemLabel );
			resources.ApplyResources ( this.itemPanel, "itemPanel" );
			this.helpTopicProvider.SetHelpFile ( this.itemPanel, "" );
			this.helpTopicProvider.SetHelpTopic ( this.itemPanel, "" );
			this.itemPanel.Name = "itemPanel";
			// 
			// itemList
			// 
			resources.ApplyResources ( this.itemList, "itemList" );
			this.globalImageListManager.SetGlobalImages ( this.itemList, new string[] { "ImageList" } );
			this.helpTopicProvider.SetHelpFile ( this.itemList, "" );
			this.helpTopicProvider.SetHelpTopic ( this.itemList, "" );
			this.itemList.Name = "itemList";
			// Multi-selection is what lets DoDelete, FollowDependencies and
			// ItemSpecificSettingsToggle act on several items at once.
			this.itemList.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
			this.itemList.SelectedIndexChanged += new System.EventHandler ( this.itemList_SelectedIndexChanged );
			this.itemList.KeyDown += new System.Windows.Forms.KeyEventHandler ( this.itemList_KeyDown );
			// 
			// itemLabel
			// 
			resources.ApplyResources ( this.itemLabel, "itemLabel" );
			this.globalImageListManager.SetGlobalImages ( this.itemLabel, null );
			this.helpTopicProvider.SetHelpFile ( this.itemLabel, "" );
			this.helpTopicProvider.SetHelpTopic ( this.itemLabel, "" );
			this.itemLabel.Name = "itemLabel";
			// 
			// itemCollapsibleSplitter
			// 
			this.itemCollapsibleSplitter.AnimationDelay = 20;
			this.itemCollapsibleSplitter.AnimationStep = 20;
			this.itemCollapsibleSplitter.BorderStyle3D = System.Windows.Forms.Border3DStyle.Flat;
			// ShowSettings hides this splitter together with itemSettingPanel whenever the shown
			// settings are the defaults.
			this.itemCollapsibleSplitter.ControlToHide = this.itemSettingPanel;
			resources.ApplyResources ( this.itemCollapsibleSplitter, "itemCollapsibleSplitter" );
			this.itemCollapsibleSplitter.ExpandParentForm = false;
			this.helpTopicProvider.SetHelpFile ( this.itemCollapsibleSplitter, "" );
			this.helpTopicProvider.SetHelpTopic ( this.itemCollapsibleSplitter, "" );
			this.itemCollapsibleSplitter.HotColor = System.Drawing.Color.Lavender;
			this.itemCollapsibleSplitter.Name = "collapsibleSplitter";
			this.itemCollapsibleSplitter.TabStop = false;
			this.itemCollapsibleSplitter.UseAnimations = false;
			this.itemCollapsibleSplitter.VisualStyle = NJFLib.Controls.VisualStyles.VS2005;
			// 
			// itemSettingPanel
			// 
			this.itemSettingPanel.Controls.Add ( this.itemSettingControl );
			this.itemSettingPanel.Controls.Add ( this.itemSettingLabel );
			resources.ApplyResources ( this.itemSettingPanel, "itemSettingPanel" );
			this.helpTopicProvider.SetHelpFile ( this.itemSettingPanel, "" );
			this.helpTopicProvider.SetHelpTopic ( this.itemSettingPanel, "" );
			this.itemSettingPanel.Name = "itemSettingPanel";
			// 
			// itemSettingControl
			// 
			this.itemSettingControl.CheckOnClick = true;
			resources.ApplyResources ( this.itemSettingControl, "itemSettingControl" );
			this.helpTopicProvider.SetHelpFile ( this.itemSettingControl, "" );
			this.helpTopicProvider.SetHelpTopic ( this.itemSettingControl, "" );
			this.itemSettingControl.Name = "itemSettingControl";
			// 
			// itemSettingLabel
			// 
			resources.ApplyResources ( this.itemSettingLabel, "itemSettingLabel" );
			this.globalImageListManager.SetGlobalImages ( this.itemSettingLabel, null );
			this.helpTopicProvider.SetHelpFile ( this.itemSettingLabel, "" );
			this.helpTopicProvider.SetHelpTopic ( this.itemSettingLabel, "" );
			this.itemSettingLabel.Name = "itemSettingLabel";
			// 
			// SchemaReportForm
			// 
			this.AllowDrop = true;
			this.CanDelete = true;
			this.CanSelectAll = true;
			resources.ApplyResources ( this, "$this" );
			this.Controls.Add ( this.itemPanel );
			this.Controls.Add ( this.itemCollapsibleSplitter );
			this.Controls.Add ( this.itemSettingPanel );
			this.Controls.Add ( this.collapsibleSplitter );
			this.Controls.Add ( this.settingPanel );
			this.helpTopicProvider.SetHelpFile ( this, "Toad.chm" );
			this.helpTopicProvider.SetHelpTopic ( this, "Reporting\\Generating_Reports.htm" );
			this.Name = "SchemaReportForm";
			this.DragDrop += new System.Windows.Forms.DragEventHandler ( this.SchemaReportForm_DragDrop );
			this.DragOver += new System.Windows.Forms.DragEventHandler ( this.SchemaReportForm_DragOver );
			this.settingPanel.ResumeLayout ( false );
			this.settingPanel.PerformLayout ();
			( (System.ComponentModel.ISupportInitialize) ( this.settingControl ) ).EndInit ();
			this.itemPanel.ResumeLayout ( false );
			this.itemPanel.PerformLayout ();
			( (System.ComponentModel.ISupportInitialize) ( this.itemList ) ).EndInit ();
			this.itemSettingPanel.ResumeLayout ( false );
			this.itemSettingPanel.PerformLayout ();
			( (System.ComponentModel.ISupportInitialize) ( this.itemSettingControl ) ).EndInit ();
			this.ResumeLayout ( false );
		}

		/// <summary>
		/// Saving stays disabled here; AddTrl turns it on once the first object has fixed the
		/// report generator, because the settings that get saved do not exist before then.
		/// </summary>
		public SchemaReportForm () {
			InitializeComponent ();

			DocumentGroup = Gui.DocumentGroup.DocumentGroupEnum.DatabaseBrowser;
			helpTopicProvider.SetHelpTopic ( this, "Reporting\\Generating_Reports.htm" );
			SupportsFiles = true;
			CanSaveFile = CanSaveFileAs = false;

			FilterForSave = Global.GetString ( typeof ( SchemaReportForm ), "Schema Report (*.trp)|*.trp" );
			Global.MainForm.GetToolWin ( typeof ( ObjectPaletteControl ), true );
		}

		/// <summary>
		/// Removes the selected items from the highest index down. For example, with items 1 and 3
		/// selected, item 3 goes first, so item 1 keeps its position for the second removal.
		/// </summary>
		public override void DoDelete () {
			foreach ( int index in new IterReverse ( new IterSort ( itemList.SelectedIndices ) ) ) {
				itemList.Items.RemoveAt ( index );
			}
		}

		/// <summary>
		/// Accepts any connection; the check that objects belong together happens per object in
		/// AddTrl.
		/// </summary>
		public override bool CanHandle ( IConnection connection ) {
			return true;
		}

		/// <summary>
		/// Reads a Report root element whose Trl children each give an object location and whose
		/// Exclude children hold default exclusions. Non-element nodes such as whitespace or
		/// comments are skipped, and any other element name raises BaseException.
		/// </summary>
		public override void DoFileOpen ( string file ) {
			XmlDocument document = new XmlDocument ();
			// With no resolver, Load does not fetch external DTDs or entities referenced by the
			// file.
			document.XmlResolver = null;
			document.Load ( file );

			foreach ( XmlNode rootNode in document.DocumentElement.ChildNodes ) {
				XmlElement element = rootNode as XmlElement;
				if ( element != null ) {
					switch ( element.Name ) {
						case "Trl" :
							// AddTrl returns -1 for duplicates, for schema-level locations it
							// expands into list items, and for rejected objects, so the attributes
							// below are then ignored.
							int itemIndex = AddTrl ( TrlScheme.CreateTrl ( element.InnerText ) );
							// DoFileSave writes every root-level Exclude after all Trl elements,
							// so clearing here on each Trl leaves the default group exclusions
							// that are read later intact.
							defaultSettings.ExcludePropertyGroups.Clear ();

							if ( itemIndex >= 0 ) {
								ReportItem reportItem = (ReportItem) itemList.Items[itemIndex].Value;

								// Only the exact value "Yes" sets the flag; any other value, or a
								// missing attribute, leaves ListItem as it is.
								if ( element.GetAttribute ( "List" ) == "Yes" ) {
									reportItem.ListItem = true;
								}

								if ( element.HasAttribute ( "ItemSpecificSettings" ) ) {
									// The clone detaches this item from defaultSettings, and its
									// group exclusions are then rebuilt only from this element's
									// own Exclude children.
									reportItem.ReportSettings = defaultSettings.Clone ();
									reportItem.ReportSettings.ExcludePropertyGroups.Clear ();

									foreach ( XmlNode childNode in element.ChildNodes ) {
										XmlElement dependencyElement = childNode as XmlElement;
										if ( dependencyElement != null ) {
											if ( dependencyElement.Name == "Exclude" && dependencyElement.HasAttribute ( "Group" ) ) {
												reportItem.ReportSettings.ExcludePropertyGroups.Add ( dependencyElement.GetAttribute ( "Group" ) );
											}
											else {
												// Inside an item, only Exclude elements with a Group
												// attribute are valid; anything else aborts the load
												// partway, with earlier items already added.
												throw new BaseException ( "Invalid report file format" );
											}
										}
									}
								}
							}

							break;
						case "Exclude" :
							if ( element.HasAttribute ( "Group" ) ) {
								defaultSettings.ExcludePropertyGroups.Add ( element.GetAttribute ( "Group" ) );
							}
							if ( element.HasAttribute ( "Property" ) ) {
								defaultSettings.ExcludePropertyItems.Add ( element.GetAttribute ( "Property" ) );
							}
							break;
						default :
							throw new BaseException ( "Invalid report file format" );
					}
				}
			}

			// Each flag changes only if its attribute is present, so a missing attribute keeps the
			// value defaultSettings already had.
			if ( document.DocumentElement.HasAttribute ( "Comments" ) ) {
				defaultSettings.IncludeComments = document.DocumentElement.GetAttribute ( "Comments" ) == "Yes";
			}
			if ( document.DocumentElement.HasAttribute ( "Header" ) ) {
				defaultSettings.IncludeHeader = document.DocumentElement.GetAttribute ( "Header" ) == "Yes";
			}
			if ( document.DocumentElement.HasAttribute ( "HeadingEnumeration" ) ) {
				defaultSettings.IncludeHeadingEnumeration = document.DocumentElement.GetAttribute ( "HeadingEnumeration" ) == "Yes";
			}
			if ( document.DocumentElement.HasAttribute ( "Links" ) ) {
				defaultSettings.IncludeLinks = document.DocumentElement.GetAttribute ( "Links" ) == "Yes";
			}
			if ( document.DocumentElement.HasAttribute ( "TOC" ) ) {
				defaultSettings.IncludeTOC = document.DocumentElement.GetAttribute ( "TOC" ) == "Yes";
			}
			if ( document.DocumentElement.HasAttribute ( "SystemObjects" ) ) {
				defaultSettings.IncludeSystemObjects = document.DocumentElement.GetAttribute ( "SystemObjects" ) == "Yes";
			}

			// Clearing shownSettings stops ShowSettings from writing the stale checklist state
			// back over the settings just loaded from the file.
			shownSettings = null;
			itemList_SelectedIndexChanged ( null, null );

			// AddTrl marks the document modified as it adds items, so the flag is reset only after
			// loading is done.
			IsModified = false;
			FileName = file;
		}

		/// <summary>
		/// Writes the root flags as "Yes"/"No" attributes, then one Trl element per item, then the
		/// default Exclude elements. This order is what DoFileOpen relies on when it clears group
		/// exclusions per Trl.
		/// </summary>
		public override void DoFileSave ( string file ) {
			// Copies the current checkbox state into the settings objects first, so the file
			// reflects edits that have not yet been applied.
			ApplySettings ();

			XmlDocument document = new XmlDocument ();
			XmlElement rootNode = document.CreateElement ( "Report" );
			document.AppendChild ( rootNode );

			rootNode.SetAttribute ( "Comments", defaultSettings.IncludeComments ? "Yes" : "No" );
			rootNode.SetAttribute ( "Header", defaultSettings.IncludeHeader ? "Yes" : "No" );
			rootNode.SetAttribute ( "HeadingEnumeration", defaultSettings.IncludeHeadingEnumeration ? "Yes" : "No" );
			rootNode.SetAttribute ( "Links", defaultSettings.IncludeLinks ? "Yes" : "No" );
			rootNode.SetAttribute ( "TOC", defaultSettings.IncludeTOC ? "Yes" : "No" );
			rootNode.SetAttribute ( "SystemObjects", defaultSettings.IncludeSystemObjects ? "Yes" : "No" );

			foreach ( DevExpress.XtraEditors.Controls.ImageListBoxItem item in this.itemList.Items ) {
				ReportItem reportItem = (ReportItem) item.Value;

				XmlElement itemNode = document.CreateElement ( "Trl" );
				if ( reportItem.ListItem ) {
					itemNode.SetAttribute ( "List", "Yes" );
				}

				itemNode.InnerText = reportItem.Trl.Location;

				// For item-specific settings only the excluded groups are written; the item's
				// flags and excluded properties are not stored in the file.
				if ( !ReferenceEquals ( reportItem.ReportSettings, defaultSettings ) ) {
					itemNode.SetAttribute ( "ItemSpecificSettings", "Yes" );

					foreach ( string excludePropertyGroup in reportItem.ReportSettings.ExcludePropertyGroups ) {
						XmlElement dependencyElement = document.CreateElement ( "Exclude" );
						dependencyElement.SetAttribute ( "Group", excludePropertyGroup );
						itemNode.AppendChild ( dependencyElement );
					}
				}

				rootNode.AppendChild ( itemNode );

				Quest.Toad.Gui.DocumentGroup.DocumentGroupMonitor.AddFileToProjectManager ( file, Global.GetString ( typeof ( SchemaReportForm ), "Auto Save Diagrams" ) );
			}

			foreach ( string excludePropertyGroup in defaultSettings.ExcludePropertyGroups ) {
				XmlElement dependencyElement = document.CreateElement ( "Exclude" );
				dependencyElement.SetAttribute ( "Group", excludePropertyGroup );
				rootNode.AppendChild ( dependencyElement );
			}

			foreach ( string excludeProperty in defaultSettings.ExcludePropertyItems ) {
				XmlElement dependencyElement = document.CreateElement ( "Exclude" );
				dependencyElement.SetAttribute ( "Property", excludeProperty );
				rootNode.AppendChild ( dependencyElement );
			}

			document.Save ( file );

			FileName = file;
			IsModified = false;
		}

		/// <summary>
		/// Same output as DoFileSave; the target file name is the only difference.
		/// </summary>
		public override void DoFileSaveAs ( string file ) {
			DoFileSave ( file );
		}

		/// <summary>
		/// BeginUpdate and EndUpdate batch the selection changes into a single repaint.
		/// </summary>
		public override void DoSelectAll () {
			itemList.BeginUpdate ();
			for ( int i = 0 ; i < itemList.Items.Count ; ++i ) {
				itemList.SetSelected ( i, true );
			}

			itemList.EndUpdate ();
		}

		/// <summary>
		/// Adds each object in turn through AddTrl, so duplicates and mismatched generators are
		/// filtered one by one; the result is true in every case.
		/// </summary>
		public bool AddTrls ( ITrl[] trls ) {
			foreach ( ITrl trl in trls ) {
				AddTrl ( trl );
			}

			return true;
		}

		/// <summary>
		/// Checklist entry that carries the data row it controls. ApplySettings uses the row's type
		/// to decide whether an unchecked entry excludes a single property or a whole group.
		/// </summary>
		private sealed class TaggedItem : DevExpress.XtraEditors.Controls.CheckedListBoxItem
		{
			public object Tag;

			public TaggedItem ( string text, object tag, bool check )
					: base ( text, check ) {
				this.Tag = tag;
			}
		}

		/// <summary>
		/// Switches the selected items between the shared defaults and their own settings, then
		/// refreshes the checklists for the current selection.
		/// </summary>
		public void ItemSpecificSettingsToggle ( object sender, ITrl[] trls ) {
			IsModified = true;

			bool firstItem = true;
			bool useDefault = true;
			foreach ( int index in itemList.SelectedIndices ) {
				ReportItem item = (ReportItem) itemList.Items[index].Value;

				// The first selected item decides the direction. If it uses defaults, every
				// selected item gets its own clone; otherwise every selected item is reset to the
				// shared defaults.
				if ( firstItem ) {
					if ( ReferenceEquals ( item.ReportSettings, defaultSettings ) ) {
						useDefault = false;
					}
					firstItem = false;
				}

				if ( useDefault ) {
					if ( !ReferenceEquals ( item.ReportSettings, defaultSettings ) ) {
						item.ReportSettings = defaultSettings;
					}
				}
				else {
					if ( ReferenceEquals ( item.ReportSettings, defaultSettings ) ) {
						item.ReportSettings = defaultSettings.Clone ();
					}
				}
			}

			itemList_SelectedIndexChanged ( null, null );
		}

		/// <summary>
		/// Static entry point for adding objects. The generator is looked up from the first
		/// object's connection and used to pick a compatible report document, and nothing happens
		/// for an empty array.
		/// </summary>
		public static void AddTrls ( object sender, Trl.ITrl[] trls ) {
			if ( trls.Length > 0 ) {
				ReportGenerator generator = ReportGenerator.GetReportGenerator ( trls[0].Connection );
				// The active document is tried first, then every open document in turn. A report
				// form qualifies if it has no generator yet or the same one.
				if ( !AddIfValidDocument ( generator, Global.MainForm.ActiveDocument, trls ) ) {
					foreach ( DocumentForm document in Global.MainForm.Documents ) {
						if ( AddIfValidDocument ( generator, document, trls ) ) {
							return;
						}
					}
					// No open report document accepted the objects, so a new form is created and
					// filled before it is added to the main window.
					SchemaReportForm schemaReportForm = new SchemaReportForm ();
					schemaReportForm.AddTrls ( trls );
					Global.MainForm.AddDocument ( schemaReportForm );
				}
			}
		}

		/// <summary>
		/// Disables the action if any data object is an ITrlAuthKey that is not data keyed, or has
		/// the parser type "FOLDER". With no data objects, the action stays enabled.
		/// </summary>
		public static void CheckTrls ( BarItem item ) {
			UIActionEntry actionEntry = UIActionEntry.GetUIActionEntry ( item );

			ITrl[] dataTrls = actionEntry.UIInvocationPoint.GetDataTrls ();
			bool enabled = true;

			if ( dataTrls != null ) {
				foreach ( ITrl trl in dataTrls ) {
					// && binds tighter than ||, so this reads as (auth key and not data keyed) or
					// folder type.
					if ( trl is ITrlAuthKey && !( ( (ITrlAuthKey) trl ).IsDataKeyed ) || trl.Parser.Type == "FOLDER" ) {
						enabled = false;
					}
				}
			}

			item.Enabled = enabled;
		}

		/// <summary>
		/// Acts only when the active document is a report form with at least one item.
		/// </summary>
		public static void GenerateReport () {
			SchemaReportForm schemaReportForm = Global.MainForm.ActiveDocument as SchemaReportForm;
			if ( schemaReportForm != null && schemaReportForm.itemList.Items.Count > 0 ) {
				// Writes pending checkbox edits into the settings before the items and settings
				// are handed to the generator.
				schemaReportForm.ApplySettings ();

				List<ReportItem> items = new List<ReportItem> ();
				foreach ( DevExpress.XtraEditors.Controls.ImageListBoxItem item in schemaReportForm.itemList.Items ) {
					items.Add ( (ReportItem) item.Value );
				}
				// Each item carries its own settings reference, and defaultSettings goes along as
				// the report-wide settings; a fresh data set is created for this run.
				schemaReportForm.reportGenerator.GenerateDataSet ( schemaReportForm.reportGenerator.CreateDataSet (), items, schemaReportForm.defaultSettings );

				ConfirmationForm.Show ( Confirmations.Information, Global.ApplicationTitle, Global.GetString ( typeof ( SchemaReportForm ), "The report generation is working in the background. The report will be opened when it is ready." ) );
			}
		}

		/// <summary>
		/// For each selected item in the active report form, adds the objects that it uses and the
		/// objects that use it.
		/// </summary>
		public static void FollowDependencies () {
			SchemaReportForm schemaReportForm = Global.MainForm.ActiveDocument as SchemaReportForm;
			if ( schemaReportForm != null ) {
				// AddTrls appends to itemList inside this loop, so the selected indices are read
				// through IterIsolate instead of directly.
				foreach ( int index in new IterIsolate ( schemaReportForm.itemList.SelectedIndices ) ) {
					DevExpress.XtraEditors.Controls.ImageListBoxItem item = schemaReportForm.itemList.Items[index];
					ReportItem reportItem = (ReportItem) item.Value;

					// A list item is resolved to its member objects first, and the dependencies of
					// each member are added.
					if ( reportItem.ListItem ) {
						ITrlList trlList = reportItem.Trl as ITrlList;
						if ( trlList != null ) {
							foreach ( ITrl trl in trlList.GetTrls () ) {
								ITrlDependencies trlDependencies = trl as ITrlDependencies;
								if ( trlDependencies != null ) {
									schemaReportForm.AddTrls ( trlDependencies.GetDependUses ().ToArray () );
									schemaReportForm.AddTrls ( trlDependencies.GetDependUsedBy ().ToArray () );
								}
							}
						}
					}
					else {
						ITrlDependencies trlDependencies = reportItem.Trl as ITrlDependencies;
						if ( trlDependencies != null ) {
							// RemoveSchemas drops dependencies located under the schema object;
							// AddTrl would otherwise expand each of them into whole type lists.
							schemaReportForm.AddTrls ( RemoveSchemas ( trlDependencies.GetDependUses () ).ToArray () );
							schemaReportForm.AddTrls ( RemoveSchemas ( trlDependencies.GetDependUsedBy () ).ToArray () );
						}
					}
				}
			}
		}

		/// <summary>
		/// Removes from the given collection every object whose location lies under its
		/// connection's schema location, and returns that same collection. It walks the array from
		/// ToArray while removing from the collection itself.
		/// </summary>
		private static TrlCollection RemoveSchemas ( TrlCollection collection ) {
			foreach ( ITrl trl in collection.ToArray () ) {
				// The added slash means that with a schema location "a/b", the location "a/b/c" is
				// removed but "a/bc" is kept.
				if ( trl.Location.StartsWith ( trl.Connection.SchemaTrl.Location + "/" ) ) {
					collection.Remove ( trl );
				}
			}

			return collection;
		}

		/// <summary>
		/// Adds the objects and returns true if the form is a report form that has no generator yet
		/// or uses the given generator; otherwise returns false without touching the form.
		/// </summary>
		private static bool AddIfValidDocument ( ReportGenerator generator, DocumentForm form, ITrl[] trls ) {
			SchemaReportForm schemaReportForm = form as SchemaReportForm;
			if ( schemaReportForm != null ) {
				if ( schemaReportForm.reportGenerator == null || ReferenceEquals ( schemaReportForm.reportGenerator, generator ) ) {
					schemaReportForm.AddTrls ( trls );
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Adds one object and returns its new list index, or -1 when nothing was added as a single
		/// item.
		/// </summary>
		private int AddTrl ( ITrl trl ) {
			// Objects are matched by Location, so adding the same location twice leaves a single
			// entry.
			foreach ( DevExpress.XtraEditors.Controls.ImageListBoxItem item in itemList.Items ) {
				if ( ( (ReportItem) item.Value ).Trl.Location == trl.Location ) {
					return -1;
				}
			}

			// Objects without a connection are ignored, and -1 is returned.
			if ( trl.Connection != null ) {
				ReportGenerator generator = ReportGenerator.GetReportGenerator ( trl.Connection );
				// The first object with a connection fixes the generator, builds the data set and
				// default settings, enables saving, and fills the checklists.
				if ( reportGenerator == null ) {
					reportGenerator = generator;
					reportDataSet = reportGenerator.CreateDataSet ();
					defaultSettings = new ReportSettings ( reportDataSet );

					CanSaveFile = CanSaveFileAs = true;

					ShowSettings ( defaultSettings );
				}

				if ( ReferenceEquals ( generator, reportGenerator ) ) {
					// An object under the schema location is replaced by one list item for each
					// palette type that is an ITrlList, and each of them starts with the shared
					// default settings.
					if ( trl.Location.StartsWith ( trl.Connection.SchemaTrl.Location + "/" ) ) {
						foreach ( ITrl item in ObjectPaletteControl.ReadTypes ( trl, BrowserSettings.LeftPaneType.Treeview ) ) {
							if ( item is ITrlList ) {
								ITrlImages itemImages = item as ITrlImages;
								ReportItem reportItem = new ReportItem ( item, defaultSettings );
								reportItem.ListItem = true;

								// -1 is passed as the image index when the object provides no
								// image.
								itemList.Items.Add ( reportItem, itemImages != null ? itemImages.ImageIndex : -1 );
								IsModified = true;
							}
						}

						// The schema expansion returns -1 and sets IsModified only when items
						// have been added.
						return -1;
					}
					else {
						ITrlImages trlImages = trl as ITrlImages;

						IsModified = true;

						// The returned index lets DoFileOpen find this item to apply the List and
						// item-specific attributes.
						return itemList.Items.Add ( new ReportItem ( trl, defaultSettings ), trlImages != null ? trlImages.ImageIndex : -1 );
					}
				}
				else {
					// The object is discarded after a warning, and the method falls through to
					// return -1.
					ConfirmationForm.Show ( Confirmations.Warning, Global.ApplicationTitle, Global.GetString ( typeof ( SchemaReportForm ), "{0} doesn't have the same report generator as the other objects of the report, discarding", trl.Description ) );
				}
			}
			return -1;
		}

		/// <summary>
		/// Shows the copy cursor only for data that holds a TRL list and only when the source
		/// allows copying; anything else is refused.
		/// </summary>
		private void SchemaReportForm_DragOver ( object sender, DragEventArgs e ) {
			ITrlList trlList = e.Data.GetData ( "x-application/toad-trl-list" ) as ITrlList;
			if ( trlList != null ) {
				if ( ( e.AllowedEffect & DragDropEffects.Copy ) == DragDropEffects.Copy ) {
					e.Effect = DragDropEffects.Copy;
				}
				else {
					e.Effect = DragDropEffects.None;
				}
			}
			else {
				e.Effect = DragDropEffects.None;
			}
		}

		/// <summary>
		/// Every object in the dropped list is added through AddTrls, with the same duplicate and
		/// generator checks.
		/// </summary>
		private void SchemaReportForm_DragDrop ( object sender, DragEventArgs e ) {
			ITrlList trlList = e.Data.GetData ( "x-application/toad-trl-list" ) as ITrlList;
			if ( trlList != null ) {
				AddTrls ( trlList.GetTrls ().ToArray () );
			}
		}

		/// <summary>
		/// Marking the key handled stops the list control from processing Delete itself.
		/// </summary>
		private void itemList_KeyDown ( object sender, KeyEventArgs e ) {
			if ( e.KeyCode == Keys.Delete ) {
				DoDelete ();
				e.Handled = true;
			}
		}

		/// <summary>
		/// Shows the settings of the focused item or, with nothing selected, the defaults. It is
		/// also called directly with null arguments to refresh the checklists.
		/// </summary>
		private void itemList_SelectedIndexChanged ( object sender, EventArgs e ) {
			DevExpress.XtraEditors.Controls.ImageListBoxItem item = (DevExpress.XtraEditors.Controls.ImageListBoxItem) itemList.SelectedItem;
			if ( item != null ) {
				ReportItem reportItem = (ReportItem) item.Value;
				ShowSettings ( reportItem.ReportSettings );
			}
			else {
				// defaultSettings is null until the first object is added, and then there is
				// nothing to show.
				if ( defaultSettings != null ) {
					ShowSettings ( defaultSettings );
				}
			}
		}

		/// <summary>
		/// Loads a settings object into the checklists. The global list always shows
		/// defaultSettings, and the item-specific list is filled and made visible only for settings
		/// that are not the shared defaults.
		/// </summary>
		private void ShowSettings ( ReportSettings settings ) {
			// Runs while shownSettings still refers to the previous settings, so edits in the
			// checklists are saved before they are cleared.
			ApplySettings ();

			shownSettings = settings;

			settingControl.BeginUpdate ();
			settingControl.Items.Clear ();
			itemSettingControl.BeginUpdate ();
			itemSettingControl.Items.Clear ();
			if ( !ReferenceEquals ( settings, defaultSettings ) ) {
				itemSettingPanel.Visible = itemCollapsibleSplitter.Visible = true;
			}
			else {
				itemSettingPanel.Visible = itemCollapsibleSplitter.Visible = false;
			}

			// These six untagged entries are read back by ApplySettings through their localized
			// text, so these strings must match the ones compared there.
			settingControl.Items.Add ( Global.GetString ( typeof ( SchemaReportForm ), "Include Header" ), defaultSettings.IncludeHeader );
			settingControl.Items.Add ( Global.GetString ( typeof ( SchemaReportForm ), "Table of Contents" ), defaultSettings.IncludeTOC );
			settingControl.Items.Add ( Global.GetString ( typeof ( SchemaReportForm ), "Enumerate Captions" ), defaultSettings.IncludeHeadingEnumeration );
			settingControl.Items.Add ( Global.GetString ( typeof ( SchemaReportForm ), "Add Links" ), defaultSettings.IncludeLinks );
			settingControl.Items.Add ( Global.GetString ( typeof ( SchemaReportForm ), "Include Comments" ), defaultSettings.IncludeComments );
			settingControl.Items.Add ( Global.GetString ( typeof ( SchemaReportForm ), "Include System Objects" ), defaultSettings.IncludeSystemObjects );

			// One tagged entry per property group; its checkbox starts as included unless the
			// settings exclude that group.
			foreach ( BaseReportDataSet.PropertyGroupTypeRow row in reportDataSet.PropertyGroupType ) {
				settingControl.Items.Add ( new TaggedItem ( Global.GetString ( typeof ( SchemaReportForm ), "Include {0}", row.Caption ), row, defaultSettings.IncludeGroup ( row.GroupID ) ) );
				if ( !ReferenceEquals ( settings, defaultSettings ) ) {
					itemSettingControl.Items.Add ( new TaggedItem ( Global.GetString ( typeof ( SchemaReportForm ), "Include {0}", row.Caption ), row, settings.IncludeGroup ( row.GroupID ) ) );
				}
			}

			foreach ( BaseReportDataSet.PropertyTypeRow propertyRow in reportDataSet.PropertyType ) {
				// Only optional properties get a checkbox. The caption names the group from the
				// property's first group link, and a property with no group link gets no entry.
				if ( propertyRow.Optional ) {
					BaseReportDataSet.PropertyGroupPropertiesRow[] rows = propertyRow.GetPropertyGroupPropertiesRows ();
					if ( rows != null && rows.Length > 0 ) {
						settingControl.Items.Add ( new TaggedItem ( Global.GetString ( typeof ( SchemaReportForm ), "Include Column {0} for {1}", propertyRow.Caption, rows[0].PropertyGroupTypeRow.Caption ), propertyRow, defaultSettings.IncludeProperty ( propertyRow.PropertyID ) ) );
						if ( !ReferenceEquals ( settings, defaultSettings ) ) {
							itemSettingControl.Items.Add ( new TaggedItem ( Global.GetString ( typeof ( SchemaReportForm ), "Include Column {0} for {1}", propertyRow.Caption, rows[0].PropertyGroupTypeRow.Caption ), propertyRow, settings.IncludeProperty ( propertyRow.PropertyID ) ) );
						}
					}
				}
			}
			itemSettingControl.EndUpdate ();
			settingControl.EndUpdate ();
		}

		/// <summary>
		/// Writes both checklists back: the item-specific one only if the shown settings belong to
		/// an item, and the global one into defaultSettings every time. Does nothing before
		/// anything has been shown.
		/// </summary>
		private void ApplySettings () {
			if ( shownSettings != null ) {
				if ( !ReferenceEquals ( shownSettings, defaultSettings ) ) {
					ApplySettings ( shownSettings, itemSettingControl );
				}
				ApplySettings ( defaultSettings, settingControl );
			}
		}

		private void ApplySettings ( ReportSettings settings, DevExpress.XtraEditors.CheckedListBoxControl control ) {
			// Exclusions are rebuilt from scratch, so after this step they hold exactly the
			// unchecked tagged entries in the control.
			settings.ExcludePropertyGroups.Clear ();
			settings.ExcludePropertyItems.Clear ();

			foreach ( DevExpress.XtraEditors.Controls.CheckedListBoxItem item in control.Items ) {
				TaggedItem taggedItem = item as TaggedItem;
				if ( taggedItem != null ) {
					if ( item.CheckState == CheckState.Unchecked ) {
						BaseReportDataSet.PropertyTypeRow propertyRow = taggedItem.Tag as BaseReportDataSet.PropertyTypeRow;
						if ( propertyRow != null ) {
							settings.ExcludePropertyItems.Add ( propertyRow.PropertyID );
						}
						else {
							BaseReportDataSet.PropertyGroupTypeRow groupRow = taggedItem.Tag as BaseReportDataSet.PropertyGroupTypeRow;
							if ( groupRow != null ) {
								settings.ExcludePropertyGroups.Add ( groupRow.GroupID );
							}
						}
					}
				}
				else {
					// Untagged entries are told apart by comparing their localized text against
					// the same strings that ShowSettings used to create them.
					string text = (string) item.Value;
					if ( text == Global.GetString ( typeof ( SchemaReportForm ), "Include Header" ) ) {
						settings.IncludeHeader = item.CheckState == CheckState.Checked;
					}
					else if ( text == Global.GetString ( typeof ( SchemaReportForm ), "Table of Contents" ) ) {
						settings.IncludeTOC = item.CheckState == CheckState.Checked;
					}
					else if ( text == Global.GetString ( typeof ( SchemaReportForm ), "Enumerate Captions" ) ) {
						settings.IncludeHeadingEnumeration = item.CheckState == CheckState.Checked;
					}
					else if ( text == Global.GetString ( typeof ( SchemaReportForm ), "Add Links" ) ) {
						settings.IncludeLinks = item.CheckState == CheckState.Checked;
					}
					else if ( text == Global.GetString ( typeof ( SchemaReportForm ), "Include Comments" ) ) {
						settings.IncludeComments = item.CheckState == CheckState.Checked;
					}
					else if ( text == Global.GetString ( typeof ( SchemaReportForm ), "Include System Objects" ) ) {
						settings.IncludeSystemObjects = item.CheckState == CheckState.Checked;
					}
				}
			}
		}

		/// <summary>
		/// Only the global checklist is wired to this handler; ticking it marks the document
		/// modified.
		/// </summary>
		private void settingControl_ItemCheck ( object sender, DevExpress.XtraEditors.Controls.ItemCheckEventArgs e ) {
			IsModified = true;
		}
	}

}
