/*
 * Starts a Spotlight process for the current connection. It builds command-line arguments from the
 * scheme's product id and connect string, adding an optional drill-down context. It first asks the
 * scheme for installations. If there are none, it runs the bundled SpotlightLauncher.exe to list
 * installed products and caches that list in static state for the life of the process. If neither
 * check finds a product, it opens the scheme's info page when one is set and shows a message.
 * Otherwise the scheme's selector picks the executable, and that program is started without
 * waiting.
 */
using System;
using System.Windows.Forms;
using System.IO; 
using System.Collections.Generic; 
using DevExpress.XtraBars;
using Quest.Toad.Exceptions;
using Quest.Toad.Util;
using Quest.Toad.Db;
using Quest.Toad.WebBrowser;
using System.Diagnostics;
using Quest.Toad.Gui.Confirmations;
using Quest.Toad.Trl;
using System.Drawing;

namespace Quest.Toad.Spotlight
{
    /// <summary>
    /// Helper class for launching the Spotlight product from within Toad.
    /// </summary>
    public static class SpotlightLauncherActionHandler
    {
        /// <summary>
        /// Folder of the bundled launcher, under the application's startup directory.
        /// </summary>
        private static readonly string spotLaunchDir = Path.Combine(Application.StartupPath, @"Plugins\Core\Spotlight");
        private const string c_spotlightDir = @"Quest Sofware\Spotlight";
        private const string c_spotlightConfigFilename = "config.xml";
        /// <summary>
        /// Null until the first old-style check fills it; after that it is never refreshed, even if
        /// that load found nothing.
        /// </summary>
        private static List<string> installedSpotlights;
        const string spotLaunchExe = "SpotlightLauncher.exe";


        /// <summary>
        /// Click handler for the toolbar item; it ignores its arguments and launches without a
        /// drill-down context.
        /// </summary>
        public static void Execute(object sender, ItemClickEventArgs e)
        {
            LaunchSpotlight(null);
        }

        public static void LaunchSpotlight(string drillDownContext)
        {
            Quest.Toad.Db.Connection conn = Global.CurrentConnection;
            if (conn == null)
            {
                throw new InformationException(Global.GetString(typeof(SpotlightLauncherActionHandler), "There is no current connection, so you cannot launch Spotlight."));
            }

            TrlScheme scheme = conn.Scheme;
            string productParams;
            // The id is compared case-insensitively. For id P and connect string C the usual
            // result is "/productid:P /connect:C"; for SoSyb the whole connect switch is quoted,
            // giving "/productid:P \"/connect:C\"".
            if (scheme.SpotlightProductId.Equals("SoSyb", StringComparison.InvariantCultureIgnoreCase))
            {
                // The quotes are needed for this engine
                productParams = string.Format("/productid:{0} \"/connect:{1}\"",
                    scheme.SpotlightProductId, scheme.GetSpotlightConnectString(conn));
            }
            else
            {
                productParams = string.Format("/productid:{0} /connect:{1}",
                    scheme.SpotlightProductId, scheme.GetSpotlightConnectString(conn));
            }
            if (!string.IsNullOrEmpty(drillDownContext))
            {
                // For example, context "db1" adds " /drilldown:db1" after the connect switch.
                productParams += string.Format(" /drilldown:{0}", drillDownContext);
            }

            // Stays null when the scheme reports installations, so the launcher-based check is
            // skipped.
            bool? isSpotlightOldInstalled = null;
            string[] asSpotInstallLocations;
            if (!IsSpotlightInstalled(conn, out asSpotInstallLocations))
            {
                isSpotlightOldInstalled = IsSpotlightOldInstalled(Global.CurrentConnection);
                if (!isSpotlightOldInstalled.Value)
                {
                    String seedText = Global.GetString(typeof(SpotlightLauncherActionHandler), "The selected Quest Spotlight product is not installed or is not integrated with this version of Toad.");
                    if (!string.IsNullOrEmpty(conn.Scheme.SpotlightUrl))
                    {
                        BrowserForm.Open(conn.Scheme.SpotlightUrl);
                        seedText += Global.GetString(typeof(SpotlightLauncherActionHandler), "\r\n" + "You can learn more about Spotlight from the opened web page.");
                    }
                    ConfirmationForm.Show(Confirmations.Generic, SystemIcons.Information, Global.ApplicationTitle, seedText);
                    return;
                }
            }

            if (!isSpotlightOldInstalled.HasValue)
            {
                // Null here means scheme-reported installations were found, so the bundled
                // launcher is not offered.
                isSpotlightOldInstalled = false;
            }

            // The launcher path goes to the selector only for old-style installs. In that case
            // asSpotInstallLocations is null or empty.
            string seedFileFullSpec = isSpotlightOldInstalled.Value ? Path.Combine(spotLaunchDir, spotLaunchExe) : null;
            // productParams is passed by ref because the selector may rewrite it. A null or empty
            // result means nothing is launched.
            string productOgpId = scheme.ShowSpotlightSelectorIfNeed(conn, seedFileFullSpec, Global.GetString(typeof(SpotlightLauncherActionHandler), "Spotlight"), asSpotInstallLocations, ref productParams);
            if (!string.IsNullOrEmpty(productOgpId))
            {
                Launch(productOgpId, productParams, false);
            }
        }

