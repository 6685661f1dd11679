/*
 * Tracks where the user is in a Crystal Reports viewer. It reports whether the current page's
 * section can be filtered and whether the main tab is in front. On construction it caches the
 * viewer's PageView child and a list of types in this assembly marked with ReportMatchAttribute.
 * It then hooks the viewer's Navigate event and waits for a TabControl to be added, so that tab
 * changes update MainReportFocused. On each navigation, the object name of the page's second
 * section is matched against attribute identifiers to find a generator type, and FilteredReport
 * becomes true when that type implements IFilterProvider. Generators are built by reflection with
 * the shared ReportConfiguration, and BookmarkLocation/GotoBookmark save and restore a page and
 * view.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Windows.Forms;
using Quest.SoX.Reporting;
using CrystalDecisions.CrystalReports.ViewerObjectModel;

namespace LorleFen.Spotlight.Reporting
{
    /// <summary>
    /// Pairs a ReportGenerator with a report number and does nothing else with them.
    /// </summary>
    public class ReportGeneratorTracker
    {
        public ReportGenerator Generator { get; set; }
        public int ReportNumber { get; set; }
    }

    public class TrackedBooleanChangeEventArgs : EventArgs
    {

        public TrackedBooleanChangeEventArgs(bool value)
        {
            TrackedValue = value;
        }

        public bool TrackedValue { get; private set; }
    }
    /// <summary>
    /// A bool whose setter raises ValueChangedEvent only when the new value differs from the stored
    /// one, so assigning the same value twice raises nothing the second time.
    /// </summary>
    public class TrackedBoolean
    {
        /// <summary>
        /// This is a settable delegate property rather than an event, so attaching with = replaces
        /// every handler already attached; use += to add one.
        /// </summary>
        public EventHandler<TrackedBooleanChangeEventArgs> ValueChangedEvent
        {
            get; set;
        }

        private bool state;
        public bool Value
        {
            get { return state; }
            set
            {
                // The handler runs before state is updated, so a handler reading Value still sees
                // the old value and must take the new one from TrackedValue.
                if (state != value)
                    DoOnChangeEvent(value);
                state = value;
            }
        }

        protected virtual void DoOnChangeEvent(bool value)
        {
            // Copying to a local means the null check and the call use the same delegate even if
            // the property is reassigned in between.
            EventHandler<TrackedBooleanChangeEventArgs> handler = ValueChangedEvent;
            if (handler != null)
                handler(this, new TrackedBooleanChangeEventArgs(value));
        }
    }

    public class NavigationTracker
    {
        TabControl tabControl;
        CrystalReportViewer viewer;
        ReportConfiguration config;
        IEnumerable<ReportMatchListItem> reportMatchClassList;
        PageView pageViewDetails;

        SpotlightMasterReport report { get { return (SpotlightMasterReport)viewer.ReportSource; } }
        TabPage CurrentTab { get { return tabControl.TabPages[tabControl.SelectedIndex]; } }

        // publics
        public TrackedBoolean FilteredReport = new TrackedBoolean();
        /// <summary>
        /// True while tab index 0 of the viewer's tab control is selected and false for any other
        /// tab; FilteredReport above holds whether the current page's generator type implements
        /// IFilterProvider.
        /// </summary>
        public TrackedBoolean MainReportFocused = new TrackedBoolean();

        // privates
        int bookmarkedPage = -1;
        /// <summary>
        /// Both stay -1 until BookmarkLocation runs, and GotoBookmark treats a page of -1 as no
        /// bookmark.
        /// </summary>
        int bookmarkedViewIndex = -1;

        /// <summary>
        /// Requires the viewer's first child control to be a UserControl, because its ControlAdded
        /// event is how a TabControl added later is found. InitializeDetails runs first so the page
        /// view and type list exist before any Navigate event is handled.
        /// </summary>
        public NavigationTracker(CrystalReportViewer reportViewer, ReportConfiguration configuration)
        {
            viewer = reportViewer;
            config = configuration;
            InitializeDetails();
            viewer.Navigate += new CrystalDecisions.Windows.Forms.NavigateEventHandler(viewer_Navigate);
            UserControl uc = viewer.Controls[0] as UserControl;
			uc.ControlAdded += new ControlEventHandler(view_ControlAdded);
        }
  
        /// <summary>
        /// Carries out initial processing to populate report generator and page view arrays
        ///	</summary>
        private void InitializeDetails()
        {
            reportMatchClassList = GetReportMatchClassesList();
            pageViewDetails = GetPageView();
        }

        #region Event Handling to Keep a Pulse on the User

        private void viewer_Navigate(object source, CrystalDecisions.Windows.Forms.NavigateEventArgs e)
        {
            // A page with no matching generator yields null, and IsAssignableFrom(null) returns
            // false, so such pages set FilteredReport false.
            Type generatorType = GetGeneratorType(e.NewPageNumber);
            FilteredReport.Value = typeof (IFilterProvider).IsAssignableFrom(generatorType);
        }

        private void view_ControlAdded(object sender, ControlEventArgs e)
        {
            // Only the first TabControl added is tracked; other controls are ignored and leave
            // this handler attached.
            if (e.Control is TabControl)
            {
                try
                {
                    tabControl = e.Control as TabControl;
                    tabControl.Selected += new TabControlEventHandler(tabControl_Selected);
					tabControl.ControlAdded += new ControlEventHandler(tabControl_ControlAdded);
				}
                finally
                {
                    // Detaching in finally removes the handler even if attaching the tab handlers
                    // throws; a new delegate with the same target and method compares equal, so -=
                    // removes the original.
                    UserControl uc = sender as UserControl;
                    uc.ControlAdded -= new ControlEventHandler(view_ControlAdded);
                }
            }
        }

		private void tabControl_ControlAdded(object sender, ControlEventArgs e)
		{
			if (e.Control is TabPage)
			{
				TabPage page = e.Control as TabPage;
				// Re-evaluates focus from the parent's current SelectedIndex whenever a page is
				// added, e.g. adding a second tab while the first is selected sets
				// MainReportFocused true.
				TabControl control = (TabControl)page.Parent;
				if (control != null)
				{
					OnRaiseReportChange(control.SelectedIndex == 0);
				}
			}
		}

		private void tabControl_Selected(object sender, TabControlEventArgs e)
		{
			// Tab index 0 counts as the main report, so selecting index 2 sets MainReportFocused
			// false.
			OnRaiseReportChange(e.TabPageIndex == 0);
		}

		/// <summary>
		/// Subclasses may override this; the base sets MainReportFocused, which raises its event
		/// only on an actual change.
		/// </summary>
		protected virtual void OnRaiseReportChange(bool mainTabSelected)
		{
			MainReportFocused.Value = mainTabSelected;
		}

        
  
        #endregion


        #region Report Navigation Bookmarking

        /// <summary>
        /// Records the viewer's current page and active view for GotoBookmark; a later call
        /// overwrites the earlier bookmark.
        /// </summary>
        public void BookmarkLocation()
        {
            bookmarkedPage = viewer.GetCurrentPageNumber();
            bookmarkedViewIndex = viewer.ActiveViewIndex;
        }

        public void GotoBookmark()
        {
            // Does nothing if no bookmark exists or the viewer is already on the bookmarked page
            // of the bookmarked view.
            if ((viewer.GetCurrentPageNumber() != bookmarkedPage || viewer.ActiveViewIndex != bookmarkedViewIndex) && bookmarkedPage > -1)
            {
                // The view index is restored first, so the page is shown in the bookmarked view.
                viewer.ActiveViewIndex = bookmarkedViewIndex;
                viewer.ShowNthPage(bookmarkedPage);
                // Re-reads the page number after the jump and refreshes FilteredReport with the
                // same test viewer_Navigate uses.
                Type generatorType = GetGeneratorType(viewer.GetCurrentPageNumber());
                FilteredReport.Value = typeof (IFilterProvider).IsAssignableFrom(generatorType);
            }
        }

        #endregion

        #region Array Managemet Methods

        /// <summary>
        /// Builds a fresh generator on each call for the page the cached page view shows; that
        /// page's section object name must match some ReportMatchAttribute identifier.
        /// </summary>
        public ReportGenerator GetCurrentGenerator()
        {
            return ConstructGeneratorObject(GetGeneratorType(pageViewDetails.GetCurrentPageNumber()));
        }

        public string GetCurrentReportObjectName()
        {
            return GetReportObjectName(pageViewDetails.GetCurrentPageNumber());
        }
 
        /// <summary>
        /// Returns the Type of the first list entry that has an attribute whose Identifier exactly
        /// equals the page's object name; entries are scanned in assembly type order, and null is
        /// returned when none matches.
        /// </summary>
        private Type GetGeneratorType(int pageNumber)
        {
            string objectName = GetReportObjectName(pageNumber);

            foreach (ReportMatchListItem item in reportMatchClassList)
            {
                for (int i = 0; i <= item.Attributes.ToArray().Count() - 1; i++)
                {
                    string s = (item.Attributes.ToArray())[i].Identifier;
                    if (s == objectName)
                    {
                        return item.Type;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Compares the on-screen object title with GetReportName for each index 0 to
        /// GetReportCount()-1 and returns the first equal index or -1; a title equal to the name at
        /// index 2 gives 2. It looks up the page view again rather than using the cached one.
        /// </summary>
        public int GetCurrentReportIndex(ReportGenerator generator)
        {
            string objectName = GetCurrentReportObjectTitle(GetPageView());
            for (int i = 0; i < generator.GetReportCount(); ++i)
            {
                if (objectName == generator.GetReportName(i))
                {
                    return i;
                }
            }

            return -1;
        }

        #endregion

        #region Helpers for keeping the array info up to date

        /// <summary>
        /// Reads the title of the first report object in the page's second section instance; any
        /// missing link in that chain, or fewer than two sections, gives an empty string.
        /// </summary>
        static string GetCurrentReportObjectTitle(PageView view)
        {
            if (view != null && view.GetActiveDocument() != null && view.GetActiveDocument().GetPage(view.GetCurrentPageNumber()) != null &&
                view.GetActiveDocument().GetPage(view.GetCurrentPageNumber()).SectionInstances != null)
                // Need to drilldown into the ReportSection's SectionInstances to find the section reportname
            {
                var sectionInstances = view.GetActiveDocument().GetPage(view.GetCurrentPageNumber()).SectionInstances;
                if(sectionInstances.Count >= 2 && sectionInstances[1].ReportObjectInstances.Count > 0)
                    return sectionInstances[1].ReportObjectInstances[0].getObjectTitle();
            }
            return "";
        }

        /// <summary>
        /// Pairs each type in this assembly carrying ReportMatchAttribute, inherited attributes not
        /// counted, with its attribute instances. Select and Where are deferred, so the attribute
        /// lookups rerun each time the result is enumerated, which GetGeneratorType does on every
        /// call.
        /// </summary>
        private IEnumerable<ReportMatchListItem> GetReportMatchClassesList()
        {
            // Select the items which have the ReportMatch attribute
            var listOfTypes = Assembly.GetExecutingAssembly().GetTypes()
                .Select(t => new { t, attributes = t.GetCustomAttributes(typeof(ReportMatchAttribute), false) })
                .Where(a => a.attributes != null && a.attributes.Length > 0);

            // Project down to a new List of Type/Attributes concatenations
            var newList = listOfTypes.Select(a => new ReportMatchListItem() { Type = a.t, Attributes = a.attributes.Cast<ReportMatchAttribute>() });
            return newList;
        }

        /// <summary>
        /// The cast requires the matched type to implement IFilterProvider; otherwise it throws
        /// InvalidCastException, so check FilteredReport first.
        /// </summary>
        public IFilterProvider GetCurrentFilterProvider()
        {
            return (IFilterProvider)ConstructGeneratorObject(GetGeneratorType(pageViewDetails.GetCurrentPageNumber()));
        }


        /// <summary>
        /// Requires a public constructor taking exactly one ReportConfiguration, which is called
        /// with this tracker's configuration; without one, a ReportingException naming the type is
        /// thrown.
        /// </summary>
        ReportGenerator ConstructGeneratorObject(Type t)
        {
            Type[] consParamTypes = new Type[] { typeof(ReportConfiguration) };
            ConstructorInfo cConstructor = t.GetConstructor(consParamTypes);

            if (cConstructor != null)
            {
                object[] consParams = new object[] { config };
                return (ReportGenerator)cConstructor.Invoke(consParams);
            }

            throw new ReportingException("Unable to construct an instance of " + t.ToString());
        }

        #endregion

        #region Report Section Parsing
        /// <summary>
        /// Returns the first direct child of the viewer whose type is exactly PageView, not a
        /// subclass, or null; nested controls are not searched.
        /// </summary>
        PageView GetPageView()
        {
            foreach (Control c in viewer.Controls)
            {
                if (c.GetType() == typeof(PageView))
                {
                    return (PageView)c;
                }
            }

            return null;
        }


        /// <summary>
        /// Follows the same section path as GetCurrentReportObjectTitle, but for any page, and
        /// returns ObjectName, the value compared with attribute identifiers; it gives an empty
        /// string when the cached view or any level is missing.
        /// </summary>
        string GetReportObjectName(int pageNumber)
        {
            if (pageViewDetails != null && pageViewDetails.GetActiveDocument() != null && pageViewDetails.GetActiveDocument().GetPage(pageNumber) != null &&
                pageViewDetails.GetActiveDocument().GetPage(pageNumber).SectionInstances != null)
            {
                var sectionInstances = pageViewDetails.GetActiveDocument().GetPage(pageNumber).SectionInstances;
                if (sectionInstances.Count >= 2 && sectionInstances[1].ReportObjectInstances.Count > 0)
                    return sectionInstances[1].ReportObjectInstances[0].ObjectName;
            }
            return "";
        }
        #endregion
    }

    /// <summary>
    /// Holds one type and its ReportMatchAttribute instances, as produced by
    /// GetReportMatchClassesList.
    /// </summary>
    class ReportMatchListItem
    {
        internal Type Type { get; set; }
        internal IEnumerable<ReportMatchAttribute> Attributes { get; set; }
    }
}
