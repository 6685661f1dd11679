/*
 * Tests AdapterMain as a launcher drives it. Describe returns XML listing programs per platform.
 * Execute takes an IParams with a program name and a boulder file and starts the installer. The
 * constructor writes a shell script named QI.exe into a temp folder and stores that folder as the
 * installation location in the registry. The script writes its arguments to args.txt beside
 * itself, which InstallerArguments waits for. Dispose removes the whole registry key tree so later
 * runs start without it.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using Microsoft.Win32;
using QAITBase;
using Quest.Installer;
using Xunit;

namespace Quest.Installer.Tests
{
    // The launcher's part: it loads the adapter, reads its description and runs a program with the
    // launch parameters and a boulder file. The installer (QI.exe) is a script that records its
    // arguments, found through the registry as on an installed machine.
    public class AdapterMainTests : IDisposable
    {
        const string Key = @"Software\LorleFen\Quest Installer";
        readonly string folder = Path.Combine(Path.GetTempPath(), "qi-" + Guid.NewGuid().ToString("N"));

        /// <summary>
        /// BoulderFileValid is true only when a path is set and the file exists, which is how the
        /// test without a boulder is produced.
        /// </summary>
        class Params : IParams
        {
            public string Program, Boulder;
            public string ProgramOrService() { return Program; }
            public bool BoulderFileValid() { return Boulder != null && File.Exists(Boulder); }
            public string Boulderfile() { return Boulder; }
        }

        public AdapterMainTests()
        {
            Directory.CreateDirectory(folder);
            string qi = Path.Combine(folder, "QI.exe");
            // The script writes all its arguments on one line, so tests compare a single trimmed
            // string. chmod makes the file runnable as a process.
            File.WriteAllText(qi, "#!/bin/sh\necho \"$@\" > \"$(dirname \"$0\")/args.txt\"\n");
            Process.Start("chmod", "+x \"" + qi + "\"").WaitForExit();
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(Key + @"\Installations"))
                key.SetValue("Quest Installer Location", folder);
        }

        public void Dispose()
        {
            Registry.LocalMachine.DeleteSubKeyTree(Key, false);
        }

        /// <summary>
        /// Writes a boulder whose only context entry is ComponentName. Each call overwrites the
        /// same launch.boulder.
        /// </summary>
        string Boulder(string componentName)
        {
            string file = Path.Combine(folder, "launch.boulder");
            new XElement("Boulder", new XElement("AdditionalContext",
                new XElement("Context", new XAttribute("Name", "ComponentName"), componentName))).Save(file);
            return file;
        }

        /// <summary>
        /// Waits up to about five seconds (50 polls of 100 ms) because the installer runs as a
        /// separate process. Returns null if args.txt never appears, which shows nothing was
        /// launched.
        /// </summary>
        string InstallerArguments()
        {
            string file = Path.Combine(folder, "args.txt");
            for (int i = 0; i < 50 && !File.Exists(file); i++)
                Thread.Sleep(100);
            return File.Exists(file) ? File.ReadAllText(file).Trim() : null;
        }

        [Fact]
        public void TheDescriptionOffersCheckForUpdatesOnEveryPlatformAndInstallOnAll()
        {
            XElement adapter = XElement.Parse(new AdapterMain().Describe());

            // Flattens to Platform/Program strings in document order, so the assert checks both
            // which programs are offered and their order.
            var programs = adapter.Elements("Platform").SelectMany(p => p.Elements("Program"), (p, g) => (string)p.Attribute("Name") + "/" + (string)g.Attribute("Name")).ToArray();
            Assert.Equal(new[] { "ALL/CheckForUpdates", "ALL/Install", "ORA/CheckForUpdates", "MSS/CheckForUpdates", "SYB/CheckForUpdates", "DB2/CheckForUpdates" }, programs);
            XElement install = adapter.Descendants("Program").Single(p => (string)p.Attribute("Name") == "Install");
            Assert.Equal("true", (string)install.Descendants("Parameter").Single().Attribute("Required"));
        }

        [Fact]
        public void InstallRunsTheInstallerForTheBouldersComponentUnderItsFullName()
        {
            ExecuteResult result = new AdapterMain().Execute(new Params { Program = "Install", Boulder = Boulder("kxmss") });

            Assert.Equal(ExecuteResult.eExternalOK, result);
            // The short component code from the boulder must reach the installer expanded to its
            // full name, after INSTALLONLY.
            Assert.Equal("INSTALLONLY /AUTOCHECKFORUPDATES:Knowledge_Xpert_(SQL_Server)", InstallerArguments());
        }

        [Fact]
        public void CheckForUpdatesRunsWithoutAComponentButInstallAndUnknownProgramsFail()
        {
            AdapterMain adapter = new AdapterMain();

            // Install without a boulder and an unknown program both fail without starting the
            // installer, as the null below shows.
            Assert.Equal(ExecuteResult.eExternalFailed, adapter.Execute(new Params { Program = "Install" }));
            Assert.Equal(ExecuteResult.eExternalFailed, adapter.Execute(new Params { Program = "Uninstall", Boulder = Boulder("kxora") }));
            Assert.Null(InstallerArguments());

            // The lowercase name still runs CheckForUpdates, so program names are matched without
            // regard to case, and no boulder is needed for it.
            Assert.Equal(ExecuteResult.eExternalOK, adapter.Execute(new Params { Program = "checkforupdates" }));
            Assert.Equal("/AUTOCHECKFORUPDATES", InstallerArguments());
        }
    }
}