        /// <summary>
        /// Any Win32Exception from starting the process is rethrown as an ArgumentException. Its
        /// localized message names the command, the arguments and the system error.
        /// </summary>
        private static void Launch(string commandFullSpec, string arguments, bool waitForExit)
        {
            ProcessStartInfo psi = new ProcessStartInfo(commandFullSpec, arguments);
            try
            {
                Process process = Process.Start(psi);
                if (waitForExit)
                {
                    process.WaitForExit();
                }
            }
            catch (System.ComponentModel.Win32Exception e)
            {
                string message = Global.GetString(typeof(SpotlightLauncherActionHandler),
                    "Could not invoke \"{0} - {1}\".\r\n{2}", commandFullSpec, arguments, e.Message);
                throw new ArgumentException(message);
            }
        }

        /// <summary>
        /// Returns true only when the scheme returns a non-null, non-empty array. A null connection
        /// yields false with a null out value.
        /// </summary>
        private static bool IsSpotlightInstalled(Connection connection, out string[] asFullFileSpecs)
        {
            asFullFileSpecs = null;
            if (connection != null)
            {
                asFullFileSpecs = connection.Scheme.GetSpotlightInstallations();
            }
            return (asFullFileSpecs != null) && (asFullFileSpecs.Length > 0);
        }

        private static bool IsSpotlightOldInstalled(Connection connection)
        {
            bool isInstalled = false;
            if (installedSpotlights == null)
            {
                installedSpotlights = new List<string>();
                string installedSpotlightsFile = Path.Combine(Global.ApplicationDataDirectory, "installedSpotlights.txt");
                // The call waits for the launcher to exit so the list file is complete before it
                // is read.
                Launch(Path.Combine(spotLaunchDir, spotLaunchExe), string.Format("/list:\"{0}\"", installedSpotlightsFile), true);
                if (File.Exists(installedSpotlightsFile))
                {
                    try
                    {
                        installedSpotlights.AddRange(File.ReadAllLines(installedSpotlightsFile));
                    }
                    finally
                    {
                        // The file is deleted even if reading fails, so the next application run
                        // starts from a fresh list.
                        File.Delete(installedSpotlightsFile);
                    }
                }
            }
            if (connection != null)
            {
                string productId = connection.Scheme.SpotlightProductId;
                if (!string.IsNullOrEmpty(productId))
                {
                    // An exact, case-sensitive match of the product id against the lines the
                    // launcher wrote. A null connection or an empty id gives false.
                    isInstalled = installedSpotlights.Contains(productId);
                }
            }

            return isInstalled;
        }
    }
}
