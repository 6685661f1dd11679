/*
 * Runs the NGen wrapper executable under mono in silent mode against installations built in fresh
 * temporary folders. It then reads the binding config the wrapper writes beside the host
 * executable. Every dependentAssembly there carries an assemblyIdentity and a codeBase in the
 * asm.v1 namespace, and the tests check which assemblies are bound and from where. The wrapper is
 * copied into each folder because the installation it scans is the one it sits in.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using System.Xml.Linq;
using Xunit;

namespace NGenWrapper.Tests
{
    public class NGenTests
    {
        [Fact]
        public void ASilentRunWritesTheBindingConfigForEveryAssemblyOfTheInstallation()
        {
            // An installation: the wrapper beside Toad.exe's place, one library at the top, one in a
            // plug-in folder, a file that is no assembly and one under SQLLIB (left out).
            string root = Path.Combine(Path.GetTempPath(), "ngen-" + Guid.NewGuid().ToString("N"));
            string plugin = Path.Combine(root, "Plugins", "Graphics");
            Directory.CreateDirectory(plugin);
            Directory.CreateDirectory(Path.Combine(root, "SQLLIB"));
            string here = Path.GetDirectoryName(typeof(NGenTests).Assembly.Location);
            File.Copy(Path.Combine(here, "NGenWrapper.exe"), Path.Combine(root, "NGenWrapper.exe"));
            // A real assembly sits at the top level and another in the plug-in folder; the same
            // library is copied under SQLLIB as Other.dll.
            File.Copy(Path.Combine(here, "LorleFen.Shared.Common.dll"), Path.Combine(root, "LorleFen.Shared.Common.dll"));
            File.Copy(Path.Combine(here, "LorleFen.Ppcm.Graphics.dll"), Path.Combine(plugin, "LorleFen.Ppcm.Graphics.dll"));
            File.Copy(Path.Combine(here, "LorleFen.Ppcm.Graphics.dll"), Path.Combine(root, "SQLLIB", "Other.dll"));
            // A file named .dll that holds only text, so it must get no binding.
            File.WriteAllText(Path.Combine(root, "native.dll"), "not an assembly");

            // UseShellExecute false starts mono directly, and up to two minutes are allowed for
            // the run.
            Process run = Process.Start(new ProcessStartInfo("mono", "\"" + Path.Combine(root, "NGenWrapper.exe") + "\" silent") { UseShellExecute = false });
            Assert.True(run.WaitForExit(120000));

            Assert.Equal(0, run.ExitCode);
            XNamespace asm = "urn:schemas-microsoft-com:asm.v1";
            XDocument config = XDocument.Load(Path.Combine(root, "Toad.exe.config"));
            // Maps each bound assembly name to its codeBase href; ToDictionary would throw on a
            // name bound twice.
            var codeBases = config.Descendants(asm + "dependentAssembly").ToDictionary(
                d => (string)d.Element(asm + "assemblyIdentity").Attribute("name"),
                d => (string)d.Element(asm + "codeBase").Attribute("href"));
            // Exactly two names, so neither native.dll nor Other.dll got an entry.
            Assert.Equal(new[] { "LorleFen.Ppcm.Graphics", "LorleFen.Shared.Common" }, codeBases.Keys.OrderBy(k => k).ToArray());
            // The plug-in's codeBase points at its file inside the Plugins folder.
            Assert.EndsWith("LorleFen.Ppcm.Graphics.dll", codeBases["LorleFen.Ppcm.Graphics"]);
            // ngen.exe then compiles Toad.exe; the log tells of the call.
            Assert.Contains("install \"" + root, File.ReadAllText(Path.Combine(root, "NGen.txt")));
        }

        [Fact]
        public void ResourceAssembliesOfOneVersionInTwoCulturesAreBothBound()
        {
            // An installation with the German and French resources of one library: same name and
            // version, other cultures.
            string root = Path.Combine(Path.GetTempPath(), "ngen-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(root);
            File.Copy(Path.Combine(Path.GetDirectoryName(typeof(NGenTests).Assembly.Location), "NGenWrapper.exe"), Path.Combine(root, "NGenWrapper.exe"));
            foreach (string culture in new[] { "de", "fr" })
            {
                string dir = Path.Combine(root, culture);
                Directory.CreateDirectory(dir);
                AssemblyName name = new AssemblyName("Library.resources") { Version = new Version(1, 0, 0, 0), CultureInfo = new CultureInfo(culture) };
                AssemblyBuilder resources = AppDomain.CurrentDomain.DefineDynamicAssembly(name, AssemblyBuilderAccess.Save, dir);
                resources.DefineDynamicModule("Library.resources", "Library.resources.dll");
                resources.Save("Library.resources.dll");
            }

            Process run = Process.Start(new ProcessStartInfo("mono", "\"" + Path.Combine(root, "NGenWrapper.exe") + "\" silent") { UseShellExecute = false });
            Assert.True(run.WaitForExit(120000));

            XNamespace asm = "urn:schemas-microsoft-com:asm.v1";
            // Both identities must be present, one entry per culture even though name and version
            // match, rather than one binding hiding the other.
            Assert.Equal(new[] { "de", "fr" }, XDocument.Load(Path.Combine(root, "Toad.exe.config")).Descendants(asm + "assemblyIdentity")
                .Where(i => (string)i.Attribute("name") == "Library.resources").Select(i => (string)i.Attribute("culture")).OrderBy(c => c).ToArray());
        }
    }
}
