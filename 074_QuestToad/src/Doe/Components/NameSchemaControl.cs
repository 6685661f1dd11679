using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

using Quest.Toad.Controls;
using Quest.Toad.Db;
using Quest.Toad.Trl;

namespace Quest.Toad.Doe.Components
{
    /// <summary>
    /// Control that allows a user to select the name and schema of a database object
    /// </summary>
	public class NameSchemaControl : BaseUserControl
	{
        /// <summary>
        /// Keys for the Events handler list; each event needs its own distinct object so handlers
        /// stay separate.
        /// </summary>
        private static readonly object connectionChangedEvent = new object();
        private static readonly object trlChangedEvent = new object();
        private static readonly object databaseObjectChangedEvent = new object();
        /// <summary>
        /// Event that is fired when the the connection has changed.
        /// </summary>
        public event EventHandler ConnectionChanged
        {
            add { Events.AddHandler(connectionChangedEvent, value); }
            remove { Events.RemoveHandler(connectionChangedEvent, value); }
        }
        
		/// <summary>
        /// Event that is fired when the the trl has changed.
		/// </summary>
        public event EventHandler TrlChanged
		{
            add { Events.AddHandler(trlChangedEvent, value); }
            remove { Events.RemoveHandler(trlChangedEvent, value); }
		}

        /// <summary>
        /// Event that is fired when the database object's name is changed
        /// </summary>
        public event ChangingEventHandler DatabaseObjectChanged
        {
            add { Events.AddHandler(databaseObjectChangedEvent, value); }
            remove { Events.RemoveHandler(databaseObjectChangedEvent, value); }
        }

        /// <summary>
        /// Gets or sets the connection used to populate the schemas
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
		public IConnection Connection
		{
			get
			{
				return connection;
			}
			set
			{
				// Setting the same connection again does nothing, so the schema list is not
				// rebuilt and ConnectionChanged is not raised.
				if (!ReferenceEquals(connection, value))
				{
					connection = value;
					// With a null connection the label keeps its previous text and the schema list
					// is left empty.
					if (connection != null)
						labelSchema.Text = string.Format("{0}:", connection.SchemaTrl.Name);
					// Batches the list changes so the combo box repaints once rather than once per
					// item.
					schema.Properties.BeginUpdate();
					try
					{
						schema.Properties.Items.Clear();
						// Update schema list
						if (connection != null)
						{
							// The default schema is set as text before the list is filled, so it
							// shows even if it is absent from the list.
							schema.Text = connection.DefaultSchema;
							ITrl trl = connection.SchemaTrl;
							ITrlUpdate update = trl as ITrlUpdate;
							if (update != null)
							{
								// Switches off background processing before the list is read, so
								// GetTrls is read with it off.
								update.BackgroundProcessing = false;
							}
							ITrlList trlList = trl as ITrlList;
							if (trlList != null)
							{
								schema.Properties.Items.BeginUpdate();
								try
								{
									foreach (ITrl trlItem in trlList.GetTrls())
									{
										schema.Properties.Items.Add(trlItem.Name);
									}
								}
								finally
								{
									schema.Properties.Items.EndUpdate();
								}
							}
						}
					}
					finally
					{
						// Runs even if filling the list throws, so the update count stays balanced
						// and listeners still hear of the change.
						schema.Properties.EndUpdate();
						
                        EventHandler h = (EventHandler)Events[connectionChangedEvent];
						if (h != null)
						{
							h(this, EventArgs.Empty);
						}
					}
				}
			}
		}

		private bool showName = true;
		/// <summary>
		/// Gets or sets whether the name controls are visible
		/// </summary>
		public bool ShowName
		{
			get
			{
				return showName;
			}
			set
			{
				if (showName != value)
				{
					// Chained assignment keeps the field, the editor and its label in step.
					name.Visible = labelName.Visible = showName = value;
					PerformLayout();
				}
			}
		}

		private bool showSchema = true;
		/// <summary>
		/// Gets or sets whether the schema controls are visible
		/// </summary>
		public bool ShowSchema
		{
			get
			{
				return showSchema;
			}
			set
			{
				if (showSchema != value)
				{
					schema.Visible = labelSchema.Visible = showSchema = value;
					PerformLayout();
				}
			}
		}

