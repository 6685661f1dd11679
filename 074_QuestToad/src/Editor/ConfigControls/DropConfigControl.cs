/*
 * Builds a two-column grid that pairs each database browser item type with the action to run when
 * an item of that type is dropped into the editor, and writes the choices back to editor settings.
 * The constructor groups the DatabaseBrowser module's "Editor" invocation points by the type
 * prefix of their popup menu location, keeping "ANY" entries apart. It then appends one node per
 * type in sorted order, plus a final "ANY" node. When a node gains focus, the combo box is
 * refilled with that type's actions followed by the shared ANY actions.
 */
using System;
using Quest.Toad.Settings;
using Quest.Toad.Util;
using System.Text;
using System.Collections;
using Quest.Toad.ActionManagement;

namespace Quest.Toad.Editor.ConfigControls
{
	/// <summary>
	/// Configures the action performed when a database browser item of a given type is dropped into the editor.
	/// </summary>
	public sealed class DropConfigControl : ConfigControl
	{
		/// <summary>
		/// Fallback used when settings hold no action name for a type or the stored name does not
		/// resolve to an action.
		/// </summary>
		public const string DEFAULT_ACTION = "DatabaseBrowser.GenerateName";

		private Quest.Toad.TreeList.ToadTreeList treeList;
		private DevExpress.XtraTreeList.Columns.TreeListColumn typeColumn;
		private DevExpress.XtraTreeList.Columns.TreeListColumn actionColumn;
		private DevExpress.XtraEditors.Repository.RepositoryItemComboBox actionRepository;
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Maps each type key to an ArrayList of its actions, while anyActions holds the actions
		/// offered for every type.
		/// </summary>
		private Hashtable availableActions = new Hashtable();
		private ArrayList anyActions = new ArrayList();

		public DropConfigControl()
		{
			InitializeComponent();

			ActionModule module = ActionManager.Modules["DatabaseBrowser"];
			if( module != null )
			{
				foreach( ActionInvocationPoint invocation in module.GetInvocationPoints() )
				{
					if( invocation.Name == "Editor" )
					{
						string type = invocation.PopupMenuLocation.Location;
						// Keeps the text before the first '/', so a location of "TABLE/Drop"
						// yields the key "TABLE".
						type = type.Substring( 0, type.IndexOf( '/' ) );

						if( type == "ANY" )
						{
							anyActions.Add( invocation.Action );
						}
						else
						{
							if( !availableActions.Contains( type ) )
							{
								availableActions[type] = new ArrayList();
							}

							((ArrayList)availableActions[type]).Add( invocation.Action );
						}
					}
				}

				//Now add all of the possible item types
				foreach( string type in new Util.Iterators.IterSort( availableActions.Keys ) )
				{
					string actionName = (string)EditorSettings.Instance.DropAction[type];
					ActionEntry action = null;
					
					if( actionName != null )
					{
						action = ActionManager.GetActionByName( actionName );
					}
				
					if( action == null )
					{
						action = ActionManager.GetActionByName( DEFAULT_ACTION );
					}

					DevExpress.XtraTreeList.Nodes.TreeListNode node;

					// Display text for "MQTABLE" becomes "MQ Table", while other types only
					// capitalise their first letter, so "VIEW" becomes "View".
					if (type.Contains("MQTABLE"))
					{
						//Build name
						node = treeList.AppendNode(new object[] { type.Substring(0, 2).ToUpper() + " " +type.Substring(2, 1).ToUpper() + type.Substring(3).ToLower(), action }, null);

					}
					else
					{
node = treeList.AppendNode(new object[] { type.Substring( 0, 1 ).ToUpper() + type.Substring( 1 ).ToLower(), action }, null );

					}
					
					// The tag keeps the raw key so that SaveConfig and the focus handler can look
					// it up whatever the display text is.
					node.Tag = type;
				}

				//Finally Add the ANY type
				ActionEntry anyAction = null;

				string primaryAction = (string)EditorSettings.Instance.DropAction["ANY"];
					
				if( primaryAction != null )
				{
					anyAction = ActionManager.GetActionByName( primaryAction );
				}
				
				if( anyAction == null )
				{
					anyAction = ActionManager.GetActionByName( DEFAULT_ACTION );
				}
				
				DevExpress.XtraTreeList.Nodes.TreeListNode anyNode = treeList.AppendNode( new object[] { Global.GetString( typeof( DropConfigControl ), "Default" ), anyAction }, null );
				anyNode.Tag = "ANY";

				//And dump in the available actions for the first type
				treeList_FocusedNodeChanged( null, null );
			}
		}

