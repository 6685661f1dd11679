using System;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using DataCompareAndSync.Plugin;
using MySql.Data.MySqlClient;
using Quest.DataCompare.PL;
using Quest.DataCompare.PL.Enumerators;
using Quest.DataCompare.UI;
using Quest.Toad.Settings;
using Quest.Toad.Util;
using Xunit;

namespace ToadDataCompareAndSync.Tests
{
    /// <summary>
    /// Two MariaDB databases (.ci/servers), each with a table t of 3 rows: equal, different, only on
    /// its side; and a project file saved as the wizard saves it (DataCompareProject.Save).
    /// </summary>
    public sealed class Databases : IDisposable
    {
        public const string Source = "dcui_src", Target = "dcui_tgt";
        public readonly string Folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "dcui");

        public Databases()
        {
            Quest.Toad.Util.Global.Settings = new Quest.Toad.Settings.ToadSettings();
            Quest.Toad.Util.Global.Settings.SetupDefaults();
            // What the program's start hands plug-ins (PluginHookup): its data folder.
            Directory.CreateDirectory(Folder);
            Quest.Toad.Plugin.PluginImplementation.ApplicationDataDirectoryFetch = o => Folder;
            Exec("DROP DATABASE IF EXISTS " + Source, "DROP DATABASE IF EXISTS " + Target, "CREATE DATABASE " + Source, "CREATE DATABASE " + Target);
            Fill();
        }

        /// <summary>The two tables as the tests begin with them (the databases stay: pooled sessions keep using them).</summary>
        public void Fill()
        {
            Exec("DROP TABLE IF EXISTS " + Source + ".t", "DROP TABLE IF EXISTS " + Target + ".t",
                "CREATE TABLE " + Source + ".t (id INT PRIMARY KEY, name VARCHAR(40))", "CREATE TABLE " + Target + ".t (id INT PRIMARY KEY, name VARCHAR(40))",
                "INSERT INTO " + Source + ".t VALUES (1, 'same'), (2, 'old'), (3, 'source only')",
                "INSERT INTO " + Target + ".t VALUES (1, 'same'), (2, 'new'), (4, 'target only')");
        }

        public static void Exec(params string[] sql)
        {
            using (var c = new MySqlConnection("Server=127.0.0.1;Port=3306;User ID=toad;Password=toad"))
            {
                c.Open();
                foreach (var s in sql)
                    new MySqlCommand(s, c).ExecuteNonQuery();
            }
        }

        public static long Scalar(string sql)
        {
            using (var c = new MySqlConnection("Server=127.0.0.1;Port=3306;User ID=toad;Password=toad"))
            {
                c.Open();
                return Convert.ToInt64(new MySqlCommand(sql, c).ExecuteScalar());
            }
        }

        private bool laidOut;

        /// <summary>The program's start (settings, licence: none stored, main window, actions) and the
        /// plug-in laid out as the build lays it out (Plugins/ToadDataCompareAndSync/ with its manifests).</summary>
        public void LayOutPlugin()
        {
            if (laidOut)
                return;
            laidOut = true;
            Global.ApplicationDataDirectory = Folder;
            Quest.Toad.Map.MapValidation.Initialize();
            string bin = AppDomain.CurrentDomain.BaseDirectory;
            string plugin = Path.Combine(Global.LazyLoadedPluginDirectory.Replace('\\', Path.DirectorySeparatorChar), "ToadDataCompareAndSync");
            Directory.CreateDirectory(plugin);
            foreach (string file in new[] { "ToadDataCompareAndSync.actions.xml", "ToadDataCompareAndSync.facilities.xml", "ToadDataCompareAndSync.dll" })
                File.Copy(Path.Combine(bin, file), Path.Combine(plugin, file), true);
            // The MySQL plug-in, whose connections the wizard offers; the engine reads them through its
            // provider in the MySQL folder beside its own (here the tests' folder).
            foreach (string mysql in new[] { Path.Combine(Path.GetDirectoryName(plugin), "MySQL"), Path.Combine(bin, "../MySQL") })
            {
                Directory.CreateDirectory(mysql);
                foreach (string file in Directory.GetFiles(Path.Combine(bin, "../../out/Plugins/MySQL")))
                    File.Copy(file, Path.Combine(mysql, Path.GetFileName(file)), true);
            }
            Global.AssemblyLoader.LoadAssembly(typeof(Quest.Toad.Db.Connection).Assembly.Location, true);
            Global.ConnHierarchy = Quest.Toad.ConnectionManager.ConnectionHierarchy.Instance;
            if (Global.MainForm == null)
                new Quest.Toad.Gui.MainForm();
            Quest.Toad.ActionManagement.ActionManager.Init();
        }

        /// <summary>
        /// The main window shown, without the object palette of the start's layout: its background
        /// list of the current connection's databases waited on the window after the last test, and
        /// the runner hung unloading the tests.
        /// </summary>
        public static void ShowMainWindow()
        {
            Global.MainForm.Show();
            Global.MainForm.CloseToolWindow(Quest.Toad.ActionManagement.ActionManager.GetActionByName("DatabaseBrowser.ObjectPalette").Guid);
        }

        /// <summary>The project the wizard saves: both connections, named, in a folder.</summary>
        public string SaveProject(string name, string password)
        {
            Options.SetUserFolderByApp(Folder);
            var project = new DataCompareProject(ServerType.MySQL, ServerType.MySQL) { Name = name };
            foreach (var p in new[] { Tuple.Create(project.SourceParams, Source), Tuple.Create(project.TargetParams, Target) })
            {
                p.Item1.DataSource = "127.0.0.1";
                p.Item1.Port = "3306";
                p.Item1.Login = "toad";
                p.Item1.Password = password;
                p.Item1.CurrentDB = p.Item2;
            }
            project.Save(Folder);
            return project.ProjectFullName;
        }

