/*
 * Defines the contract for a control shown as a set of property pages. It supplies its pages, a
 * panel to host, a caption and a help topic. It handles toolbar actions and page changes through
 * methods whose signatures match event handlers, so they can be attached directly to events. It
 * raises events that ask its container to select, disable or enable pages, rename the form, quit,
 * or report work. GetButtonStatus reports the state of the toolbar buttons.
 */
using System.Windows.Forms;
using System.Data.SqlClient;

namespace Quest.DBAdmin.MsSql.SqlNsJM.UI {
    public delegate void ButtonStatusEventHandler(ButtonStatusEventArgs e);

    /// <summary>
    /// Extending IDisposable lets a holder of this interface dispose the control without casting it
    /// to its concrete type.
    /// </summary>
    public interface IPageAbleControlBase: System.IDisposable {
        PropertiesControlPage[] Pages {
            get;
        }

        Panel ControlPanel {
            get;
        }

        string Caption {
            get;
        }

        Quest.DBAdmin.MsSql.SqlNsJM.UI.Utils.HelpTopics HelpTopic {
            get;
        }

        // some standatd tool bar handlers:

        void OKHandler(object sender, System.EventArgs e);

        void CancelHandler(object sender, System.EventArgs e);

        void RefreshHandler(object sender, System.EventArgs e);

        void StopHandler(object sender, System.EventArgs e);

        void ResumeProcessHandler(object sender, System.EventArgs e);

        void SuspendProcessHandler(object sender, System.EventArgs e);

        void BeforePageChangedHandler(object sender, PageChangesEventArgs e);

        void AfterPageChangedHandler(object sender, System.EventArgs e);

        /// <summary>
        /// Unlike the other handlers, this one receives the new database name as a plain string
        /// rather than as event arguments.
        /// </summary>
        void ChangeDatabase(object sender, string NewDatabase);

        bool IsHelpAvailable {
            get;
        }

        string GenerateScript(bool SilentMode);

        // events

        event SelectPageEventHandler ChangeSelectedPage;

        event SelectPageEventHandler DisablePage;

        event SelectPageEventHandler EnablePage;

        event System.EventHandler RenameForm;

        event System.EventHandler WantToQuit;

        event ProcessEventHandler ProcessWork;

        ToolBarButtons GetButtonStatus();

        event Quest.JobManagement.Events.SomeActionHandler SomeActionHappened;
    }
}
