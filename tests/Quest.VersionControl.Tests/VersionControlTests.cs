/*
 * Exercises version control providers end to end against real directories: a command-template
 * provider over a git repository built per test, a file-system provider, a SourceSafe provider
 * opened through reflection, and template operations fed small XML definitions. Each test instance
 * gets its own temporary directory, which the constructor creates and also uses for the host's
 * application data, so Dispose removes everything in one recursive delete. The Git helper both
 * prepares repositories and checks afterwards what a provider really did. Connect sets up a
 * provider in a fixed order: create it, pick a subtype, set up properties, log in, then validate
 * the working directory.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Quest.VersionControl.CommandTemplate;
using Quest.VersionControl.Common;
using Quest.VersionControl.Providers;
using Xunit;

namespace Quest.VersionControl.Tests
{
    public class VersionControlTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets its own directory; the "N"
        /// format gives 32 hex digits without dashes.
        /// </summary>
        readonly string repo = Path.Combine(Path.GetTempPath(), "vc-" + Guid.NewGuid().ToString("N"));

        public VersionControlTests()
        {
            // The host's part: where the application and its per-user data live.
            string appDir = Path.GetDirectoryName(typeof(CommandTemplateProvider).Assembly.Location);
            // These callbacks are static, so each constructor overwrites what the previous test
            // set; putting application data under repo keeps it inside what Dispose deletes.
            Util.ApplicationDirectoryCallback = () => appDir;
            Util.ApplicationDataDirectoryCallback = () => Path.Combine(repo, ".appdata");
            Directory.CreateDirectory(repo);
        }

        public void Dispose()
        {
            // Recursive, so the .git directory, .appdata and any written revisions go too.
            Directory.Delete(repo, true);
        }

        /// <summary>
        /// Reads all of standard output before WaitForExit so a full pipe cannot block the child; a
        /// nonzero exit fails the test, and trimming drops the trailing newline, so "rev-parse
        /// HEAD" yields a bare hash.
        /// </summary>
        static string Git(string dir, string args)
        {
            var psi = new ProcessStartInfo("git", args) { WorkingDirectory = dir, UseShellExecute = false, RedirectStandardOutput = true };
            using (var p = Process.Start(psi))
            {
                string output = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                Assert.Equal(0, p.ExitCode);
                return output.Trim();
            }
        }

        void MakeGitRepository()
        {
            Git(repo, "init -q");
            // Commits need an identity; "Tester" is also the author that the history test expects
            // as each entry's Locker.
            Git(repo, "config user.name Tester");
            Git(repo, "config user.email tester@example.com");
        }

        // As the core does for a new repository setting: the provider facility's class, its first
        // matching subtype, properties set up when missing, then login and the working directory.
        static IVersionControlProvider Connect(Type providerType, ProviderSetting setting, string subtype)
        {
            IVersionControlProvider provider = VersionControlUtil.CreateProvider(providerType);
            if (provider.HasSubtypes)
                setting.SubtypeId = provider.GetSubtypeIds(false).First(s => Path.GetFileNameWithoutExtension(s) == subtype);
            // Runs only for a setting with no custom settings yet, so a prepared setting is left
            // as it is.
            if (provider.HasProperties && setting.CustomSettings == null)
                provider.SetupProperties(null, setting, false);
            // Login comes before ValidateWorkingDirectory; ConnectGit against a directory that is
            // not yet a repository fails here.
            provider.Login(setting);
            provider.ValidateWorkingDirectory(setting);
            return provider;
        }

        IVersionControlProvider ConnectGit(ProviderSetting setting = null)
        {
            setting = setting ?? new ProviderSetting { ProviderIdentifier = "Module:Core/VersionControl:TemplateCommand" };
            // Overwrites Server and WorkingDirectory even on a setting passed in, so both always
            // point at this test's repository.
            setting.Server = setting.WorkingDirectory = repo;
            return Connect(typeof(CommandTemplateProvider), setting, "Git");
        }

        /// <summary>
        /// Returns the full path, because status and results are keyed by full path while some
        /// calls take a name relative to the root.
        /// </summary>
        string Write(string name, string text)
        {
            string path = Path.Combine(repo, name);
            File.WriteAllText(path, text);
            return path;
        }

        static ActionOptions Comment(string comment)
        {
            return new ActionOptions { Comment = comment };
        }

        [Fact]
        public void GitTemplateAddsCommitsReadsHistoryGetsAnOlderRevisionAndUndoesAChange()
        {
            MakeGitRepository();
            IVersionControlProvider provider = ConnectGit();
            // The root folder is read back from the active setting that Login filled in.
            string root = provider.ActiveSetting.RootFolder;
            string file = Write("orders.sql", "create table orders (id int);\n");

            IRevisionInfo added = VersionControlUtil.Add(provider, root, "orders.sql", Comment("Orders table"));
            Assert.True(added.Success, added.Message);
            // Commit with nulls flushes what the provider has staged, so the next step starts from
            // a committed state.
            provider.Commit(null, null);
            Write("orders.sql", "create table orders (id int, total decimal);\n");
            Assert.Equal(StatusType.Modified, provider.GetStatus(root).Single(s => s.Name == file).Status);
            // The quotes inside the comment check that the message survives escaping; it comes
            // back verbatim in the history at 108.
            List<IRevisionInfo> submitted = provider.SubmitChanges(root, null, new List<string> { file }, null, Comment("Orders \"total\""));
            Assert.True(submitted.Single().Success, submitted.Single().Message);
            provider.Commit(null, null);

            IRevisionInfo status = provider.GetStatus(root).Single();
            Assert.Equal(file, status.Name);
            Assert.Equal(StatusType.Current, status.Status);
            // After the commit the status revision is the commit hash that git itself reports for
            // HEAD.
            Assert.Equal(Git(repo, "rev-parse HEAD"), status.Revision);

            List<IRevisionInfo> history = provider.GetHistory(root, new List<string> { "orders.sql" }, -1);
            // History is newest first, so index 1 is the first commit, whose hash is checked
            // against HEAD~1.
            Assert.Equal(new[] { "Orders \"total\"", "Orders table" }, history.Select(h => h.Message));
            Assert.Equal(Git(repo, "rev-parse HEAD~1"), history[1].Revision);
            Assert.All(history, h => Assert.Equal("Tester", h.Locker));
            // TimeStamp is compared with local time, in a window from five minutes before to one
            // minute after now.
            Assert.InRange(history[0].TimeStamp, DateTime.Now.AddMinutes(-5), DateTime.Now.AddMinutes(1));
            Assert.Single(provider.GetHistory(root, new List<string> { "orders.sql" }, 1));

            string older = Path.Combine(repo, ".older");
            // Writes the file as it was at the older revision to a separate output path and leaves
            // the working file alone.
            IRevisionInfo got = provider.GetRevision(root, "orders.sql", older, history[1]);
            Assert.True(got.Success, got.Message);
            Assert.Equal("create table orders (id int);\n", File.ReadAllText(older));

            Write("orders.sql", "drop table orders;\n");
            // Undoing the checkout throws away the "drop table" edit and restores the last
            // committed text.
            Assert.True(provider.UndoCheckOut(root, new List<string> { file }).Single().Success);
            Assert.Equal("create table orders (id int, total decimal);\n", File.ReadAllText(file));
        }

        [Fact]
        public void FileSystemProviderAddsCommitsAndReadsStatusAndTheCurrentRevision()
        {
            // The server here is a plain directory, and no subtype is passed.
            var setting = new ProviderSetting { ProviderIdentifier = "Module:Core/VersionControl:FileSystemProvider", Server = repo };
            IVersionControlProvider provider = Connect(typeof(FileSystemProvider), setting, null);
            string file = Write("orders.sql", "create table orders (id int);\n");

            Assert.True(VersionControlUtil.Add(provider, repo, file, Comment("Orders")).Success);
            Assert.True(provider.SubmitChanges(repo, new List<string>(), new List<string> { file }, new List<string>(), Comment("Orders")).Single().Success);
            provider.Commit(null, null);

            IRevisionInfo status = provider.GetStatus(setting.RootFolder).Single();
            Assert.Equal(StatusType.Current, status.Status);
            // The file-system provider's revision is the file's UTC last-write time, formatted as
            // "yyyy-MM-dd HH:mm:ss.ff".
            Assert.Equal(File.GetLastWriteTimeUtc(file).ToString("yyyy-MM-dd HH:mm:ss.ff"), status.Revision);
            // A null revision asks for the current one, which succeeds; naming any revision throws
            // ArgumentException, as the next line shows.
            Assert.True(provider.GetRevision(repo, file, null, null).Success);

            Assert.Throws<ArgumentException>(() => provider.GetRevision(repo, file, null, status));
            Assert.Throws<NotSupportedException>(() => provider.GetHistory(repo, new List<string> { file }, -1));
            // Login to a server directory that does not exist throws instead of returning a failed
            // result.
            Assert.Throws<VersionControlException>(() => provider.Login(new ProviderSetting { Server = Path.Combine(repo, "missing") }));
        }

        [Fact]
        public void SourceSafeHistoryOfOneRevisionFollowsAFullHistory()
        {
            var setting = new ProviderSetting { Server = Write("srcsafe.ini", ""), Username = "tester" };
            var provider = new Quest.VersionControl.VSS.VSSProvider();
            // Login as far as Mono allows: its srcsafe.ini permission check reads Windows ACLs.
            var fields = typeof(Quest.VersionControl.VSS.VSSProvider);
            // The private database field is opened directly, and activeSetting is filled in by
            // hand in place of Login.
            var database = (Quest.Toad.Interop.SSAPI.VSSDatabaseClass)fields.GetField("database", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(provider);
            database.Open(setting.Server, setting.Username, null);
            fields.GetField("activeSetting", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(provider, setting);
            Assert.True(provider.NewFolder("$/db", setting).Success);
            string file = Write("orders.sql", "create table orders (id int);\n");
            Assert.True(provider.Add("$/db", new List<string> { file }, Comment("Orders table")).Single().Success);
            Assert.True(provider.CheckOut("$/db", new List<string> { file }, null, null).Single().Success);
            Write("orders.sql", "create table orders (id int, total decimal);\n");
            Assert.True(provider.CheckIn("$/db", new List<string> { file }, Comment("Orders total")).Single().Success);
            // Clearing the cache makes the history calls below read fresh data from the database.
            provider.ClearCache("$/db", new List<string> { file });

            // Two revisions: the add and the check-in.
            Assert.Equal(2, provider.GetHistory("$/db", new List<string> { file }, -1).Count);
            // A count of 1 returns only the newest revision.
            Assert.Equal("Orders total", provider.GetHistory("$/db", new List<string> { file }, 1).Single().Message);
        }

        [Fact]
        public void SourceSafeCheckOutOfRevisionsGivesEachFileItsOwnRevisionAfterAFileFails()
        {
            var setting = new ProviderSetting { Server = Write("srcsafe.ini", ""), Username = "tester" };
            var provider = new Quest.VersionControl.VSS.VSSProvider();
            var fields = typeof(Quest.VersionControl.VSS.VSSProvider);
            // The same reflection setup as the previous test, since Login cannot run here.
            var database = (Quest.Toad.Interop.SSAPI.VSSDatabaseClass)fields.GetField("database", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(provider);
            database.Open(setting.Server, setting.Username, null);
            fields.GetField("activeSetting", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(provider, setting);
            Assert.True(provider.NewFolder("$/db", setting).Success);
            string file = Write("orders.sql", "create table orders (id int);\n");
            Assert.True(provider.Add("$/db", new List<string> { file }, Comment("Orders table")).Single().Success);
            Assert.True(provider.CheckOut("$/db", new List<string> { file }, null, null).Single().Success);
            Write("orders.sql", "create table orders (id int, total decimal);\n");
            Assert.True(provider.CheckIn("$/db", new List<string> { file }, Comment("Orders total")).Single().Success);

            // Files and revisions pair by index: the missing file asks for revision 2 and the real
            // file for revision 1.
            List<IRevisionInfo> ret = provider.CheckOut("$/db", new List<string> { Path.Combine(repo, "missing.sql"), file },
                new List<IRevisionInfo> { new RevisionInfo { Revision = "2" }, new RevisionInfo { Revision = "1" } }, null);

            // The failure of the first file must not shift the revisions, so the real file still
            // gets "1" and its first content.
            Assert.False(ret[0].Success);
            Assert.Equal("1", ret[1].Revision);
            Assert.Equal("create table orders (id int);\n", File.ReadAllText(file));
        }

        /// <summary>
        /// Writes a one-parameter definition around the given operations; the Parameters table
        /// supplies "7" for Param, which is used when a call passes no value of its own.
        /// </summary>
        CommandTemplateProperties Template(string operations)
        {
            string path = Path.Combine(repo, "probe.xml");
            File.WriteAllText(path, "<VersionControl Name=\"Probe\"><Parameter>Param</Parameter>" + operations + "</VersionControl>");
            return new CommandTemplateProperties { DefinitionPath = path, Parameters = new Hashtable { { "Param", "7" } } };
        }

        [Fact]
        public void TemplatePlaceholdersExpandListsEscapeValuesFallBackToParametersAndHideThePassword()
        {
            // printf repeats its "[%s]" format once for each argument, and the Match regex turns
            // every bracketed piece into one Arg value, so the assert shows exactly how the
            // placeholders split, escaped, dropped or filled in their values.
            CommandTemplateProperties template = Template(
                "<FileList><Command Filename=\"printf\" Arguments='\"[%s]\" {{File,\",\" }}{{Comment,\",\",\",\\\"}} {{Missing,--never}}{{Param,p=}} {{Password}}'>"
                + "<Match Pattern=\"\\[([^\\]]*)\\]\"><Mapping Name=\"Arg\" Replace=\"$1\" /></Match></Command></FileList>");
            var op = template.Definition.FileList;

            // Values follow their placeholder names in pairs; Param is not passed, so it falls
            // back to the template's "7".
            var ret = op.Execute(template, "File", new[] { "a b.sql", "c.sql" }, "Comment", "say \"hi\"", "Password", "secret");

            op.ThrowOnError(ret);
            // Both list items arrive as separate arguments, the space in "a b.sql" intact, the
            // escaped quotes survive, Missing adds nothing, and Param becomes "p=7".
            Assert.Equal(new[] { "a b.sql", "c.sql", "say \"hi\"", "p=7", "secret" }, ret["Arg"]);
            // The recorded command line shows the password as "{hidden}", while the real argument
            // carried "secret".
            Assert.Contains("{hidden}", ret["Command"][0]);
            Assert.DoesNotContain("secret", ret["Command"][0]);
        }

        [Fact]
        public void TemplateCommandsPassOnValidExitCodesAndAllowedErrorOutputAndStopAtTheFirstFailure()
        {
            // &gt;&amp; in the XML is the shell's >&, which sends echo to standard error; the
            // first three commands show an allowed exit code, allowed error output, and error
            // output that fails; the fourth should never run.
            CommandTemplateProperties template = Template("<FileList>"
                + "<Command Filename=\"sh\" Arguments='-c \"exit 3\"'><ValidExitCodes>3</ValidExitCodes></Command>"
                + "<Command Filename=\"sh\" Arguments='-c \"echo warning 1&gt;&amp;2\"' ErrorOutput=\"Ok\" />"
                + "<Command Filename=\"sh\" Arguments='-c \"echo broken 1&gt;&amp;2\"' />"
                + "<Command Filename=\"sh\" Arguments='-c \"echo never\"' /></FileList>"
                + "<FolderList><Command Filename=\"no-such-client\" /></FolderList>");
            var op = template.Definition.FileList;

            var ret = op.Execute(template);

            // Successfull takes the command's zero-based position in the operation.
            Assert.True(op.Successfull(ret, 0));
            Assert.True(op.Successfull(ret, 1));
            Assert.False(op.Successfull(ret, 2));
            // Execution stops after the failing third command, so the fourth has no exit code.
            Assert.Null(ret["ExitCode"][3]);
            var error = Assert.Throws<VersionControlException>(() => op.ThrowOnError(ret));
            // The message names the operation and the zero-based position of the failing command.
            Assert.Contains("FileList#2 gave unexpected error output", error.Message);
            Assert.Contains("broken", error.InnerException.Message);

            var missing = template.Definition.FolderList;
            // A client that cannot be started counts as fatal error output rather than ordinary
            // failure.
            Assert.Contains("gave fatal error output", Assert.Throws<VersionControlException>(() => missing.ThrowOnError(missing.Execute(template))).Message);
        }

        [Fact]
        public void StagedChangesAreCommittedWhenTheirRevisionIsFirstReadAndDeletesLeaveTheStatus()
        {
            MakeGitRepository();
            IVersionControlProvider provider = ConnectGit();
            string root = provider.ActiveSetting.RootFolder;
            string file = Write("orders.sql", "create table orders (id int);\n");
            Assert.True(VersionControlUtil.Add(provider, root, "orders.sql", Comment("Orders table")).Success);
            // After Add the file is only staged in the index, not yet committed.
            Assert.Equal("A  orders.sql", Git(repo, "status --short"));

            // Reading the status, which needs a revision, commits the staged add first, so HEAD
            // now carries the add's comment.
            IRevisionInfo status = provider.GetStatus(root).Single();
            Assert.Equal(StatusType.Added, status.Status);
            string revision = status.Revision;
            Assert.Equal(Git(repo, "rev-parse HEAD"), revision);
            Assert.Equal("Orders table", Git(repo, "log -1 --format=%s"));

            Assert.True(provider.Delete(root, new List<string> { file }, Comment("Dropped")).Single().Success);
            // A commit with a root and relative names commits the staged delete with its comment,
            // after which the status list is empty.
            provider.Commit(root, new List<string> { "orders.sql" });
            Assert.Equal("Dropped", Git(repo, "log -1 --format=%s"));
            Assert.Empty(provider.GetStatus(root));
            Assert.False(provider.FileExists(file));
        }

        [Fact]
        public void FailuresComeBackAsFailedResultsAndMissingSetupsAsExceptions()
        {
            // The directory is not a git repository yet, so login fails with a message.
            Assert.Contains("Unable to login", Assert.Throws<VersionControlException>(() => ConnectGit()).Message);
            // A setting with no subtype or properties cannot log in either.
            Assert.Throws<VersionControlException>(() => new CommandTemplateProvider().Login(new ProviderSetting { Server = repo }));

            MakeGitRepository();
            IVersionControlProvider provider = ConnectGit();
            string root = provider.ActiveSetting.RootFolder;
            // Adding a file that does not exist gives a failed result naming the file instead of
            // throwing.
            IRevisionInfo failed = provider.Add(root, new List<string> { "missing.sql" }, Comment("x")).Single();
            Assert.False(failed.Success);
            Assert.Contains("missing.sql", failed.Message);
            provider.Commit(null, null);
            // The count of all commits is still "0": the failed add left nothing to commit.
            Assert.Equal("0", Git(repo, "rev-list --all --count"));

            Write("orders.sql", "create table orders (id int);\n");
            VersionControlUtil.Add(provider, root, "orders.sql", Comment("Orders table"));
            provider.Commit(null, null);
            string output = Path.Combine(repo, ".older");
            // Forty zeros names no commit, so the call fails without creating the output file.
            Assert.False(provider.GetRevision(root, "orders.sql", output, new RevisionInfo { Revision = new string('0', 40) }).Success);
            Assert.False(File.Exists(output));
            Assert.Throws<NotImplementedException>(() => provider.UpdateFolder(root, null));
        }
    }
}