        public void Dispose()
        {
            // The connections the wizard and the editor opened are closed here, while the display is up:
            // left to their finalizers, they post to the closed display and the domain unload times out.
            foreach (Quest.Toad.Db.Connection connection in System.Linq.Enumerable.ToList(Global.Connections))
                connection.Dispose();
            Exec("DROP DATABASE IF EXISTS " + Source, "DROP DATABASE IF EXISTS " + Target);
        }
    }

    /// <summary>The tests share the databases and the one main window, one at a time.</summary>
    [CollectionDefinition("dcui")]
    public class DcuiCollection : ICollectionFixture<Databases>
    {
    }

    [Collection("dcui")]
    public class DataCompareEngineTests
    {
        readonly Databases db;
        public DataCompareEngineTests(Databases db) { this.db = db; }

        static string Counts(DataCompareEngine engine)
        {
            long s, d, t, e;
            engine.GetTotalRowCount(out s, out d, out t, out e);
            return string.Format("source only {0}, different {1}, target only {2}, equal {3}", s, d, t, e);
        }

        /// <summary>Job 21: the automation's engine on a project file: compare, script, run; compared again, equal.</summary>
        [Fact]
        public void ComparesAndSynchronizesAProjectFile()
        {
            string file = db.SaveProject("sync", "toad");
            using (var engine = new DataCompareEngine(file))
            {
                engine.Refresh();
                Assert.Equal("source only 1, different 1, target only 1, equal 1", Counts(engine));
                Assert.True(engine.HasAnyDifferences);
                Assert.True(engine.IsSyncForward && engine.IsCurrentTargetSupportsSync);
                var script = new MemoryStream();
                engine.GenerateSyncScript(script, Encoding.UTF8);
                string text = Encoding.UTF8.GetString(script.ToArray());
                Assert.Contains("DELETE FROM `dcui_tgt`.`t`", text);
                Assert.Equal("", engine.ExecuteSyncScript(true, true));
            }
            using (var engine = new DataCompareEngine(file))
            {
                engine.Refresh();
                Assert.Equal("source only 0, different 0, target only 0, equal 3", Counts(engine));
                Assert.False(engine.HasAnyDifferences);
            }
        }

        /// <summary>A connection refused by the server fails Refresh with the server's error; no results are given.</summary>
        [Fact]
        public void WrongPasswordFailsRefresh()
        {
            using (var engine = new DataCompareEngine(db.SaveProject("wrong", "not-toad")))
            {
                Assert.ThrowsAny<MySqlException>(() => engine.Refresh());
                Assert.Throws<InvalidOperationException>(() => engine.HasAnyDifferences);
            }
        }

        /// <summary>Job 22: an options page the options dialog takes from the plug-in's facilities saves the
        /// user's options, and a new project takes its sync options from them.</summary>
        [Fact]
        public void OptionsPageSavesTheUsersOptions()
        {
            db.LayOutPlugin();
            var page = (IConfigControl)FacilityFactory.GetFacility("SettingCategory:710Data Compare/SettingControl:002MySQL").CreateInstance();
            bool header = Options.Instance.SyncOptions[ServerType.MySQL].ScriptHeader;
            Options.Instance.SyncOptions[ServerType.MySQL].ScriptHeader = !header;
            page.SaveConfig();
            try
            {
                Options.Cancel();
                Assert.Equal(!header, Options.Instance.SyncOptions[ServerType.MySQL].ScriptHeader);
                Assert.Equal(!header, new DataCompareProject(ServerType.MySQL, ServerType.MySQL).SyncOptions[ServerType.MySQL].ScriptHeader);
            }
            finally
            {
                File.Delete(Path.Combine(Options.UserFolder, "DataCompareOptions.xml"));
                Options.Cancel();
            }
        }

        /// <summary>A value changed on the SQL Server page is saved and told to the listeners as a change of
        /// the sync options, which that page edits.</summary>
        [Fact]
        public void SqlServerPageTellsItsChangeAsSyncOptions()
        {
            db.LayOutPlugin();
            var page = (Control)FacilityFactory.GetFacility("SettingCategory:710Data Compare/SettingControl:003SQL Server").CreateInstance();
            PropertyGrid grid = DataCompareDocumentTests.Find<PropertyGrid>(page);
            // The user's edit in the grid: the value set, then the grid's change event.
            PropertyDescriptor header = TypeDescriptor.GetProperties(grid.SelectedObject)["ScriptHeader"];
            object old = header.GetValue(grid.SelectedObject);
            header.SetValue(grid.SelectedObject, !(bool)old);
            typeof(PropertyGrid).GetMethod("OnPropertyValueChanged", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(grid, new object[] { new PropertyValueChangedEventArgs(grid.SelectedGridItem, old) });
            OptionsType? told = null;
            EventHandler<OptionsEventArgs> listener = (sender, e) => told = e.TypeOptions;
            Options.OptionsChanged += listener;
            try
            {
                ((IConfigControl)page).SaveConfig();
            }
            finally
            {
                Options.OptionsChanged -= listener;
                File.Delete(Path.Combine(Options.UserFolder, "DataCompareOptions.xml"));
                Options.Cancel();
            }
            Assert.Equal(OptionsType.SynchronizeOptions, told);
        }
    }
}