		/// <summary>
		/// TRL to show.
		/// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
		public ITrl Trl
		{
			get
			{
				return trl;
			}
			set
			{
				// Only a different instance triggers the update; a null value clears the name and
				// schema text.
				if (!ReferenceEquals(trl, value))
				{
					trl = value;
					// Adopts the TRL's own connection first, so the schema list is rebuilt before
					// the name and schema text are taken from the TRL.
					if (trl != null && trl.Connection != null && !ReferenceEquals(trl.Connection, connection))
					{
						Connection = trl.Connection;
					}
					TrlParser trlParser = trl != null ? new TrlParser(trl) : null;
					// Set after the connection change, so the parsed schema overrides the default
					// schema written by the Connection setter.
					name.Text = trlParser != null ? trlParser.DatabaseObject : string.Empty;
					schema.Text = trlParser != null ? trlParser.Schema : string.Empty;

                    EventHandler h = (EventHandler)Events[trlChangedEvent];
                    if (h != null)
                    {
                        h(this, EventArgs.Empty);
                    }
				}
			}
		}
        private IConnection connection;
		private ITrl trl;

        /// <summary>
        /// Gets or sets the name of the database object
        /// </summary>
        [Description("Name of object")]
        [Category("Database")]
        public string ObjectName
        {
            get { return name.Text; }
            set { name.Text = value; }
        }

        /// <summary>
        /// Gets or sets the schema of the database object
        /// </summary>
        [Description("Schema of object")]
        [Category("Database")]
        public string ObjectSchema
        {
            get { return schema.Text; }
            set { schema.Text = value; }
        }

        /// <summary>
        /// Gets the control that contains the schema
        /// </summary>
        [Description("Schema control")]
        public ComboBoxEdit SchemaControl
        {
            get { return schema; }
        }

        /// <summary>
        /// Gets the control that contains the name of the database object
        /// </summary>
        [Description("Name control")]
        public TextEdit NameControl
        {
            get { return name; }
        }

        /// <summary>
        /// Gets or sets whether the name and schema can enter text
        /// </summary>
        public bool Enabled
        {
            // Reads only the schema editor; the setter keeps both editors equal so either would
            // do.
            get { return schema.Enabled; }
            set
            {
                schema.Enabled = value;
                name.Enabled = value;
            }
        }

        /// <summary>
        /// Gets or sets the text for the schema label
        /// </summary>
        public string SchemaLabel
        {
            get { return labelSchema.Text; }
            set { labelSchema.Text = value; }
        }

        /// <summary>
        /// Gets or sets the text for the name label
        /// </summary>
        public string NameLabel
        {
            get { return labelName.Text; }
            set { labelName.Text = value; }
        }

        /// <summary>
        /// Initializes a new instance of the NameSchemaControl class.
        /// </summary>
		public NameSchemaControl()
		{
			InitializeComponent();
		}

		/// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer

		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Protected so derived controls can reach the editors and labels directly.
		/// </summary>
		protected Quest.Toad.Controls.ToadLabel labelName;
		protected DevExpress.XtraEditors.TextEdit name;
		protected Quest.Toad.Controls.ToadLabel labelSchema;
		protected DevExpress.XtraEditors.ComboBoxEdit schema;
        private System.Windows.Forms.Panel panelObjectName;
        private Panel panelSchemaName;

