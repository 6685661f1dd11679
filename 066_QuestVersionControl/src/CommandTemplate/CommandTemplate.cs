/*
 * Reads an XML description of a version-control client into one command template per operation,
 * then runs those templates as external processes and parses their output into named column
 * arrays. CommandTemplateDefinition reads the root element and builds a CommandTemplate for each
 * operation element. Each CommandTemplate holds the Command objects of its Command children, in
 * document order. CommandTemplate.Execute runs them in order against one shared result dictionary
 * and stops at the first command that fails; callers then test that dictionary with Successfull or
 * ThrowOnError. Each Command fills in {{...}} placeholders from the caller's name/value pairs and
 * the template properties, starts the process, reads stdout and stderr on helper threads, and may
 * strip, split and regex-match the output into per-row arrays that later commands can line up with
 * through key mappings.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using Quest.VersionControl.Common;
using Quest.VersionControl.Controls;

namespace Quest.VersionControl.CommandTemplate
{
    /// <summary>
    /// A class defining all commands for all operations supported by a version control.
    /// </summary>
    /// 
    public sealed class CommandTemplateDefinition
    {
        /// <summary>
        /// Null when the root element has no Author attribute; Version behaves the same way.
        /// </summary>
        public string Author {
            get;
            private set;
        }

        public string Name {
            get;
            private set;
        }

        /// <summary>
        /// Taken from the Debug attribute and 0 when it is absent; Int32.Parse throws on a
        /// non-numeric value, so the whole definition fails to load.
        /// </summary>
        public int DebugLevel {
            get;
            private set;
        }

        /// <summary>
        /// True only when the attribute is exactly "Yes"; any other spelling, including "yes",
        /// leaves it false.
        /// </summary>
        public bool CheckOutComment {
            get;
            private set;
        }

        /// <summary>
        /// Inner texts of all Parameter children, in document order; duplicates are kept.
        /// </summary>
        public List<string> Parameters {
            get;
            private set;
        }

        /// <summary>
        /// Every CommandTemplate property is null unless a child element with the same name exists;
        /// FolderList, ValidateWorkingDirectory and Version are set explicitly, the rest through
        /// the reflection branch of the constructor.
        /// </summary>
        public CommandTemplate ServerList {
            get;
            private set;
        }

        public CommandTemplate ValidateServer {
            get;
            private set;
        }

        public CommandTemplate ServerLogin {
            get;
            private set;
        }

        public CommandTemplate ServerLogout {
            get;
            private set;
        }		

        public CommandTemplate FolderList {
            get;
            private set;
        }

        public CommandTemplate FileList {
            get;
            private set;
        }

        public CommandTemplate ValidateFolder {
            get;
            private set;
        }

        public CommandTemplate ValidateWorkingDirectory {
            get;
            private set;
        }

        public CommandTemplate AddFolder {
            get;
            private set;
        }

        public CommandTemplate CheckOutFile {
            get;
            private set;
        }

        public CommandTemplate CheckOutLast {
            get;
            private set;
        }

        public CommandTemplate CheckInFile {
            get;
            private set;
        }

        public CommandTemplate CheckInFiles {
            get;
            private set;
        }

        public CommandTemplate LockFile {
            get;
            private set;
        }

        public CommandTemplate UndoCheckOut {
            get;
            private set;
        }

        public CommandTemplate GetFileRevision {
            get;
            private set;
        }

        public CommandTemplate ChangeMessage {
            get;
            private set;
        }

        public CommandTemplate RevisionHistory {
            get;
            private set;
        }

        public CommandTemplate RevisionHistoryLast {
            get;
            private set;
        }

        public CommandTemplate DeleteFile {
            get;
            private set;
        }

        public CommandTemplate DeleteFiles {
            get;
            private set;
        }

        public CommandTemplate AddFiles {
            get;
            private set;
        }

        public CommandTemplate AddFile {
            get;
            private set;
        }

        public CommandTemplate AddFileList {
            get;
            private set;
        }

        public CommandTemplate DeleteFileList {
            get;
            private set;
        }

        public CommandTemplate CommitFileList {
            get;
            private set;
        }

        public CommandTemplate Commit {
            get;
            private set;
        }

        public CommandTemplate Unlock {
            get;
            private set;
        }

        public CommandTemplate UpdateWorkingFile {
            get;
            private set;
        }

        public CommandTemplate InitializeWorkingDirectory {
            get;
            private set;
        }

        public CommandTemplate VersionClientServer {
            get;
            private set;
        }

        public CommandTemplate GetFolderStatus {
            get;
            private set;
        }

        public CommandTemplate UpdateFolder {
            get;
            private set;
        }

        public CommandTemplate GetRevisionItems {
            get;
            private set;
        }

        /// <summary>
        /// Copied verbatim from the Version element and never parsed here; empty when that element
        /// lacks the attribute and null when there is no Version element.
        /// </summary>
        public string ClientVersionRange {
            get;
            private set;
        }

        public string ServerVersionRange {
            get;
            private set;
        }

        /// <summary>
        /// Set only while reading FolderList, with "/" as the default; it stays null if the
        /// definition has no FolderList element.
        /// </summary>
        public string FolderSeparator {
            get;
            private set;
        }

        /// <summary>
        /// Encoding from FolderList's ServerPathEncoding attribute; anything other than exactly
        /// "URL" or "URI" maps to None.
        /// </summary>
        public FileEncodingEnum FolderEncoding {
            get;
            private set;
        }

        public string Version {
            get;
            private set;
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="CommandTemplateDefinition"/> class.
        /// </summary>
        /// <param name="root">Root.</param>
        /// 
        internal CommandTemplateDefinition(XmlElement root)
        {
            // Name is read with GetAttribute, so it becomes an empty string, not null, when the
            // attribute is missing.
            Name = root.GetAttribute("Name");
            if (root.HasAttribute("Author"))
                Author = root.GetAttribute("Author");
            
            if (root.HasAttribute("Version")) {
                Version = root.GetAttribute("Version");
            }
            
            // Debug must be parsed before the children are visited, because every CommandTemplate
            // receives DebugLevel when it is created below.
            if (root.HasAttribute("Debug"))
                DebugLevel = Int32.Parse(root.GetAttribute("Debug"));

            if (root.GetAttribute("CheckOutComment") == "Yes")
                CheckOutComment = true;

            // Created before the loop so it is non-null even when there are no Parameter children.
            Parameters = new List<string>();
            // Only element children are handled; text, comments and whitespace nodes are skipped.
            // If two children share a name, the later one overwrites the earlier template.
            foreach (XmlNode node in root.ChildNodes) {
                XmlElement elem = node as XmlElement;
                if (elem != null) {
                    switch (elem.Name) {
                        // FolderList also carries the folder separator and the server path
                        // encoding, so it needs its own case instead of the generic reflection
                        // branch.
                        case "FolderList":
                            FolderList = new CommandTemplate(DebugLevel, elem);
                            FolderSeparator = elem.HasAttribute("Separator") ? elem.GetAttribute("Separator") : "/";
                            switch (elem.GetAttribute("ServerPathEncoding")) {
                                case "URL":
                                    FolderEncoding = FileEncodingEnum.URL;
                                    break;
                                case "URI":
                                    FolderEncoding = FileEncodingEnum.URI;
                                    break;
                                default:
                                    FolderEncoding = FileEncodingEnum.None;
                                    break;
                            }
                            break;
                        case "ValidateWorkingDirectory":
                            ValidateWorkingDirectory = new CommandTemplate(DebugLevel, elem);
                            break;
                        case "Parameter":
                            Parameters.Add(elem.InnerText);
                            break;

                        // The Version element is stored as VersionClientServer because the class
                        // already has a string property named Version.
                        case "Version":
                            VersionClientServer = new CommandTemplate(DebugLevel, elem);
                            ClientVersionRange = elem.GetAttribute("ClientVersionRange");
                            ServerVersionRange = elem.GetAttribute("ServerVersionRange");
                            break;


                        default:
                            // Any other element is matched by exact, case-sensitive name to a
                            // public instance property and assigned a new CommandTemplate; names
                            // with no such property are ignored.
                            var prop = GetType().GetProperty(elem.Name, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance);
                            if (prop != null) {

								prop.SetValue(this, new CommandTemplate(DebugLevel, elem), null);
                            }
                            break;
                    }
                }
            }
        }
		
		/// <summary>
		/// Tells how server folder paths are encoded, taken from FolderList's ServerPathEncoding
		/// attribute.
		/// </summary>
		public enum FileEncodingEnum {
			None,
			URL,
			URI
		}
        /// <summary>
        /// A single function in command template.
        /// </summary>
        /// 
        [DebuggerDisplay("CommandTemplate {name}")]
        public sealed class CommandTemplate
        {
            /// <summary>
            /// Level passed from the definition; each Command uses it to decide how much it sends
            /// to Util.SendOutput.
            /// </summary>
            private int debugLevel;
            private string name;
            /// <summary>
            /// Order matters: Execute runs the commands in this order, and the result index for a
            /// command equals its position here.
            /// </summary>
            private List<Command> commands = new List<Command>();
            private bool supportMultipleFiles;

            /// <summary>
            /// Only child elements named exactly "Command" become commands; other children are
            /// ignored.
            /// </summary>
            public CommandTemplate(int debugLevel, XmlElement root)
            {
                name = root.Name;
                this.debugLevel = debugLevel;
                foreach (XmlNode node in root.ChildNodes) {
                    XmlElement elem = node as XmlElement;
                    if (elem != null && elem.Name == "Command") {
                        commands.Add(new Command(elem));
                    }
                }

                // Only the exact value "Yes" turns this on.
                if (root.GetAttribute("SupportMultipleFiles") == "Yes")
                    supportMultipleFiles = true;
            }

            public bool SupportMultipleFiles {
                get {
                    return supportMultipleFiles;
                }
            }
			
			/// <summary>
			/// Decides whether one command in a result produced by Execute succeeded: the exit code
			/// must be acceptable, stderr must be empty unless the command allows error output, and
			/// no fatal error may be recorded.
			/// </summary>
			public bool Successfull(Dictionary<string,string[]> ret, int commandIndex) {
				
				// A null exit code means the command never reached the point where the exit code
				// is stored, either because an exception came first or because Execute stopped at
				// an earlier failure.
				if (ret["ExitCode"][commandIndex] == null) {
					return false;
				}
				
				int exitCode = Int32.Parse(ret["ExitCode"][commandIndex],System.Globalization.CultureInfo.InvariantCulture);
				// A non-empty ValidExitCodes list replaces the default rule, so 0 is accepted only
				// if it is listed; for example, with codes {0, 1}, exit 1 passes and exit 2 fails.
				if (commands[commandIndex].ValidExitCodes != null && commands[commandIndex].ValidExitCodes.Count > 0) {
					bool validExitCode = false;
					foreach (int allowedExitCode in commands[commandIndex].ValidExitCodes) {
						if (allowedExitCode == exitCode) {
							validExitCode = true;
							break;
						}
					}
					if (!validExitCode) {
                        return false;
					}
                }
				else
				{
					if (exitCode != 0) {
						return false;
					}
				}

				// Commands with ErrorOutput "Ok" or "Append" may write to stderr without failing.
				if (!commands[commandIndex].NoError && !string.IsNullOrEmpty(ret["Error"][commandIndex])) {
					return false;
				}
				
				// FatalError holds the message of any exception thrown while running the command,
				// including a user cancel.
				if (!string.IsNullOrEmpty(ret["FatalError"][commandIndex])) {
					return false;
				}
				
				return true;
			}
			
			/// <summary>
			/// Throws a VersionControlException whose inner exception carries the logged command
			/// line; it checks in order for fatal error, then stderr text, then exit code, then
			/// falls back to an unknown-reason message.
			/// </summary>
			private void ThrowOnError(Dictionary<string,string[]> ret, int commandIndex) {
				
				if (Successfull(ret,commandIndex)) {
					return;
				}

				string command = ret["Command"][commandIndex];
				string fatalError = ret["FatalError"][commandIndex];
				string error = ret["Error"][commandIndex];
				string exitCode = ret["ExitCode"][commandIndex];
				
				// These checks test for null rather than emptiness, so the first non-null field
				// decides which message is used.
				if (fatalError != null) {
					throw new VersionControlException(Util.GetString(GetType(),"Command {0}#{1} gave fatal error output",name,commandIndex),new VersionControlException(string.Format(CultureInfo.InvariantCulture,"{0}\r\n{1}, exit code: {2}",command,fatalError,exitCode)));
				}

				if (error != null) {
					throw new VersionControlException(Util.GetString(GetType(),"Command {0}#{1} gave unexpected error output",name,commandIndex),new VersionControlException(string.Format(CultureInfo.InvariantCulture,"{0}\r\n{1}, exit code: {2}",command,error,exitCode)));
				}

				if (exitCode != null) {
					throw new VersionControlException(Util.GetString(GetType(),"Command {0}#{1} exited with invalid exit code {2}",name,commandIndex,exitCode),new VersionControlException(command));
				}

				throw new VersionControlException(Util.GetString(GetType(),"Version control command {0}#{1} failed for unknown reason",name,commandIndex),new VersionControlException(command));				
			}

            /// <summary>
            /// Runs every command of the template in order, with the same caller arguments, and
            /// returns the dictionary they all write into.
            /// </summary>
            public Dictionary<string,string[]> Execute(CommandTemplateProperties properties, params object[] argv) {

                // Paired with EndProcessing in the finally block, so it is balanced even when a
                // command throws.
                Util.StartProcessing();
                try {
                    Dictionary<string,string[]> returns = new Dictionary<string,string[]>();

                    // One slot per command for each status key; Match mappings add further keys
                    // with one slot per parsed row.
                    returns["FatalError"] = new string[commands.Count];
                    returns["Error"] = new string[commands.Count];
                    returns["ExitCode"] = new string[commands.Count];
                    returns["Command"] = new string[commands.Count];

                    for (int commandIndex = 0; commandIndex < commands.Count; commandIndex++) {
                        Command command = commands[commandIndex];
                        command.Execute(name, debugLevel, returns, commandIndex, properties, argv);
                        // Stops at the first failure, so later commands keep null entries and
                        // Successfull reports them as failed too.
                        if (!Successfull(returns, commandIndex)) {
                            break;
                        }
                    }

                    return returns;
                }
                finally {
                    Util.EndProcessing();
                }
            }
			
			/// <summary>
			/// Throw an exception if any command in a template failed.
			/// </summary>
			public void ThrowOnError(Dictionary<string,string[]> ret) {
				// Execute stops at the first failure, so the first failing index throws before any
				// command that never ran is examined.
				for (int commandIndex = 0; commandIndex < commands.Count; commandIndex++) {
					ThrowOnError(ret,commandIndex);
				}
			}
			
			/// <summary>
			/// Succeeds only if every command succeeded; a command that never ran counts as failed
			/// because its exit code is null.
			/// </summary>
			public bool Successfull(Dictionary<string,string[]> ret) {
				for (int commandIndex = 0; commandIndex < commands.Count; commandIndex++) {
					if (!Successfull(ret,commandIndex)) {
						return false;
					}
				}
				return true;
			}		

            /// <summary>
            /// A single command in a command template.
            /// </summary>
            [DebuggerDisplay("Command {Arguments}")]
            internal sealed class Command
            {
                /// <summary>
                /// Finds placeholders of the form {{name,prefix,suffix,pattern,replacement}}, where
                /// all parts after the name are optional and a leading * on the name is allowed.
                /// Commas and closing braces inside a part must be written as &amp;comma; and
                /// &amp;brace;.
                /// </summary>
                private static Regex findPattern = new Regex(@"\{\{(\*?[a-z]+)(?:,([^,\}]*?)(?:,([^,\}]*?)(?:,([^,\}]*?)(?:,([^,\}]*?))?)?)?)?\}\}", RegexOptions.IgnoreCase);
                /// <summary>
                /// Parsed only when LoopKey is set; if the attribute does not parse as a number, it
                /// stays 0.
                /// </summary>
                private int loopNext;
                private string loopKey;
                private bool noError;
                /// <summary>
                /// Filename, Arguments and WorkingDirectory hold raw attribute text with
                /// placeholders; they are only filled in by Execute.
                /// </summary>
                private string filename;
                private string workingDirectory;
                private string arguments;
                private List<int> validExitCodes;
                /// <summary>
                /// The last Split, Match or Strip child of each kind wins if there are several;
                /// each stays null when its element is absent.
                /// </summary>
                private Regex splitPattern;
                private Regex matchPattern;
                private Regex stripPattern;
                /// <summary>
                /// Replacement used with stripPattern; it defaults to "$1", which keeps only the
                /// first capture group of each match.
                /// </summary>
                private string stripReplace;
                /// <summary>
                /// Key is the Name of each Mapping under Match; each becomes a result array of the
                /// same name.
                /// </summary>
                private Dictionary<string, Mapping> matchMapping;
                private Dictionary<string, string> environment;
                /// <summary>
                /// Set together with noError when ErrorOutput is "Append": stderr is then added to
                /// stdout before parsing and does not count as a failure.
                /// </summary>
                private bool appendError;
                [DebuggerDisplay("MappingReplace {Search} => {Replace}")]
                internal sealed class MappingReplace
                {
                    /// <summary>
                    /// One regex rewrite applied to a mapped value; its options come from
                    /// GetRegexpOptions.
                    /// </summary>
                    public Regex Search;
                    public string Replace;
                    public MappingReplace(XmlElement elem)
                    {
                        Search = new Regex(elem.GetAttribute("Pattern"), GetRegexpOptions(elem));
                        Replace = elem.GetAttribute("Replace");
                    }
                }

                internal sealed class Mapping
                {
                    /// <summary>
                    /// replace is a Match.Result template such as "$1"; the mappingReplace list is
                    /// created only when the first Replace child is found and stays null otherwise.
                    /// </summary>
                    private string replace;
                    private List<MappingReplace> mappingReplace;
                    private bool isKey;
                    private string lookup;

                    public Mapping(XmlElement root)
                    {
                        // Compared without regard to case, so "True" and "TRUE" also mark the
                        // mapping as a key.
                        isKey = string.Compare(root.GetAttribute("Key"), "true", true) == 0;
                        lookup = root.GetAttribute("Lookup");
                        replace = root.GetAttribute("Replace");
                        foreach (XmlNode elem in root.ChildNodes) {
                            XmlElement mappingElem = elem as XmlElement;
                            if (mappingElem != null && mappingElem.Name == "Replace") {
                                if (mappingReplace == null) {
                                    mappingReplace = new List<MappingReplace>();
                                }
                                mappingReplace.Add(new MappingReplace(mappingElem));
                            }
                        }
                    }

                    /// <summary>
                    /// Builds the column value for one regex match: it expands the Replace
                    /// template, then applies every Replace child in order, each working on the
                    /// previous result.
                    /// </summary>
                    public string ReplaceValue(Match match)
                    {
                        // For example, with replace "$2" and a match whose second group is "1.4",
                        // the result is "1.4" before the extra rewrites. A missing Replace
                        // attribute gives an empty template and so an empty value.
                        string ret = match.Result(replace);
                        if (mappingReplace != null) {
                            foreach (MappingReplace repl in mappingReplace) {
                                ret = repl.Search.Replace(ret, repl.Replace);
                            }
                        }
                        return ret;
                    }

                    public bool IsKey
                    {
                        get {
                            return isKey;
                        }
                    }

                    public string Lookup
                    {
                        get {
                            return lookup;
                        }
                    }
                }

                public int LoopNext
                {
                    get {
                        return loopNext;
                    }
                }

                public string LoopKey
                {
                    get {
                        return loopKey;
                    }
                }

                public string Filename
                {
                    get {
                        return filename;
                    }
                }

                public string WorkingDirectory
                {
                    get {
                        return workingDirectory;
                    }
                }

                public string Arguments
                {
                    get {
                        return arguments;
                    }
                }

                public List<int> ValidExitCodes
                {
                    get {
                        return validExitCodes;
                    }
                }

                public Regex StripPattern
                {
                    get {
                        return stripPattern;
                    }
                }

                public Regex SplitPattern
                {
                    get {
                        return splitPattern;
                    }
                }

                public Regex MatchPattern
                {
                    get {
                        return matchPattern;
                    }
                }

                internal Dictionary<string, Mapping> MatchMapping
                {
                    get {
                        return matchMapping;
                    }
                }

                public bool NoError
                {
                    get {
                        return noError;
                    }
                }

                public Dictionary<string, string> Environment
                {
                    get {
                        return environment;
                    }
                }

                /// <summary>
                /// Reads one Command element; regex patterns compile here, so an invalid pattern
                /// throws while the definition is loading, not when the command runs.
                /// </summary>
                internal Command(XmlElement root)
                {
                    filename = root.GetAttribute("Filename");
                    arguments = root.GetAttribute("Arguments");
                    workingDirectory = root.GetAttribute("WorkingDirectory");
                    loopKey = root.GetAttribute("LoopKey");
                    string loopItem = root.GetAttribute("LoopItem");
                    
                    // LoopNext is read only for commands that have a LoopKey.
                    if(!string.IsNullOrEmpty(loopKey)) {
                        string tmpLoopNext = root.GetAttribute("LoopNext");
                        if(!string.IsNullOrEmpty(tmpLoopNext)) {
                            Int32.TryParse(tmpLoopNext,out loopNext);
                        }
                    }

                    // Only the exact values "Ok" and "Append" change the defaults; anything else
                    // keeps stderr output as a failure.
                    string errorOutput = root.GetAttribute("ErrorOutput");
                    appendError = noError = false;
                    if (errorOutput == "Ok") {
                        noError = true;
                    } else if (errorOutput == "Append") {
                        appendError = noError = true;
                    }
                    
                    // All three collections are always created, so Execute and Successfull never
                    // see null here.
                    environment = new Dictionary<string, string>();
                    matchMapping = new Dictionary<string, Mapping>();
                    validExitCodes = new List<int>();
                    foreach (XmlNode elem in root.ChildNodes) {
                        XmlElement commandElem = elem as XmlElement;
                        if (commandElem != null)
                        {
                            switch (commandElem.Name)
                            {
                                case "ValidExitCodes":
                                    // Each ValidExitCodes element adds one code, so several
                                    // elements build a list; text that is not a number throws.
                                    validExitCodes.Add(Int32.Parse(commandElem.InnerText, System.Globalization.CultureInfo.InvariantCulture));
                                    break;

                                case "Split":
                                    splitPattern = new Regex(commandElem.GetAttribute("Pattern"), GetRegexpOptions(commandElem));
                                    break;

                                case "Match":
                                    matchPattern = new Regex(commandElem.GetAttribute("Pattern"), GetRegexpOptions(commandElem));
                                    foreach (XmlNode elem1 in commandElem.ChildNodes) {
                                        XmlElement mappingElem = elem1 as XmlElement;
                                        if (mappingElem != null && mappingElem.Name == "Mapping") {
                                            // Dictionary.Add throws if two mappings share a Name.
                                            // The same holds for duplicate Environment names
                                            // below.
                                            matchMapping.Add(mappingElem.GetAttribute("Name"), new Mapping(mappingElem));
                                        }
                                    }
                                    break;
                                case "Strip":
                                    stripPattern = new Regex(commandElem.GetAttribute("Pattern"), GetRegexpOptions(commandElem));
                                    if (commandElem.HasAttribute("Replace")) {
                                        stripReplace = commandElem.GetAttribute("Replace");
                                    }
                                    else {
                                        stripReplace = "$1";
                                    }
                                    break;
                                case "Environment":
                                    environment.Add(commandElem.GetAttribute("Name"), commandElem.GetAttribute("Value"));
                                    break;
                            }
                        }
                    }
                }

                /// <summary>
                /// Matching ignores case unless Case="Yes"; Singleline and Multiline are off unless
                /// set to "Yes".
                /// </summary>
                private static RegexOptions GetRegexpOptions(XmlElement elem)
                {
                    RegexOptions ret = RegexOptions.None;
                    if (elem.GetAttribute("Case") != "Yes") {
                        ret |= RegexOptions.IgnoreCase;
                    }
                    if (elem.GetAttribute("SingleLine") == "Yes") {
                        ret |= RegexOptions.Singleline;
                    }
                    if (elem.GetAttribute("MultiLine") == "Yes") {
                        ret |= RegexOptions.Multiline;
                    }
                    return ret;
                }

                /// <summary>
                /// Runs one process and writes its stderr, exit code, logged command line and any
                /// parsed columns into the shared result. Any exception, including a user cancel,
                /// is caught and stored as FatalError rather than thrown to the caller.
                /// </summary>
                public void Execute(string name, int debugLevel, Dictionary<string,string[]> ret, int commandIndex, CommandTemplateProperties properties, params object[] argv) {
                    Process process = new Process();
                    ProcessStartInfo psi = new ProcessStartInfo();
                    if (environment!=null) {
	                    foreach (KeyValuePair<string, string> envNameValue in environment) {
	                        // Environment values may contain placeholders, filled from the same
	                        // arguments as the command line.
	                        psi.EnvironmentVariables[envNameValue.Key] = ReplaceValues(envNameValue.Value, properties, argv);
	                    }
                    }
                    psi.FileName = ReplaceValues(filename, properties, argv);                   
                    psi.Arguments = ReplaceValues(arguments, properties, argv);
                    // Without a WorkingDirectory attribute, the process runs in the current
                    // directory of this program.
                    if (!string.IsNullOrEmpty(workingDirectory)) {
                        psi.WorkingDirectory = ReplaceValues(workingDirectory, properties, argv);
                    } else {
                        psi.WorkingDirectory = Directory.GetCurrentDirectory();
                    }
                    psi.ErrorDialog = false;
                    // All three streams are redirected and the shell is bypassed, so output can be
                    // captured and no console window opens.
                    psi.RedirectStandardError = true;
                    psi.RedirectStandardInput = true;
                    psi.RedirectStandardOutput = true;
                    psi.UseShellExecute = false;
                    psi.WindowStyle = ProcessWindowStyle.Hidden;
                    psi.CreateNoWindow = true;
                    process.StartInfo = psi;
                    // A copy of argv is used only for the logged and displayed command line; the
                    // real arguments still contain the actual password.
                    object[] args = new object[argv.Length];
                    argv.CopyTo(args, 0);
                    // argv alternates names and values. Only the value after the first "Password"
                    // name is replaced with "{hidden}".
                    for (int i = 0; i < args.Length; i += 2) {
                        if ((args[i] as string) == "Password") {
                            args[i + 1] = "{hidden}";
                            break;
                        }
                    }
                    // The working directory is always set above, so this branch is taken only when
                    // the filled-in WorkingDirectory turns out empty.
                    if (string.IsNullOrEmpty(psi.WorkingDirectory)) {
                        ret["Command"][commandIndex] = string.Format(CultureInfo.InvariantCulture, "{0} {1}", psi.FileName, ReplaceValues(arguments, properties, args));
                    } else {
                        ret["Command"][commandIndex] = string.Format(CultureInfo.InvariantCulture, "{0}> {1} {2}", psi.WorkingDirectory, psi.FileName, ReplaceValues(arguments, properties, args));
                    }
                    try {
                        if (debugLevel > 0) {
                            Util.SendOutput("Command Template", string.Format(CultureInfo.InvariantCulture, "Executing: ({0}) {1} {2}", psi.WorkingDirectory, psi.FileName, ReplaceValues(arguments, properties, args)));
                        }
                        process.Start();

                        ExecutionData resultData = new ExecutionData(process.StandardOutput);
                        ExecutionData errorData = new ExecutionData(process.StandardError);
                        Thread readThread;

                        // Each reader thread is started while this thread holds the thread
                        // object's lock and waits on it. ReadData pulses that same object only
                        // after it has entered the data object's monitor, so the main thread
                        // cannot go on before the reader owns that lock.
                        readThread = Util.CreateThread(new ParameterizedThreadStart(ReadData));
                        lock (readThread) {
                            readThread.Start(errorData);
                            Monitor.Wait(readThread);
                        }
                        // Reading stdout and stderr on separate threads keeps the child from
                        // blocking on a full pipe while the other stream is still being read.
                        readThread = Util.CreateThread(new ParameterizedThreadStart(ReadData));
                        lock (readThread) {
                            readThread.Start(resultData);
                            Monitor.Wait(readThread);
                        }

                        // Closing stdin gives the child end-of-input, so a program that waits for
                        // input does not hang.
                        process.StandardInput.Close();

                        // When Util.InvokeRequired is true, the wait has no timeout and no dialog;
                        // otherwise the code waits 1.5 seconds before showing the progress dialog.
                        if (Util.InvokeRequired) {
                            process.WaitForExit();
                        } else if (!process.WaitForExit(1500)) {
                            // The dialog uses WaitForExit as its worker, has no fixed maximum, and
                            // passes the process through Tag.
                            using (ProgressForm progress = new ProgressForm(WaitForExit)) {
                                progress.Label = Util.GetString(typeof(CommandTemplateDefinition), "Executing command \"{0}\" for {1}", psi.FileName, name);
                                progress.Maximum = -1;
                                progress.Tag = process;
                                if (progress.ShowDialog(Util.MainForm) == DialogResult.Cancel) {
                                    try {
                                        process.Kill();
                                    } catch {
                                    }
                                    // This exception is caught by the catch block below, so a
                                    // cancel ends up as FatalError "User cancelled operation" in
                                    // the result.
                                    throw new VersionControlException(Util.GetString(typeof(CommandTemplateDefinition), "User cancelled operation"));
                                }
                            }
                        }
                        // Taking each lock blocks until that reader has finished ReadToEnd and is
                        // inside Monitor.Wait, so Data is complete once both locks are held; the
                        // pulses then let the readers leave.
                        lock (resultData) {
                            lock (errorData) {
                                Monitor.Pulse(resultData);
                                Monitor.Pulse(errorData);
                            }
                        }

                        // After a finished read, Data is the empty string, not null, when the
                        // stream had no output, because null plus "" gives "".
                        ret["Error"][commandIndex] = errorData.Data;
                        ret["ExitCode"][commandIndex] = process.ExitCode.ToString(CultureInfo.InvariantCulture);

                        if (debugLevel >= 4 && !string.IsNullOrEmpty(errorData.Data)) {
                            Util.SendOutput("Command Template", string.Format(CultureInfo.InvariantCulture, "Standard Error: {0}", errorData.Data));
                        }
                        
                        string text = resultData.Data;
                        // With ErrorOutput="Append", stderr is added after stdout, so its lines
                        // are stripped, split and matched together with stdout.
                        if (appendError && !string.IsNullOrEmpty(errorData.Data))
                            text += errorData.Data;
                        if (debugLevel >= 4) {
                            Util.SendOutput( "Command Template", string.Format(CultureInfo.InvariantCulture, "Standard Output: {0}", text));
                        }

                        // Replace changes every match of the strip pattern, before splitting.
                        if (stripPattern != null) {
                            text = stripPattern.Replace(text, stripReplace);
                            if (debugLevel >= 5) {
                                Util.SendOutput("Command Template", string.Format(CultureInfo.InvariantCulture, "After Strip Output: {0}", text));
                            }
                        }

                        string[] split;
                        // Without a Split pattern, the whole output is one record.
                        if (splitPattern != null) {
                            split = splitPattern.Split(text);
                        } else {
                            split = new string[] { text };
                        }

                        List<string> keyTrim = new List<string>();
                        if (matchPattern != null) {
                            // keyIndex is the running row number across all records and all
                            // matches; a record with three matches adds three rows.
                            int keyIndex = 0;
                            for (int splitIndex = 0; splitIndex < split.Length; splitIndex++) {
                                if (debugLevel >= 3) {
                                    Util.SendOutput("Command Template", string.Format(CultureInfo.InvariantCulture, "Matching: {0}", split[splitIndex]));
                                }

                                // One record can produce several rows, since every successive
                                // match is processed.
                                for (Match match = matchPattern.Match(split[splitIndex]); match.Success; match = match.NextMatch()) {

                                    // if we find a key, the keyIndex is changed to the index for the key
                                    int newKeyIndex = TranposeToKey(ret, match, keyIndex, debugLevel);

                                    // Every mapping gets a value for every match, so all mapped
                                    // columns share the same row numbering.
                                    foreach (KeyValuePair<string, Mapping> maps in matchMapping) {
                                        if (ret.ContainsKey(maps.Key)) {
                                            // Arrays that are too short grow to the row index plus
                                            // 1000 and are noted in keyTrim, so they can be cut
                                            // back to the real row count once parsing ends.
                                            if (ret[maps.Key].Length <= newKeyIndex) {
                                                // I'm creating 1000 entries instead of always let it grow by one
                                                // this makes the code faster (instead running one loop 1000 times, running a thousand loops with one item)

                                                string[] temp = new string[newKeyIndex + 1000];
                                                if (!keyTrim.Contains(maps.Key))
                                                    keyTrim.Add(maps.Key);
                                                // copy existing values
                                                ret[maps.Key].CopyTo(temp, 0);
                                                // setting the new array to be where the ret refers to
                                                ret[maps.Key] = temp;
                                            }
                                        } else {
                                            // none of the current keys are filled, so we set them to be keyIndex or the size of split.Length depeneding on their current status
                                            int foundKeyIndex = newKeyIndex;
                                            // A new column is sized to match an existing key
                                            // column, if there is one, so rows stay aligned with
                                            // results from earlier commands.
                                            foreach (KeyValuePair<string, Mapping> keyMaps in matchMapping) {
                                                // breaks at the first key found that exists inside the ret-dictionary
                                                if (keyMaps.Value.IsKey && ret.ContainsKey(keyMaps.Key)) {
                                                    foundKeyIndex = ret[keyMaps.Key].Length;
                                                    break;
                                                }
                                            }
                                            // For example, with 10 split records and no earlier
                                            // key, a new column gets length 10. Columns that never
                                            // grow keep this length and are not trimmed, so
                                            // entries after the last match stay null.
                                            ret[maps.Key] = new string[Math.Max(split.Length, foundKeyIndex)];
                                        }

                                        // Assigns if the key exists inside the ret-dictionary (or was created above)
                                        ret[maps.Key][newKeyIndex] = maps.Value.ReplaceValue(match);
                                    }
                                    // This advances even when the row was redirected to an
                                    // existing key position, so it always counts matches.
                                    keyIndex++;
                                }
                            }

                            // Lookups run before trimming, so they see the full arrays; any column
                            // they grow is added to keyTrim as well.
                            PopulateLookups(ret, keyTrim);

                            // Resize down buffers that "grew" because we weren't sure how large they were going to be
                            foreach (KeyValuePair<string, Mapping> maps in matchMapping) {
                                if (keyTrim.Contains(maps.Key) && ret.ContainsKey(maps.Key)) {
                                    string[] strings = ret[maps.Key];
                                    // Grown columns are cut to the number of matches; for example,
                                    // 3 matches in unsplit output turn length-1001 arrays into
                                    // length-3 arrays.
                                    if (strings.Length != keyIndex) {
                                        strings = new string[keyIndex];
                                        for (int strIndex = 0; strIndex < strings.Length; strIndex++)
                                            strings[strIndex] = ret[maps.Key][strIndex];
                                        ret[maps.Key] = strings;
                                    }
                                }
                            }
                        }
                    } catch (Exception e) {
                        // Only the message is kept; if the exception came before the exit code was
                        // stored, ExitCode stays null and the command counts as failed.
                        ret["FatalError"][commandIndex] = e.Message;
                    }
                }

                /// <summary>
                /// Fills extra columns from the Lookup attribute of each mapping. "Key,From=To"
                /// looks for another row whose Key column equals this row's value, ignoring case,
                /// and copies its From value into this row's To column. "*=Name,From=To" copies the
                /// first non-empty row to every row that has a From value.
                /// </summary>
                private void PopulateLookups(Dictionary<string, string[]> ret, List<string> keyTrim)
                {
                    foreach (KeyValuePair<string, Mapping> values in matchMapping)
                    {

                        if (!string.IsNullOrEmpty(values.Value.Lookup) && ret.ContainsKey(values.Key))
                        {
                            for (int i = 0; i < ret[values.Key].Length; i++)
                            {
                                string matchKey = ret[values.Key][i];
                                // Split on ',' always returns at least one entry, so the first
                                // entry is always there to read.
                                string[] lookupKeys = values.Value.Lookup.Split(',');
                                if (lookupKeys.Length == 0)
                                    return;

                                string[] keys = lookupKeys[0].Split('=');
                                int matchKeyIndex = -1;
                                string lookupKeyName = keys[0];
                                // Star form: if the named column is absent, break leaves this
                                // mapping's row loop. Otherwise matchKeyIndex becomes the first
                                // row of this column with a value, or the column length if there
                                // is none.
                                if (lookupKeyName == "*" && keys.Length == 2)
                                {
                                    string lookupKeyValue = keys[1];
                                    if (!ret.ContainsKey(lookupKeyValue)) break;
                                    matchKeyIndex = 0;
                                    for (; matchKeyIndex < ret[values.Key].Length; matchKeyIndex++)
                                        if (!string.IsNullOrEmpty(ret[values.Key][matchKeyIndex]))
                                            break;

                                    // In the star form, the From name of the second entry chooses
                                    // the rows: every non-null row of that column gets values
                                    // copied from row matchKeyIndex.
                                    lookupKeyName = lookupKeys.Length > 1 ? lookupKeys[1].Split('=')[0] : null;
                                    if (lookupKeyName != null && ret.ContainsKey(lookupKeyName) && matchKeyIndex != -1 && matchKeyIndex < ret[lookupKeyName].Length)
                                    {
                                        for (int x = 0; x < ret[lookupKeyName].Length; x++)
                                        {
                                            if (ret[lookupKeyName][x] != null)
                                            {
                                                CopyValues(ret, keyTrim, x, lookupKeys, matchKeyIndex);
                                            }
                                        }
                                    }
                                }
                                else if (keys.Length == 1)
                                {
                                    // Plain form: if the column named in the Lookup is missing,
                                    // the row loop for this mapping is left.
                                    if (!ret.ContainsKey(lookupKeyName))
                                        break;

                                    string[] matchKeys = ret[lookupKeyName];
                                    // A row never matches itself; the first other row with an
                                    // equal value, ignoring case, is the source. For example, with
                                    // Lookup "Id,Name=ParentName", a row whose value is "7" gets
                                    // the Name of the row whose Id is "7" in its ParentName
                                    // column.
                                    for (int j = 0; j < matchKeys.Length; j++)
                                    {
                                        if (j != i &&
                                            string.Compare(matchKeys[j], matchKey, true) == 0)
                                        {
                                            matchKeyIndex = j;
                                            break;
                                        }
                                    }
                                }

                                // When no source row was found, matchKeyIndex stays -1 and
                                // CopyValues does nothing.
                                CopyValues(ret, keyTrim, i, lookupKeys, matchKeyIndex);
                            }
                        }
                    }
                }

                /// <summary>
                /// For each "From=To" entry after the first, copies ret[From][source] into
                /// ret[To][target]. The To column is created, or grown to target+1 and marked for
                /// trimming, when it is too short.
                /// </summary>
                private static void CopyValues(Dictionary<string, string[]> ret, List<string> keyTrim, int target, string[] lookupKeys, int source)
                {

                    if (source != -1)
                    {
                        for (int k = 1; k < lookupKeys.Length; k++)
                        {
                            // Entries that do not contain exactly one '=' are skipped.
                            string[] values = lookupKeys[k].Split('=');
                            if (values.Length == 2)
                            {
                                string lookupKey = values[0];
                                string matchKey = values[1];
                                if (ret.ContainsKey(lookupKey))
                                {
                                    if (ret.ContainsKey(matchKey))
                                    {
                                        if (ret[matchKey].Length <= target)
                                        {
                                            string[] temp = new string[target + 1];
                                            if (!keyTrim.Contains(matchKey))
                                                keyTrim.Add(matchKey);
                                            ret[matchKey].CopyTo(temp, 0);
                                            ret[matchKey] = temp;
                                        }
                                    }
                                    else
                                        ret[matchKey] = new string[target + 1];
                                    // If the source row lies beyond the From column, the target
                                    // slot keeps its old value, which is null for a freshly
                                    // created slot.
                                    if (source < ret[lookupKey].Length)
                                        ret[matchKey][target] = ret[lookupKey][source];
                                }
                            }
                        }
                    }
                }

                /// <summary>
                /// Returns the row a match belongs to. If the value a key mapping computes for this
                /// match already appears in that key's column, from an earlier command or an
                /// earlier match, that row is reused; otherwise the running row number is kept.
                /// </summary>
                private int TranposeToKey(Dictionary<string, string[]> ret, Match match, int originalPos, int debugLevel)
                {
                    foreach (KeyValuePair<string, Mapping> maps in matchMapping) {
                        if (maps.Value.IsKey && ret.ContainsKey(maps.Key)) {
                            string value = maps.Value.ReplaceValue(match);

                            // Array.IndexOf compares exactly and with case, and returns the first
                            // equal entry; the first key mapping that finds a hit decides.
                            int pos = Array.IndexOf(ret[maps.Key], value);
                            if (pos != -1) {
                                if (debugLevel >= 2) {
                                    Util.SendOutput(
                                      "Command Template",
                                      string.Format(CultureInfo.InvariantCulture, "Mapped Keyswap {0} {1} -> {2}", maps.Key,
                                       originalPos, pos));
                                }
                                return pos;
                            }
                        }
                    }
                    return originalPos;
                }

                /// <summary>
                /// Dialog worker: keeps the UI responsive and checks every 200 ms whether the
                /// process in Tag has exited. It stops early when the dialog reports Cancel.
                /// </summary>
                private static void WaitForExit(Object sender, EventArgs e)
                {
                    ProgressForm progress = (ProgressForm)sender;
                    if (progress != null) {
                        Process proc = (Process)progress.Tag;
                        do {
                            Application.DoEvents();
                            if (progress.Cancel)
                                break;
                        } while (!proc.WaitForExit(200));
                    }
                }
                /// <summary>
                /// Fills placeholders in input. Caller name/value pairs come first, then
                /// properties.Parameters. An absent or empty value removes the whole placeholder,
                /// prefix and suffix included. For example, "commit{{Files, ,}}" with Files =
                /// {"a.txt","b.txt"} gives "commit a.txt b.txt".
                /// </summary>
                private static string ReplaceValues(string input, CommandTemplateProperties properties, Object[] argvs) {
                    StringBuilder ret = new StringBuilder();
                    Match match = findPattern.Match(input);

                    int last = 0;
                    while (match.Success) {
                        // Copies the literal text between the previous placeholder and this one
                        // unchanged.
                        ret.Append(input, last, match.Index - last);
                        bool added = false;
                        bool isPrefix;
                        string key = match.Groups[1].Value;
                        
                        // A leading * means an array with more than one value produces nothing; a
                        // single value still works.
                        isPrefix = key.StartsWith("*");
                        if (isPrefix) {
                            key = key.Substring(1);
                        }

                        string value = null;
                        string[] strings = null;
                        // Names are compared case-sensitively here, although the placeholder
                        // pattern itself ignores case. A string[] with exactly one item is treated
                        // as a plain string.
                        for (int i = 0; i < argvs.Length; i += 2) {
                            if ((string)argvs[i] == key) {
                                string paramValue = argvs[i + 1] as string;
                                // A name found with a null value or a type that is neither string
                                // nor string[] still counts as found, so the Parameters fallback
                                // is skipped and the placeholder disappears.
                                if (paramValue == null && argvs[i + 1] != null) {
                                    strings = argvs[i + 1] as string[];
                                    if (strings != null && strings.Length == 1) {
                                        value = strings[0];
                                        strings = null;
                                    }
                                } else {
                                    value = paramValue;
                                }
	                            added = true;
                                break;
                            }
                        }

                        if (!added && properties.Parameters.ContainsKey(key)) {
                            value = (string)properties.Parameters[key];
                        }

                        // The prefix and suffix surround the value only when the value is
                        // non-empty.
                        if (!string.IsNullOrEmpty(value)) {
                            ret.Append(ReplaceSubstitutions(match.Groups[2].Value));
                            string matchPattern = match.Groups[4].Value;
                            if (string.IsNullOrEmpty(matchPattern)) {
                                ret.Append(value);
                            } else {
                                // The optional pattern and replacement run with default Regex
                                // options, so they are case-sensitive, unlike patterns built with
                                // GetRegexpOptions.
                                Regex regexp = new Regex(ReplaceSubstitutions(matchPattern));
                                string replace = ReplaceSubstitutions(match.Groups[5].Value);
                                ret.Append(regexp.Replace(value, replace));
                            }
                            ret.Append(ReplaceSubstitutions(match.Groups[3].Value));
                        } else if (strings != null && !isPrefix) {
                            // Each array item gets its own prefix and suffix; an empty array
                            // produces nothing.
                            foreach (string str in strings) {
                                ret.Append(ReplaceSubstitutions(match.Groups[2].Value));
                                string matchPattern = match.Groups[4].Value;
                                if (string.IsNullOrEmpty(matchPattern)) {
                                    ret.Append(str);
                                } else {
                                    Regex regexp = new Regex(ReplaceSubstitutions(matchPattern));
                                    string replace = ReplaceSubstitutions(match.Groups[5].Value);
                                    ret.Append(regexp.Replace(str, replace));
                                }
                                ret.Append(ReplaceSubstitutions(match.Groups[3].Value));
                            }
                        }

                        last = match.Index + match.Length;
                        match = match.NextMatch();
                    }
                    // Appends the text after the last placeholder, or the whole input when there
                    // are no placeholders.
                    ret.Append(input, last, input.Length - last);
                    return ret.ToString();
                }

                /// <summary>
                /// Turns the escapes back into characters only after the placeholder has been
                /// parsed; the inserted value is never unescaped.
                /// </summary>
                private static string ReplaceSubstitutions(string value) {
                    return value.Replace("&comma;", ",").Replace("&brace;", "}");
                }

                /// <summary>
                /// Hands one redirected stream to a reader thread and holds the text it read; it is
                /// also the lock that makes the two threads wait for each other.
                /// </summary>
                private sealed class ExecutionData
                {
                    public StreamReader StreamToRead;
                    public string Data;
                    public ExecutionData(StreamReader streamToRead)
                    {
                        StreamToRead = streamToRead;
                    }
                }
                /// <summary>
                /// Reader thread body: it takes the data lock, reads the stream to its end, then
                /// waits on the data lock until Execute pulses it, so Execute can tell the read is
                /// finished by taking that lock.
                /// </summary>
                private static void ReadData(object data)
                {
	                // Entering the data monitor before pulsing the thread object is what makes the
	                // starting thread's Monitor.Wait return only after this thread owns the data
	                // lock.
	                lock (Thread.CurrentThread) {
	                    Monitor.Pulse(Thread.CurrentThread);
	                    Monitor.Enter(data);
	                }
                    try {
                        ExecutionData execData = (ExecutionData)data;
                        // ReadToEnd returns only when the child closes the stream, normally when
                        // it exits.
                        execData.Data += execData.StreamToRead.ReadToEnd();
                        // Wait releases the data lock, which lets Execute acquire it, and blocks
                        // until Execute pulses; the finally block then releases the monitor this
                        // thread entered above.
                        Monitor.Wait(data);
                    }
                    finally {
                        Monitor.Exit(data);
                    }
                }
            }
        }
    }
}
