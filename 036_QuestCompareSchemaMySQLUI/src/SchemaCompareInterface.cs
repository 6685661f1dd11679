using DevExpress.XtraBars;

namespace Quest.Compare.Schema.MySQL.UI
{
    /// <summary>
    /// Identifies which host application is running the schema compare component, so shared code
    /// can branch on it.
    /// </summary>
    public enum WhoUseIt
    {
        TOAD,
        MySQLSchemaCompare,
        NotSet
    }


    /// <summary>
    /// Contract between the schema compare engine and the shell that hosts it. Both the menu and
    /// the project commands go through it.
    /// </summary>
    public interface ISchemaCompare
    {
        //////////////////////////////////////////////////////////////////////////////
        // Interface
        //////////////////////////////////////////////////////////////////////////////

        // Create a new project
        bool NewProject();

        // Show About window
        void ShowAbout();

        // Check all items
        bool CheckedAll { get; set; }

        // Check whether all pairs are equal
        bool AllPairsAreEqual { get; }
        // Exit from the application
        void Exit();
        // Refresh object lists
        void RefreshData();
        // Generate the synchronization script
        bool Synchronize();
        // Load a predefined project file
        void Open(string filename);

        // Filter
        FilterSchema Filter { get; }

        // Show schema compare options
        void ShowOptionsDialog();

        // Prepare a MySQL Schema Compare menu for TOAD
        void PrepareMenuForTOAD();

        // Recreate a recent list
        bool RecreateRecentList(BarLinkContainerItem item);

        // A name of an associated file
        string ExternalFileName { get; }

        // Has a current project been modified
        bool IsProjectModified { get; }

        // Make a snapshot
        void MakeSnapshot();

        ////////////////////////
        // Project tab
        ////////////////////////

        // Save the project
        bool Save();
        // Save the project with a new name
        bool SaveAs(string file);


        //////////////////////////////////////////////////////////////////////////////
        // Events
        //////////////////////////////////////////////////////////////////////////////

        // Notify all clients of the state
        event StateEventHandler StateChanged;

        // Provide external connections list
        event RequestConnectionListEventHandler RequestConnectionListExternal;
    }



    /// <summary>
    /// Carries wizard state changes to every client that subscribes to StateChanged.
    /// </summary>
    public delegate void StateEventHandler(object sender, WizardEventArgs args);

}
