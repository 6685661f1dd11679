using System;
using System.Text;
using DevExpress.XtraBars;
using Quest.Toad.DataReport;
using Quest.Toad.Util;
using Quest.Toad.Visualization;
using Quest.Toad.Plugin;
using Quest.Toad.Notification;
using System.IO;
using Quest.Toad.WebBrowser;
using System.Diagnostics;
using Quest.Toad.Db;
using Quest.Toad.Exceptions;
using Quest.Toad.Trl;


namespace Quest.Toad.DataCleansing.Utilities
{
    public static class DataCleansingActionManager
    {

        #region Launch Browser

        public static void OpenDataCleansingTutorial()
        {
            OpenTutorial("toad://watsontutorialdatacleansing/", Global.ApplicationDirectory + @"\Help\IntroPage\images\Toad_DataCleansnig.avi");
        }

        public static void OpenDataBrowsingTutorial()
        {
            OpenTutorial("toad://watsontutorialdatabrowsing/", Global.ApplicationDirectory + @"\Help\IntroPage\images\Toad_DataBrowsing.avi");
        }

        public static void OpenTutorial(string webpath, string filepath)
        {
            // get the path to the resource page
            string path=string.Empty;
            if (File.Exists(filepath))
            {
                path = filepath;
            }
            else
            {
                path = ToadResolver.ResolveLink(webpath);
            }

            string exceptionMsg = Global.GetString(typeof(DataCleansingActionManager), "The Tutorial is not available because Internet access or a copy (local/remote) of the file is not available. Please make sure you have Internet access and try again.");
            // An empty path, which happens when the link resolves to nothing, skips the launch and
            // goes straight to the message below.
            if (!string.IsNullOrEmpty(path))
            {
                ProcessStartInfo PSI = new ProcessStartInfo(path);
                PSI.CreateNoWindow = true;
                try
                {
                    Process.Start(PSI);
                    // Returning after a successful start keeps the unavailability message from
                    // being shown.
                    return;
                }
                catch (Exception exception)
                {
                    Global.DisplayMessage(exceptionMsg, exception);
                }
            }

            // Give an error message if we can't load the documentation
            ConfirmationForm.Show(exceptionMsg);
        }

        #endregion

        #region Export & Save

        public static void ExportDataCleansing()
        {
            // If the active document is neither form type, or there is no active document, the
            // call does nothing and gives no feedback.
            CleansingForm cleansing = Global.MainForm.ActiveDocument as CleansingForm;
            if (cleansing != null)
                cleansing.ExportToCsv();

            DataBrowsingForm browsing = Global.MainForm.ActiveDocument as DataBrowsingForm;
            if (browsing != null)
                browsing.ExportToCsv();
        }

        public static void SaveToLocalStorage()
        {
            CleansingForm cleansing = Global.MainForm.ActiveDocument as CleansingForm;
            if (cleansing != null)
                cleansing.SaveToLocalStorage();

            DataBrowsingForm browsing = Global.MainForm.ActiveDocument as DataBrowsingForm;
            if (browsing != null)
                browsing.SaveToLocalStorage();
        }

        #endregion

        #region Send to Visualization & Project Manager

        public static void SendToVisualization()
        {
            CleansingForm cleansing = Global.MainForm.ActiveDocument as CleansingForm;
            if (cleansing != null)
                cleansing.SendToVisualization();

            DataBrowsingForm browsing = Global.MainForm.ActiveDocument as DataBrowsingForm;
            if (browsing != null)
                browsing.SendToVisualization();
        }

        public static void SaveToProjectManager()
        {
            CleansingForm cleansing = Global.MainForm.ActiveDocument as CleansingForm;
            if (cleansing != null)
                cleansing.SaveToProjectManager();

            DataBrowsingForm browsing = Global.MainForm.ActiveDocument as DataBrowsingForm;
            if (browsing != null)
                browsing.SaveToProjectManager();

        }

        public static void SendToAutomation()
        {
        }

        #endregion

        #region Toolbar Events

        /// <summary>
        /// The item is disabled when no connections exist at all. It is also disabled when the
        /// current connection's Type equals "Cloud Database", compared case-insensitively. In every
        /// other case it is enabled, and that includes open connections with no current connection.
        /// </summary>
        public static void toolbarIdleCreate(BarItem barItem)
        {
            if (Global.Connections.Count == 0)
            {
                barItem.Enabled = false;
                return;
            }

            if (Global.CurrentConnection != null)
            {
                string connType = Global.CurrentConnection.Type;
                bool isMOCloud = connType.Equals("Cloud Database", StringComparison.InvariantCultureIgnoreCase);

                if (isMOCloud)
                {
                    barItem.Enabled = false;
                    return;
                }
            }

            barItem.Enabled = true;
        }

        #endregion
        
        //not being used for now
        #region Create

        private static void tabular_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            DataBrowsingForm.BrowseTabular();
        }

        private static void visual_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            VisualizationForm.CreateStarSchema(sender, null);
        }
        #endregion
    }
}
