/*
 * Registers Windows file associations by loading the core assembly from an install folder through
 * reflection and calling its static five-string Register method once for each extension. Main
 * reads ten T/F flags for the common extensions, then a platform, a version and the install
 * folder. The seven default extensions are always attempted, and the platform adds its own
 * extensions. Progress goes through WriteToLog, whose target SetupLog must set before the first
 * message.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Text;
using System.IO;

namespace RegisterFileAssociations
{
    class Program
    {
        /// <summary>
        /// Null until the first logged message; after that it holds a writer that has already been
        /// closed, and WriteToLog replaces it on every call.
        /// </summary>
        private static StreamWriter sw;
        static bool logging = true;
        private static string logName = @"c:\temp\RegisterFileAssociations.txt";

        /// <summary>
        /// index is the icon index appended after a comma to the executable path. register starts
        /// true, and only Main's flag loop clears it.
        /// </summary>
        private struct ToadFile
        {
            public string name;
            public string description;
            public int index;
            public bool register;

            public ToadFile(string n, string d, int i)
            {
                name = n;
                description = d;
                index = i;
                register = true;
            }
        }


        /// <summary>
        /// The first call opens with the StreamWriter constructor, which overwrites any old log;
        /// later calls append. The writer is closed after each message, and write errors are
        /// swallowed, but a failure to open the file is not caught.
        /// </summary>
        public static void WriteToLog(string message)
        {
            if (logging)
            {
                if (null == sw)
                {
                    sw = new StreamWriter(logName);
                }
                else
                {
                    sw = File.AppendText(logName);
                }
                try
                {
                    sw.WriteLine(message);
                }
                catch { }
                finally
                {
                    sw.Close();
                }
                
            }
        }

        /// <summary>
        /// A folder that does not exist sends the log to the local application data folder instead;
        /// the name is joined with a literal backslash.
        /// </summary>
        public static void SetupLog(string path)
        {
            if (Directory.Exists(path))
            {
                logName = String.Concat(@path, @"\RegisterFileAssociations.txt");
            }
            else
            {
                logName = String.Concat(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), @"\RegisterFileAssociations.txt");
            }
        }

        /// <summary>
        /// NUM is both the count of flag arguments and an icon index. TOTAL, 13, is also the base
        /// of the default icon indexes, which run from 13 to 19.
        /// </summary>
        private const int NUM = 10;
        private const int OTHER = 3;

        private const int TOTAL = NUM + OTHER;

        static void Main(string[] args)
        {
            // Arguments beyond the thirteenth are accepted; they are logged but otherwise unused.
            if (args.Length < TOTAL)
            {
                Console.WriteLine("Invalid number of input arguments, you must have " + TOTAL + " of them.");
                Console.WriteLine("Usage: RegisterFileAssociations.exe sqlFlag tasFlag tcsFlag tdrFlag tefFlag terFlag tpfFlag trpFlag tsmFlag xpnFlag platform version InstallDir");
                Console.WriteLine("The flag value will be either T or F");
                return;
            }

            ToadFile[] db2FileAssociations = new ToadFile[] {
                new ToadFile("db2mprj", "Toad DB2 Migrations Project File", 1),
                new ToadFile("db2sprj", "Toad DB2 Schema Compare Project File", 1)
            };

            ToadFile[] ssFileAssociations = new ToadFile[] {
                new ToadFile("SSprj", "Toad for Sql Server Server Compare Project File", 1)
            };

            // Flag argument i controls element i, so this order must match the flag order in the
            // usage line.
            ToadFile[] commonFileAssociations = new ToadFile[] {
                new ToadFile("sql", "SQL File", 4),
                new ToadFile("tas", "Toad Automation Script", 11),
                new ToadFile("tcs", "Toad Command Script", 2),
                new ToadFile("tdr", "Toad Data Report File", 5),
                new ToadFile("tef", "Toad Editor File", 12),
                new ToadFile("ter", "Toad ER Diagram", NUM),
                new ToadFile("tpf", "Toad Project Manager File", 6),
                new ToadFile("trp", "Toad Schema Report File", 7),
                new ToadFile("tsm", "Toad Query Builder File", 8),
                new ToadFile("xpn", "Quest Saved Explain Plan", 9)
            };

            ToadFile[] otherDefaultFileAssociations = new ToadFile[] {
                new ToadFile("txp", "Toad Export Template File", TOTAL),
                new ToadFile("tim", "Toad Import Template File", TOTAL+1),
                new ToadFile("dcp", "Data Compare Project File", TOTAL+2),
                new ToadFile("tsd", "Toad Schema Definition File", TOTAL + 3),
                new ToadFile("tdv", "Toad Data Visualization File", TOTAL + 4),
                new ToadFile("tdc", "Toad Data Cleansing File", TOTAL + 5),
                new ToadFile("tdb", "Toad Data Browser File", TOTAL + 6)            
            };

            for (int i = 0; i < NUM; i++)
            {
                // Only "F" in any case disables an entry; "T", "yes" or an empty string all leave
                // it registered.
                if (args[i].Equals("F", StringComparison.InvariantCultureIgnoreCase))
                {
                    commonFileAssociations[i].register = false;
                }
            }

            // With TOTAL at 13, these read arguments 10, 11 and 12.
            string platform = args[TOTAL - 3];
            string version = args[TOTAL - 2];
            // A quoted folder with a trailing backslash can arrive as C:\App\" and is trimmed to
            // C:\App, so the joined paths get a single separator.
            string installDir = args[TOTAL - 1].TrimEnd(new char[] { '\\', '"' });

            SetupLog(installDir);
            WriteToLog("Starting ...");
            for (int i = 0; i < args.Length; i++)
            {
                WriteToLog(args[i]);
            }
            WriteToLog("installDir after trim:" + installDir);
                                    
            // prepare for reflection
            // Joined with the system's separator: under Mono an assembly loaded through a
            // backslash path has no folder, so its native libraries beside it are not found.
            string toadcorefilepath = Path.Combine(installDir, "toadcore.dll");
            // Unlike the assembly path, this is joined with a literal backslash and is passed as
            // the command and icon path.
            string toadexeFilePath = installDir + @"\toad.exe";

            Assembly assembl = Assembly.LoadFrom(toadcorefilepath);

            // GetType returns null when the type is absent, and the GetMethod call below then
            // fails.
            Type faType = assembl.GetType("Quest.Toad.Util.FileAssociation");

            Type[] paramTypes = new Type[5];
            paramTypes.SetValue(typeof(string), 0);
            paramTypes.SetValue(typeof(string), 1);
            paramTypes.SetValue(typeof(string), 2);
            paramTypes.SetValue(typeof(string), 3);
            paramTypes.SetValue(typeof(string), 4);
            
            // Looking the method up by parameter types selects the overload that takes exactly
            // five strings; it is invoked as static with a null target.
            MethodInfo mi = faType.GetMethod("Register", paramTypes);

            WriteToLog("Registering common file associations according user's input...");
            RegisterCollection(commonFileAssociations,platform, version, toadexeFilePath, mi);

            WriteToLog("Registering common default file associations ...");
            RegisterCollection(otherDefaultFileAssociations, platform, version, toadexeFilePath, mi);
                        
            // The match is case-sensitive; any other platform gets only the common and default
            // extensions.
            switch (platform)
            {
                case "DB2":
                    WriteToLog("Registering Toad for DB2 Default file associations...");
                    RegisterCollection(db2FileAssociations, platform, version, toadexeFilePath, mi);
                    break;
                case "SqlServer":
                    WriteToLog("Registering Toad for Sql Server Default file associations...");
                    RegisterCollection(ssFileAssociations, platform, version, toadexeFilePath, mi);
                    break;
                default:
                    break;
            }
                   
            WriteToLog("Completed!");
        }

        private static void RegisterCollection(ToadFile[] fileAssociations, 
            string platform, string version, string toadexe, 
            MethodInfo faMethod)            
        {
                        
            for (int i = 0; i < fileAssociations.Length; i++)
            {
                ToadFile tf = fileAssociations[i];                
                // For sql with icon index 4 this gives C:\App\toad.exe,4.
                string filePath = toadexe + "," + tf.index;
                // Platform DB2, extension sql and version 6.1 give the fixed prefix followed by
                // .DB2.sql.6.1.
                StringBuilder sb = new StringBuilder("ToadStudio");
                sb.Append(".");
                sb.Append(platform);
                sb.Append(".");
                sb.Append(tf.name);
                sb.Append(".");
                sb.Append(version);
                string progId = sb.ToString();

                if (tf.register)
                {
                    WriteToLog("Registering: " + tf.name);
                    try
                    {
                        faMethod.Invoke(null, new object[] { 
                                tf.name,
                                tf.description, 
                                toadexe,
                                filePath,
                                progId
                        });
                    }
                    catch (Exception ex)
                    {
                        // Exceptions thrown inside Register arrive wrapped in
                        // TargetInvocationException, so this logs the wrapper's message. The loop
                        // then goes on to the next extension.
                        WriteToLog(ex.Message);
                    }
                }
            }
        }
    }
}
