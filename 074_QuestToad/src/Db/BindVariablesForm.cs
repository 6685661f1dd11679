/*
 * Shows a dialog where the user edits parameters for a connection: the dialog holds a
 * ParameterControl and an OK/Cancel/Help button panel, and routes both the Help button and F1 to
 * context help. The same class also keeps a static table of bypass callbacks, one per thread. Each
 * entry pairs a handler with a caller-supplied context object. All access to the table is
 * serialized by locking the dictionary.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using Quest.Toad.Controls;
using Quest.Toad.Help;
using Quest.Toad.Notification;
using Quest.Toad.Util.Iterators;
using Quest.Toad.Util;
using Quest.Toad.Plugin;


namespace Quest.Toad.Db
{
    public sealed class BindVariablesForm : Gui.BaseForm
    {
        private ParameterControl parameterControl;
        private ButtonPanelControl buttonPanelControl;
        private System.ComponentModel.Container components = null;

        protected override void Dispose( bool disposing )
        {
            if (disposing && (components != null))
                components.Dispose();
            
            base.Dispose(disposing);
        }

        /// <summary>
        /// The connection is assigned after InitializeComponent because parameterControl only
        /// exists once that method has created it.
        /// </summary>
        public BindVariablesForm(IConnection connection)
        {
            InitializeComponent();
            parameterControl.Connection = connection;
        }

        public ParameterControl ParameterControl
        {
            get { return parameterControl; }
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BindVariablesForm));
            this.parameterControl = new Quest.Toad.Db.ParameterControl();
            this.buttonPanelControl = new ButtonPanelControl();
            this.SuspendLayout();
            // 
            // toolTip
            // 
            this.globalImageListManager.SetGlobalImages(this.toolTip, null);
            // 
            // parameterControl
            // 
            this.parameterControl.CodeTrl = null;
            this.parameterControl.DirectionVisible = true;
            resources.ApplyResources(this.parameterControl, "parameterControl");
            this.parameterControl.EditableDataType = true;
            this.parameterControl.EditableDirection = true;
            this.parameterControl.EditableValue = true;
            this.helpTopicProvider.SetHelpFile(this.parameterControl, "");
            this.helpTopicProvider.SetHelpTopic(this.parameterControl, "");
            this.parameterControl.Name = "parameterControl";
            // 
            // buttonPanelControl
            // 
            this.buttonPanelControl.ButtonDistance = 8;
            this.buttonPanelControl.ButtonMargin = 4;
            this.buttonPanelControl.ButtonOkExtendedSizeOn = false;
            this.buttonPanelControl.ButtonType = Quest.Toad.Controls.ButtonPanelType.OkCancelHelp;
            this.buttonPanelControl.DefaultResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.buttonPanelControl, "buttonPanelControl");
            this.buttonPanelControl.DrawSeparator = true;
            this.buttonPanelControl.Expanded = false;
            this.helpTopicProvider.SetHelpFile(this.buttonPanelControl, "");
            this.helpTopicProvider.SetHelpTopic(this.buttonPanelControl, "");
            this.buttonPanelControl.Name = "buttonPanelControl";
            this.buttonPanelControl.HelpButtonClick += new System.EventHandler(this.buttonPanelControl_HelpButtonClick);
            // 
            // BindVariablesForm
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.buttonPanelControl);
            this.Controls.Add(this.parameterControl);
            this.helpTopicProvider.SetHelpFile(this, "");
            this.helpTopicProvider.SetHelpTopic(this, "Editor\\Set_Bind_Variables.htm");
            this.MinimizeBox = false;
            this.Name = "BindVariablesForm";
            this.Load += new System.EventHandler(this.BindVariablesForm_Load);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.BindVariablesForm_HelpRequested);
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Sets the OK default again at load time, on top of the value the designer code already
        /// assigns.
        /// </summary>
        private void BindVariablesForm_Load(object sender, EventArgs e)
        {
            buttonPanelControl.DefaultResult = DialogResult.OK;
        }

        /// <summary>
        /// Raises HelpRequested with an empty point, so the Help button and F1 both end in
        /// BindVariablesForm_HelpRequested.
        /// </summary>
        private void buttonPanelControl_HelpButtonClick(object sender, EventArgs e)
        {
            this.OnHelpRequested(new HelpEventArgs(new Point(0, 0)));
        }

        private void BindVariablesForm_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            HelpSystem.ShowContextHelp();
        }

		/// <summary>
		/// The handler is passed the context object stored with it.
		/// </summary>
		public delegate IDataParameter[] BindVariableBypassHandler(object context, Connection connection, string sql, IDataParameter[] parameters);

		/// <summary>
		/// Only code in this assembly can build one, since the constructor is internal.
		/// </summary>
		public class BindVariableBypassContext
		{
            public readonly BindVariableBypassHandler Callback;
			public readonly object Context;

			internal BindVariableBypassContext(BindVariableBypassHandler callback, object context)
			{
				this.Callback = callback;
				this.Context = context;
			}
		}

		/// <summary>
		/// Shared by all threads; every read and write below happens inside lock(bindBypass).
		/// </summary>
		private static Dictionary<Thread, BindVariableBypassContext> bindBypass =
			new Dictionary<Thread, BindVariableBypassContext>();

		/// <summary>
		/// A null callback removes the calling thread's entry; any other callback replaces that
		/// entry, so each thread holds at most one bypass.
		/// </summary>
		public static void SetVariableBypass(Thread thread, BindVariableBypassHandler callback, object context)
		{
			lock (bindBypass)
			{
				if (callback == null)
					bindBypass.Remove(Thread.CurrentThread);
				else
					bindBypass[Thread.CurrentThread] = new BindVariableBypassContext(callback, context);
			}
		}

		/// <summary>
		/// Returns the matching entry, or null when there is none.
		/// </summary>
		internal static BindVariableBypassContext GetVariableBypass(Thread thread)
		{
			lock (bindBypass)
			{
				foreach (KeyValuePair<Thread, BindVariableBypassContext> kvp in new IterIsolate(bindBypass))
				{
					// Entries whose thread has ended are removed as the scan passes them. The scan
					// stops at the first match, so dead entries after it stay until a later call.
					if (!kvp.Key.IsAlive)
						bindBypass.Remove(kvp.Key);
					else if (kvp.Key == thread)
						return kvp.Value;
				}
				return null;
			}
		}
	}
}