		public override void SaveConfig()
		{
			foreach( DevExpress.XtraTreeList.Nodes.TreeListNode node in this.treeList.Nodes )
			{
				ActionEntry action = (ActionEntry)node[1];
				string type = (string)node.Tag;

				// Saves the action in the same dotted Module.ActionID form as DEFAULT_ACTION,
				// which GetActionByName resolves the next time the control is built.
				EditorSettings.Instance.DropAction[type] = action.Module.Name + "." + action.ActionID;
			}
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DropConfigControl));
			this.treeList = new Quest.Toad.TreeList.ToadTreeList();
			this.typeColumn = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.actionColumn = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.actionRepository = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
			((System.ComponentModel.ISupportInitialize)(this.treeList)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.actionRepository)).BeginInit();
			this.SuspendLayout();
			// 
			// treeList
			// 
			this.treeList.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
																								this.typeColumn,
																								this.actionColumn});
			this.globalImageListManager.SetGlobalImages(this.treeList, null);
			this.helpTopicProvider.SetHelpFile(this.treeList, "");
			this.helpTopicProvider.SetHelpTopic(this.treeList, "");
			resources.ApplyResources(this.treeList, "treeList");
			this.treeList.Name = "treeList";
			this.treeList.OptionsBehavior.AutoNodeHeight = false;
			this.treeList.OptionsSelection.EnableAppearanceFocusedCell = false;
			this.treeList.OptionsView.ShowIndicator = false;
			this.treeList.OptionsView.ShowRoot = false;
			this.treeList.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
																										   this.actionRepository});
			this.treeList.TreeLineStyle = DevExpress.XtraTreeList.LineStyle.Percent50;
			this.treeList.FocusedNodeChanged += new DevExpress.XtraTreeList.FocusedNodeChangedEventHandler(this.treeList_FocusedNodeChanged);
			// 
			// typeColumn
			// 
			resources.ApplyResources(this.typeColumn, "typeColumn");
			this.typeColumn.FieldName = "typeColumn";
			this.typeColumn.Name = "typeColumn";
			this.typeColumn.OptionsColumn.ReadOnly = true;
			// 
			// actionColumn
			// 
			resources.ApplyResources(this.actionColumn, "actionColumn");
			this.actionColumn.ColumnEdit = this.actionRepository;
			this.actionColumn.FieldName = "actionColumn";
			this.actionColumn.Name = "actionColumn";
			// 
			// actionRepository
			// 
			resources.ApplyResources(this.actionRepository, "actionRepository");
			this.actionRepository.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
																										  new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("actionRepository.Buttons"))))});
			this.actionRepository.Name = "actionRepository";
			this.actionRepository.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
			// 
			// DropConfigControl
			// 
			this.Controls.Add(this.treeList);
			this.helpTopicProvider.SetHelpFile(this, "Toad.chm");
			this.helpTopicProvider.SetHelpTopic(this, @"83");
			this.Name = "DropConfigControl";
			((System.ComponentModel.ISupportInitialize)(this.treeList)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.actionRepository)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		private void treeList_FocusedNodeChanged(object sender, DevExpress.XtraTreeList.FocusedNodeChangedEventArgs e)
		{
			string type = (string)treeList.FocusedNode.Tag;

			if( type == null )
			{
				return;
			}

			// Cleared first so that entries from the previously focused type do not remain in the
			// list.
			this.actionRepository.Items.Clear();

			// The ANY node has no entry in availableActions, so it lists only the shared actions.
			if( type != "ANY" )
			{
				ArrayList actions = (ArrayList)this.availableActions[type];

				foreach( ActionEntry entry in actions )
				{
					this.actionRepository.Items.Add( entry );
				}
			}

			foreach( ActionEntry entry in this.anyActions )
			{
				this.actionRepository.Items.Add( entry );
			}
		}
	}
}
