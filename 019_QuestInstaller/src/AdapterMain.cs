/*
 * Describes an adapter as XML and runs one of two commands by starting an external installer
 * executable. Describe builds a CheckForUpdates program for each of five platform names, plus an
 * Install program under "ALL" only. Each program has a single "do" feature tagged with the
 * adapter's fixed GUID. Execute first reads a component name from the launch parameters' boulder
 * file through GetComponentName, which maps a few short codes to longer names using a static
 * table. It then dispatches on the program name to QuestInstaller.
 */
using System;
using System.Collections;
using Raize.CodeSiteLogging;
using QAITBase;
using QAITBoulder;
using Microsoft.Win32;

namespace Quest.Installer
{
    public class AdapterMain : IQAITAdapter
    {
        /// <summary>
        /// Maps short component codes to the names passed to the executable. It is built on the
        /// first GetComponentName call that finds a name and is kept for the life of the process.
        /// </summary>
        static Hashtable conversionTable;

        /// <summary>
        /// Returns the guid of this adapter
        /// </summary>
        public Guid  GetAdaptorGUID()
        {
            // A fixed value, so every feature that Describe registers carries the same adapter
            // identity.
            return new Guid("{1DF2C4F8-2EEF-4f60-AA99-CE6BB9B182B9}");
        }

        /// <summary>
        /// Returns the XML string describing the adapter
        /// </summary>
        public string Describe()
        {
            AdapterDescribe description = new AdapterDescribe();

            //2.. add the platform items
            AddPlatform(description, "ALL");
            AddPlatform(description, "ORA");
            AddPlatform(description, "MSS");
            AddPlatform(description, "SYB");
            AddPlatform(description, "DB2");
            // Only the "ALL" platform gets an Install program, while all five platform names get
            // CheckForUpdates.
            AddPlatformForInstallProgram(description, "ALL");

            return description.XML;
        }

        //2.. add the commands for installer
        void AddPlatformForInstallProgram(AdapterDescribe description, string platformName)
        {
            Program installProgram = description.Platforms[platformName].Programs["Install", new Version(3, 4)];
            installProgram.DisplayName = "Quest Installer - Install";
            installProgram.LicensingInfo.LicenseType = LicenseOptions.eAlwaysLicensed;
            installProgram.LicensingInfo.Visible = false;
            Feature doFeature = installProgram.Features.Add("do", GetAdaptorGUID()); 
            // Install requires componentname, which matches Execute: it fails the install when no
            // name could be read.
            doFeature.Parameters["componentname"].Required = true; 
            doFeature.NeedsConnection = false;
            doFeature.Licensed = LicenseOptions.eAlwaysLicensed;
            installProgram.DefaultFeature = doFeature.FeatureName;
        }
        
        //1.. add the platform items
        void AddPlatform(AdapterDescribe description, string platformName)
        {
            Program updateProgram = description.Platforms[platformName].Programs["CheckForUpdates", new Version(3, 4)];
            updateProgram.DisplayName = "Quest Installer - CheckForUpdates";
            updateProgram.LicensingInfo.LicenseType = LicenseOptions.eAlwaysLicensed;
            updateProgram.LicensingInfo.Visible = false;
            Feature doFeature = updateProgram.Features.Add("do", GetAdaptorGUID()); 
            // This parameter is optional because CheckForUpdates also runs without a name, passing
            // the bare switch.
            doFeature.Parameters["componentname"].Required = false; 
            doFeature.NeedsConnection = false;
            doFeature.Licensed = LicenseOptions.eAlwaysLicensed;
            updateProgram.DefaultFeature = doFeature.FeatureName;
        }

        /// <summary>
        /// Executes the CheckForUpdates command if launchParams.ProgramOrService() returns "CheckForUpdates" and the boulder contains a Component name which is correct
        /// Executes the Install command if launchParams.ProgramOrService() returns "Install" and the boulder contains a Component name which is correct
        /// Returns OK if there is no .boulder file as in checkforupdates - to continue the install/uninstall process
        /// </summary>
        public ExecuteResult Execute(IParams launchParams)
        {
            QuestInstaller QInstObj = new QuestInstaller();
            // The name is read before the switch, so a missing or invalid boulder file gives an
            // empty string rather than an error.
            string componentName = GetComponentName(launchParams);

            // The program name is lowercased first, so "Install" and "INSTALL" both match.
            switch (launchParams.ProgramOrService().ToLower())
            {
                //1.. add supported command
                case "checkforupdates":
                    QInstObj.CheckForUpdates(componentName);
                    break;
                //2.. add supported command
                case "install":
                    if (componentName != "")
                    {
                        QInstObj.Install(componentName);
                    }
                    else
                    {
                        // An empty name returns failure without starting any process.
                        return ExecuteResult.eExternalFailed;
                    }
                    break;

                default:
                    // Any program name other than the two described ones fails.
                    return ExecuteResult.eExternalFailed;
            }

            // OK means the process start was requested; it does not reflect the external program's
            // outcome.
            return ExecuteResult.eExternalOK;
        }

        private string GetComponentName(IParams launchParams)
        {
            CodeSite.EnterMethod("Quest.Installer.AdapterMain.GetComponentName");
            string componentName = String.Empty;
            // ok tracks success through each stage, and any failed stage leads to the reset to
            // empty below.
            bool ok = launchParams.BoulderFileValid();
            if (ok)
            {
                BoulderClass boulder = BoulderClass.GetBoulderFromFile(launchParams.Boulderfile());
                componentName = (string)(object)boulder.AdditionalContext.GetContextByName("ComponentName");
                // A missing ComponentName context leaves null here, which is caught by this check.
                ok = componentName != null;

                if (ok)
                {
                    if (conversionTable == null)
                    {
                        conversionTable = new Hashtable();
                        conversionTable.Add("spacemgrora", "Space_Management_(Space_Manager_w_Live_Reorg)");
                        conversionTable.Add("spotlightora", "Performance_Diagnostics_(Spotlight_On_Oracle)");
                        conversionTable.Add("kxora", "Knowledge_Xpert_(Oracle_Administration)");
                        conversionTable.Add("kxmss", "Knowledge_Xpert_(SQL_Server)");
                        conversionTable.Add("kxplsql", "Knowledge_Xpert_(PLSQL)");
                    }

                    // The lookup is case-sensitive with the default comparer, so "kxora" converts
                    // but "KXORA" passes through unchanged. Unmatched names are also kept as they
                    // are.
                    if (conversionTable.ContainsKey(componentName))
                    {
                        componentName = (string)conversionTable[componentName];
                    }
                }
            }
            if (!ok)
            {
                // Callers therefore get an empty string, never null, whenever any stage failed.
                componentName = string.Empty;
            }
            CodeSite.Send("ok", ok);
            CodeSite.Send("componentName", componentName);
            CodeSite.ExitMethod("Quest.Installer.AdapterMain.GetComponentName");
            return componentName;
        }
    }
}
