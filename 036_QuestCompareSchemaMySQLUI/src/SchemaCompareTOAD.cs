/*
 * Defines two types: a schema-compare main control set up for TOAD, and an exception type with a
 * helper that reports a whole exception chain. The control's constructor switches on the status
 * bar in the shared Options instance before its components are built. It then marks the control as
 * used by TOAD and enables automatic filtering on its compare interface.
 * ProgException.ShowMessageEx shows a message box built from the exception and each inner
 * exception, and writes the same text with the stack trace to the log when a logger is set.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraBars;
using Quest.Compare.General.SysInterfaces;
using Quest.Compare.Schema.Common.PlInterfaces;
using Quest.Compare.General.UI;
using Quest.Windows.UI.Wizard;
using Quest.Compare.General.Sys;
using Quest.Windows.UI.Wizard.Controls;
using System.Drawing.Imaging;
using System.Reflection;
using System.Data.Odbc;
using System.Diagnostics;
using Quest.Compare.Schema.MySQL.UI.Connect;
using Quest.Compare.Schema.MySQL.DBModel;
using DevExpress.XtraTab;
namespace Quest.Compare.Schema.MySQL.UI
{
    /// <summary>
    /// The Schema Compare main user control.
    /// </summary>
#pragma warning disable 1591 // Missing XML comment for publicly visible type or member

    public class SchemaCompareTOAD : SchemaCompareMain
    {
        #region Private Fields

        private System.ComponentModel.IContainer components;
        
        #endregion //Private Fields

       #region Constructors and Destructor

        /// <summary>
        /// Default constructor
        /// </summary>
        public SchemaCompareTOAD()
        {
            // This changes the Options singleton, so every other reader of GeneralPageOptions sees
            // the status bar enabled.
            Options.Instance.GeneralPageOptions.ShowStatusBar = true;

            InitializeComponent();

            UsedBy = WhoUseIt.TOAD;

            // SchemaCompareIntf comes from the base class and must already exist when this
            // constructor runs.
            this.SchemaCompareIntf.Filter.AutoFilter = true;
        }
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if (components != null)
                    components.Dispose();
            } // if( disposing )
            base.Dispose( disposing );
        }
        #endregion //Constructors and Destructor
        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
        }
        #endregion
    }
    public class ProgException : System.Exception
    {
        public static void ShowMessageEx(Exception e)
        {
            // Collects each exception's message and source, outer first. Example: outer "A" from
            // "S1" with inner "B" from "S2" gives "A\r\nS1\r\nB\r\nS2\r\n".
            string sMsg = e.Message + "\r\n" + e.Source + "\r\n";
            Exception exInner = e.InnerException;
            if (exInner != null)
                do
                {
                    sMsg += exInner.Message + "\r\n" + exInner.Source + "\r\n";
                    exInner = exInner.InnerException;
                } while (exInner != null);
            MessageBox.Show(null, sMsg, ExceptionCore.My_UI_ExceptionCore_Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
            // Logging is skipped when Settings.Logger is null; only the outer exception's stack
            // trace is written.
            if (Settings.Logger != null)
                Settings.Logger.Write(ProgException.My_UI_ExceptionProg_Message + sMsg + ProgException.My_UI_ExceptionProg_Trace + e.StackTrace, LogInfoLevel.Debug3);
        }
        public ProgException(string message, Exception inner) : base(message, inner) { }
        /// <summary>
        /// Both resource strings are read once, when the class is first used.
        /// </summary>
        public static readonly string My_UI_ExceptionProg_Message = ResourceLoader.GetResString("My_UI_ExceptionProg_Message");
        public static readonly string My_UI_ExceptionProg_Trace = ResourceLoader.GetResString("My_UI_ExceptionProg_Trace");
    }
}