		private void InitializeComponent()
		{
		    System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NameSchemaControl));
			this.labelName = new Quest.Toad.Controls.ToadLabel();
			this.labelSchema = new Quest.Toad.Controls.ToadLabel();
			this.name = new DevExpress.XtraEditors.TextEdit();
			this.schema = new DevExpress.XtraEditors.ComboBoxEdit();
			this.panelObjectName = new System.Windows.Forms.Panel();
			this.panelSchemaName = new System.Windows.Forms.Panel();
			((System.ComponentModel.ISupportInitialize)(this.name.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.schema.Properties)).BeginInit();
			this.panelObjectName.SuspendLayout();
			this.panelSchemaName.SuspendLayout();
			this.SuspendLayout();
			// 
			// labelName
			// 
		    resources.ApplyResources(this.labelName, "labelName");
			this.helpTopicProvider.SetHelpFile(this.labelName, "");
			this.helpTopicProvider.SetHelpTopic(this.labelName, "");
			this.labelName.MinimumSize = new System.Drawing.Size(58, 0);
			this.labelName.Name = "labelName";
			this.labelName.SizeChanged += new System.EventHandler(this.nameLabel_SizeChanged);
			// 
			// labelSchema
			// 
		    resources.ApplyResources(this.labelSchema, "labelSchema");
			this.helpTopicProvider.SetHelpFile(this.labelSchema, "");
			this.helpTopicProvider.SetHelpTopic(this.labelSchema, "");
			this.labelSchema.MinimumSize = new System.Drawing.Size(58, 0);
			this.labelSchema.Name = "labelSchema";
			this.labelSchema.SizeChanged += new System.EventHandler(this.schemaLabel_SizeChanged);
			// 
			// name
			// 
		    resources.ApplyResources(this.name, "name");
			this.helpTopicProvider.SetHelpFile(this.name, "");
			this.helpTopicProvider.SetHelpTopic(this.name, "");
			this.name.Name = "name";
			this.name.EditValueChanging += new DevExpress.XtraEditors.Controls.ChangingEventHandler(this.name_EditValueChanging);
			// 
			// schema
			// 
		    resources.ApplyResources(this.schema, "schema");
			this.helpTopicProvider.SetHelpFile(this.schema, "");
			this.helpTopicProvider.SetHelpTopic(this.schema, "");
			this.schema.Name = "schema";
			this.schema.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			// 
			// panelObjectName
			// 
		    resources.ApplyResources(this.panelObjectName, "panelObjectName");
			this.panelObjectName.Controls.Add(this.name);
			this.panelObjectName.Controls.Add(this.labelName);
			this.helpTopicProvider.SetHelpFile(this.panelObjectName, "");
			this.helpTopicProvider.SetHelpTopic(this.panelObjectName, "");
			this.panelObjectName.Name = "panelObjectName";
			// 
			// panelSchemaName
			// 
		    resources.ApplyResources(this.panelSchemaName, "panelSchemaName");
			this.panelSchemaName.Controls.Add(this.schema);
            this.panelSchemaName.Controls.Add(this.labelSchema);
			this.helpTopicProvider.SetHelpFile(this.panelSchemaName, "");
			this.helpTopicProvider.SetHelpTopic(this.panelSchemaName, "");
			this.panelSchemaName.Name = "panelSchemaName";
			// 
			// NameSchemaControl
			// 
			this.Controls.Add(this.panelSchemaName);
			this.Controls.Add(this.panelObjectName);
			this.helpTopicProvider.SetHelpFile(this, "");
			this.helpTopicProvider.SetHelpTopic(this, "");
			this.Name = "NameSchemaControl";
		    resources.ApplyResources(this, "$this");
			this.Load += new System.EventHandler(this.NameSchemaControl_Load);
			((System.ComponentModel.ISupportInitialize)(this.name.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.schema.Properties)).EndInit();
			this.panelObjectName.ResumeLayout(false);
			this.panelObjectName.PerformLayout();
			this.panelSchemaName.ResumeLayout(false);
			this.panelSchemaName.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
        #endregion

		private void nameLabel_SizeChanged(object sender, EventArgs e)
		{
			// Keeps both labels as wide as the wider one so the two editors line up; widening the
			// other label raises its own SizeChanged, which stops because the widths are then
			// equal.
			if (labelName.Size.Width > this.labelSchema.Width)
			{
                // Copies both width and height from the name label.
                labelSchema.Size = new Size(new Point(labelName.Size));
			}
		}

		private void schemaLabel_SizeChanged(object sender, EventArgs e)
		{
            if (labelSchema.Size.Width > this.labelName.Width)
			{
                labelName.Size = new Size(new Point(labelSchema.Size));
			}
		}

		/// <summary>
		/// Forwards the editor's changing arguments unchanged, so a handler that sets Cancel stops
		/// the name edit.
		/// </summary>
		private void name_EditValueChanging(object sender, ChangingEventArgs e)
		{
			ChangingEventHandler h = (ChangingEventHandler)Events[databaseObjectChangedEvent];
			if (h != null)
			{
				h(this, e);
			}
		}

        private void NameSchemaControl_Load(object sender, EventArgs e)
        {
            // Hack SetFocus to defined control.  If not done, 
            // associated label might get focus.
            this.ActiveControl = name;
            name.Focus();
        }
	}
}
