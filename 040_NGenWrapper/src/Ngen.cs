using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Diagnostics;
using System.Text;
using System.Windows.Forms;
using System.Xml;

namespace NGenWrapper
{
	/// <summary>
	/// Receives one line of progress text; used for both the step label and the detail text raised
	/// by Ngen.
	/// </summary>
	public delegate void UpdateEventHandler(String text);
	
	/// <summary>
	/// Holds all state for one install run: the binding document, the assemblies seen so far and
	/// the log and batch paths. Log and batch state is static, so it is shared by every instance.
	/// </summary>
	class Ngen
	{
		/// <summary>
		/// Starting point for the program. Looks for assemblies in Plugins directory of Toad.
		/// 
		/// Creates a configfile for toad.exe. Contains a reference to all the assemblies being
		/// NGened.
		/// </summary>
		public int RunNgen()
		{
			// Any exception ends the run early, is logged and only sets the error flag, so RunNgen
			// always returns 0 and the caller cannot tell failure from success by the return
			// value.
			try
			{
				// Must come first: currDir is set here and every later path, the config file, the
				// log and the batch file, is built from it.
				SetLogDir();
				
				//
				//	Create the config file
				//
				XmlDocument configDoc = new XmlDocument();
				
				//	Create declaration element .
				XmlDeclaration decl = configDoc.CreateXmlDeclaration("1.0", "utf-8", String.Empty);
				
				// The declaration has to be appended before the root element, because XmlDocument
				// only accepts a declaration as the first node.
				configDoc.AppendChild(decl);
				
				//	Create configuration element
				XmlElement configuration = configDoc.CreateElement("configuration");
				configDoc.AppendChild(configuration);
				
				//	Create runtime element
				XmlElement runTimeElem = configDoc.CreateElement("runtime");
				configuration.AppendChild(runTimeElem);
				
				//	Add the binding to the root while saving a reference to the XML Element where
				//	the bindings/assemblies wil be added.
				runTimeElem.InnerXml = "<enforceFIPSPolicy enabled=\"false\"/><assemblyBinding xmlns=\"urn:schemas-microsoft-com:asm.v1\"></assemblyBinding>";
				// Parsing InnerXml creates a fresh node, so the assemblyBinding element is found
				// again here to keep a live reference for AddAssembly to append to.
				foreach (XmlNode node in runTimeElem.ChildNodes)
				{
					if (node.Name == "assemblyBinding")
					{
						assemblyElem = (XmlElement)node;
						break;
					}
				}
				
				DirectoryInfo dirInfo = new DirectoryInfo(currDir);
				// The config is written next to the tool, so the runtime loads it as the tool's
				// application config. Any previous file is deleted first so stale bindings never
				// survive a rerun.
				string configPath = Path.Combine(dirInfo.FullName,"Toad.exe.config");
				
				if(File.Exists(configPath))
					File.Delete(configPath);
				if(OnTextUpdate != null)
					OnTextUpdate("Creating config file");
				
				// The DB2 specific folder is scanned before the main walk, which skips SQLLIB.
				// Because duplicates keep the first path seen, these copies win over any same
				// identity found later.
				CreateDB2Config();
				CreateConfigFile(dirInfo);
				// Redirects can only be built once every assembly has been added, because each
				// version range depends on the next higher version of the same name.
				CreateConfigBindings();
				// The config is saved before any ngen call, since every install passes /ExeConfig
				// pointing at Toad.exe and ngen resolves dependencies through this file.
				configDoc.Save(configPath);
				
				FindNgenPath();
				
				RunNGenOnCore();
				
				if(OnTextUpdate != null)
					OnTextUpdate("Finding plugins");
				List<String> files = FindAssemblies();
				
				// Sorting groups files by directory, so each directory is prepared and cleaned up
				// only once while its files are processed back to back.
				files.Sort();
				
				// Track the current dir
				DirectoryInfo currentDir = null;
				foreach(string file in files)
				{
					FileInfo info = new FileInfo(file);
					// Only entries under a Plugins folder (matched with the system's separator) that
					// exist on disk are compiled. Paths from description files may name missing
					// assemblies, and those are skipped without a log line.
					string plugins = Path.DirectorySeparatorChar + "Plugins" + Path.DirectorySeparatorChar;
					if(info.DirectoryName.IndexOf(plugins,StringComparison.InvariantCultureIgnoreCase) < 0 || !File.Exists(info.FullName))
						continue;
					
					// On a change of directory the helper copies are removed from the old
					// directory before being placed in the new one, so at most one directory holds
					// them at a time.
					if( currentDir == null || currentDir.FullName != info.DirectoryName)
					{
						// Cleanup last directory
						//
						if(currentDir != null)
							CleanupNGenDir(currentDir.FullName);
						
						// Setup new directory
						currentDir = info.Directory;
						PrepareNGenDir(currentDir.FullName);
					}

					if(OnTextUpdate != null)
						OnTextUpdate(String.Format("Optimizing {0} and dependencies...", info.Name));
					
					RunNGenParent(info.FullName);
				}
				
				// Write the uninstall file
				CreateUninstallBatch(pathNgen, "update queue continue");
				
				// Final cleanup
				if(currentDir != null)
					CleanupNGenDir(currentDir.FullName);
				
				if(OnTextUpdate != null)
					OnTextUpdate("Creating plugin cache");
					
				Process process;
				// The tool is started last with -installinit=yes so it builds its plugin cache
				// against the freshly compiled images. The wrapper blocks until it exits.
				// The program's file is Toad.exe, as the rest of the wrapper names it (a file system
				// that tells case apart finds no toad.exe).
				ProcessStartInfo startInfo = new ProcessStartInfo(Path.Combine(dirInfo.FullName, "Toad.exe"),"-installinit=yes");
				WriteToLog("Initialize toad : toad.exe -installinit=yes");
				process =  Process.Start(startInfo);
				try
				{
					process.WaitForExit();
					WriteSuccess();
				}
				finally
				{
					if (process != null)
						((IDisposable)process).Dispose();
				}
			}
			catch (Exception ex)
			{
				WriteToLog("Unmanaged exception " + ex.GetType().FullName + ": " + ex.Message);
				WriteToLog(ex.StackTrace);
				error = true;
			}

			if(error)
			{
				if(OnStepUpdate != null)
					OnStepUpdate("Completed with errors");
			}
			else
			{
				if(OnStepUpdate != null)
					OnStepUpdate("Completed successfully");
			}
			
			return 0;
		}

		/// <summary>
		/// Recurse down all directories looking for Assemblies
		/// </summary>
		/// <param name="info"></param>
		private void CreateConfigFile(DirectoryInfo info)
		{
			// Recursion visits subfolders before files, so nested assemblies are added first. Any
			// folder named SQLLIB, at any depth, is skipped. GetDirectories and GetFiles are
			// called again on every pass.
			for(int k = 0; k < info.GetDirectories().Length; k++)
			{
				DirectoryInfo d= info.GetDirectories()[k];
				if(String.Compare(d.Name, "SQLLIB", true) != 0)
					CreateConfigFile(d);
			} 
			
			for(int j =0; j < info.GetFiles("*.dll").Length; j++)
			{
				FileInfo f = info.GetFiles("*.dll")[j];
				AddAssembly(f.FullName);
			}
		}

		/// <summary>
		/// Create an external process for an ngen'ing job.
		/// </summary>
		/// <param name="path">path to the ngen.exe</param>
		/// <param name="args">arguments to ngen</param>
		private void CreateProcess(string path, string args)
		{
			string exitCode = null;
			string errors = null;
			
			ProcessStartInfo startInfo = new ProcessStartInfo();
			
			startInfo.Arguments = args;
			// The executable path is given as it is: the runtime quotes it on the command line it
			// builds (Mono took the quotes for part of the file name and found no ngen.exe).
			startInfo.FileName = path;
			startInfo.UseShellExecute = false;
			startInfo.CreateNoWindow = true;
			startInfo.WindowStyle = ProcessWindowStyle.Hidden;
			// Output is read to the end before WaitForExit. Waiting first could block if ngen
			// fills the redirected pipe.
			startInfo.RedirectStandardOutput = true;

			// WRITE THE FILE NAME TO THE LOG
			WriteToLog( startInfo.FileName + " " + startInfo.Arguments);
			
			Process process = Process.Start(startInfo);
			try
			{
				// Read the output
				errors = process.StandardOutput.ReadToEnd();

				process.WaitForExit();
				exitCode = Convert.ToString(process.ExitCode);
				
				WriteToLog("Exit Code for this process = " + exitCode);
			}
			finally
			{
				if (process != null)
					((IDisposable)process).Dispose();
			}
			
			// IF YOUR PROCESS FAILED WRITE ITS OUTPUT TO THE LOG
			if(exitCode != Convert.ToString(0))
			{
				WriteToLog("Standard Error:");
				WriteToLog(errors);
				error = true;
			}
		}

		private void WriteSuccess()
		{
			WriteToLog("(Platform specific)Size of IntPtr  = " + IntPtr.Size);
			WriteToLog("Ngen completely successfully");
		}

		private static void FindNgenPath()
		{
			string ngenDirectory = System.Runtime.InteropServices.RuntimeEnvironment.GetRuntimeDirectory();
			
			WriteToLog("----------- CLR Runtime Environment Settings ----------------");
			WriteToLog("Runtime directory: " +
			           System.Runtime.InteropServices.RuntimeEnvironment.GetRuntimeDirectory());
			WriteToLog("System version: " +
			           System.Runtime.InteropServices.RuntimeEnvironment.GetSystemVersion());
			#pragma warning disable 618
			WriteToLog("System configuration file: " +
			           System.Runtime.InteropServices.RuntimeEnvironment.SystemConfigurationFile);
			#pragma warning restore 618
			WriteToLog("----------- End of CLR Runtime Environment Settings ---------");
			
			// SET ngen PATH
			pathNgen = Path.Combine(ngenDirectory, "ngen.exe");
		}

		private static void SetLogDir()
		{
			currDir = Application.StartupPath;
			logName = currDir + "\\NGen.txt";
		  // Opening the log here truncates it, so each run starts a new NGen.txt. If the first
		  // write fails, logging is switched off for the whole process.
		  StreamWriter swp = new StreamWriter(logName);
		  try 
		  {
		    swp.WriteLine("SetLogDir:" + logName);
		  }
		  catch 
		  {
		   logging = false;
		  }
		  finally
		  {
		   swp.Close();
		  }
		}

		/// <summary>
		/// Runs ngen passing the path of the parent assembly
		/// </summary>
		/// <param name="file">path of the assembly to ngen</param>
		private void RunNGenParent(string file)
		{
			string quotedFile = DoubleQuotePath(file);
			// The name test is case sensitive on the full path. toaddb2 assemblies get
			// /nodependencies, so only the file itself is compiled and not what it references.
			if(file.Contains("toaddb2"))
			{
				CreateProcess(pathNgen,"install " + quotedFile + " /nodependencies /nologo /silent /ExeConfig:" + DoubleQuotePath(Path.Combine(currDir, "Toad.exe")));
				CreateUninstallBatch(pathNgen, "uninstall " + quotedFile + " /nologo /ExeConfig:" + DoubleQuotePath(Path.Combine(currDir, "Toad.exe")));
			}
			else  if(Path.GetFileName(file) == "Toad.exe" || Path.GetFileName(file.ToLower()).Contains("provider"))
			{
				// The tool and any provider assembly are compiled right away. Everything else is
				// given /queue:3, which defers it to the lowest priority of the native image
				// service.
				CreateProcess(pathNgen,"install " + quotedFile + " /nologo /silent /ExeConfig:" + DoubleQuotePath(Path.Combine(currDir, "Toad.exe")));
				CreateUninstallBatch(pathNgen, "uninstall " + quotedFile + " /nologo /ExeConfig:" + DoubleQuotePath(Path.Combine(currDir, "Toad.exe")));
			}
			else
			{
				CreateProcess(pathNgen,"install " + quotedFile + " /nologo /silent /queue:3 /ExeConfig:" + DoubleQuotePath(Path.Combine(currDir, "Toad.exe")));
				CreateUninstallBatch(pathNgen, "uninstall " + quotedFile + " /nologo /ExeConfig:" + DoubleQuotePath(Path.Combine(currDir, "Toad.exe")));
			}
		}

		private void CreateUninstallBatch(string ngenPath, string args)
		{
			// The first call creates or truncates the batch file and later calls append.
			// batchWriter is closed but not set to null, so only the first write truncates.
			if(uninstallBatch == null || uninstallBatch.Length == 0)
				uninstallBatch = currDir + "\\ngenUninstall.bat";
			
			if(batchWriter == null)
				batchWriter = new StreamWriter(uninstallBatch);
			else
				batchWriter = File.AppendText(uninstallBatch);
			
			batchWriter.WriteLine(ngenPath + " " + args);
			batchWriter.Close();
		}

		/// <summary>
		/// Add the assembly to the XML doc for binding
		/// </summary>
		/// <param name="file">Assembly to add</param>
		private void AddAssembly(string file)
		{
			// Notify the user
			if(OnStepUpdate != null)
				OnStepUpdate("Analyzing " + Path.GetFileName(file));

			try
			{
				// A file that is not a managed assembly throws here and is only logged, so native
				// DLLs in the tree are skipped without error.
				name = AssemblyName.GetAssemblyName(file);
			}
			catch(Exception ex)
			{
				WriteToLog(String.Format("{0}", ex.Message));
				return;
			}

			// Discard duplicates
			if(allAssemblies.ContainsKey(name.FullName))
			{
				WriteToLog(String.Format("Duplicated assembly: {0} (First copy here {1})", file, allAssemblies[name.FullName]));
				return;
			}

			allAssemblies.Add(name.FullName, file);

			// Create the base element
			XmlElement binding = 
				assemblyElem.OwnerDocument.CreateElement("dependentAssembly","urn:schemas-microsoft-com:asm.v1");
			assemblyElem.AppendChild(binding);
			
			// Create identity element
			XmlElement identityElem =
				assemblyElem.OwnerDocument.CreateElement("assemblyIdentity", "urn:schemas-microsoft-com:asm.v1");
			identityElem.SetAttribute("name", name.Name);
			
			// Save off the public key
			StringBuilder sb = new StringBuilder();
			// With no public key token the loop adds nothing and the attribute is written as an
			// empty string.
			foreach (byte b in name.GetPublicKeyToken()) 
				sb.Append(String.Format("{0:x2}",b));
			
			
			if(String.IsNullOrEmpty(name.CultureInfo.ToString()))
				identityElem.SetAttribute("culture", "neutral");
			else
				identityElem.SetAttribute("culture", name.CultureInfo.ToString());
			
			
			identityElem.SetAttribute("publicKeyToken",sb.ToString());
			binding.AppendChild(identityElem);
			
			// define the code base (path for the assembly)
			XmlElement codeBase = assemblyElem.OwnerDocument.CreateElement("codeBase", "urn:schemas-microsoft-com:asm.v1");
			
			// set the version and the url (path)
			codeBase.SetAttribute("version", name.Version.ToString());
			codeBase.SetAttribute("href", file);
			binding.AppendChild(codeBase);

			// track the versions of each assembly identity (name, culture and token)
			string versionKey = String.Format("{0}, {1}, {2}", name.Name, identityElem.GetAttribute("culture"), sb.ToString());
			if(!nameVersionElements.ContainsKey(versionKey))
				nameVersionElements.Add(versionKey, new SortedDictionary<Version, XmlElement>());
			// The full-name check above guarantees each version appears once per identity key.
			nameVersionElements[versionKey].Add(name.Version, binding);

			// This assembly causes a crash on startup if it is NGened, in the rare case or running the AseClient 15.0.3.
			if(name.Name.Equals("Sybase.AdoNet2.AseClient", StringComparison.InvariantCultureIgnoreCase))
			{
				XmlElement policy = assemblyElem.OwnerDocument.CreateElement("publisherPolicy", "urn:schemas-microsoft-com:asm.v1");
				policy.SetAttribute("apply", "no");
				binding.AppendChild(policy);
			}
		}

		/// <summary>
		/// Only the first codeBase child is used. The redirect runs from minimumVersion up to that
		/// element's own version. maximumVersion is passed in but never read.
		/// </summary>
		private void SetBindingRedirect(Version minimumVersion, Version maximumVersion, XmlElement elem)
		{
			foreach (XmlNode item in elem.ChildNodes)
			{
				if(item is XmlElement && ((XmlElement)item).Name == "codeBase")
				{
					XmlElement redirectElem = assemblyElem.OwnerDocument.CreateElement("bindingRedirect", "urn:schemas-microsoft-com:asm.v1");
					redirectElem.SetAttribute("oldVersion", string.Format("{0}-{1}", minimumVersion, ((XmlElement) item).GetAttribute("version")));
					redirectElem.SetAttribute("newVersion", ((XmlElement) item).GetAttribute("version"));
					elem.AppendChild(redirectElem);
					break;
				}
			}
		}

		private void CreateConfigBindings()
		{
			// For each name, versions are walked in ascending order. Each entry redirects
			// everything from the previous bound up to its own version onto itself. The highest
			// version also gets a redirect starting at the last bound.
			foreach(KeyValuePair<string, SortedDictionary<Version, XmlElement>> nnv in nameVersionElements)
			{
				XmlElement firstElement = null;

				Version currentMax = new Version(0,0,0,0);
				Version last = new Version(0,0,0,0);
				Version temp;
				foreach(KeyValuePair<Version, XmlElement> vVal in nnv.Value)
				{
					if(firstElement != null)
					{
						temp = vVal.Key;
						if(last.Major != temp.Major)
						{
							// End the spread on 1.2.4.580
							// EX: Version 1.1.5.425 binding redirects to 1.2.4.580
							temp = new Version(last.Major, int.MaxValue, int.MaxValue, int.MaxValue); 
							last = new Version(last.Major+1, 0,0,0);
						}
						else if(last.Minor != temp.Minor)
						{
							temp = new Version(last.Major, last.Minor, int.MaxValue, int.MaxValue); 
							last = new Version(last.Major, last.Minor+1, 0,0);
						}
						else if(last.Build != temp.Build)
						{
							temp = new Version(last.Major, last.Minor, last.Build, int.MaxValue); 
							last = new Version(last.Major, last.Minor, last.Build+1, 0);
						}
						else
						{
							temp = new Version(last.Major, last.Minor, last.Build, last.Revision); 
						}
						SetBindingRedirect(currentMax, temp, firstElement);
						currentMax = last;
					}
					
					firstElement = vVal.Value;
					last = vVal.Key;
				}

				SetBindingRedirect(currentMax, new Version(100,0,0,0), firstElement);			
			}
		}

		private void PrepareNGenDir(string directoryName)
		{
			if(OnStepUpdate != null)
				OnStepUpdate(String.Format("Preparing {0} for NGen", directoryName));

			foreach(string copy in assemblyCopies)
			{
				// assemblyCopies is empty as declared, so this loop and the matching cleanup do
				// nothing until names are added to it.
				byte[] contents = File.ReadAllBytes(Path.Combine(currDir, copy));
				
				try
				{
					File.WriteAllBytes(Path.Combine(directoryName, copy), contents);
				}
				catch(IOException ex)
				{
					WriteToLog(String.Format("Failed copying {0} to {1} ({2})", copy, directoryName, ex.Message));
				}
			}
		}

		private void CleanupNGenDir(string directoryName)
		{
			foreach(string copy in assemblyCopies)
			{
				try
				{
					File.Delete(Path.Combine(directoryName, copy));
				}
				catch(Exception ex)
				{
					// The message says copying, but this branch is reached when a delete fails.
					WriteToLog(String.Format("Failed copying {0} to {1} ({2})", copy, directoryName, ex.Message));
				}
			}
		}

		/// <summary>
		/// Runs ngen on Toad.exe and its dependencies.
		/// </summary>
		private void RunNGenOnCore()
		{
			if(OnTextUpdate != null)
				OnTextUpdate("Optimizing Toad.exe and dependencies ...");
			
			RunNGenParent(currDir + "\\Toad.exe");
		}

		private void CreateDB2Config()
		{
			string db2SpecificDir = currDir + "\\SQLLIB\\bin\\netf40_32\\specific";
			if(!Directory.Exists(db2SpecificDir))
				db2SpecificDir = currDir + "\\SQLLIB\\bin\\netf40\\specific";
			if(Directory.Exists(db2SpecificDir))
			{
				DirectoryInfo specificDir = new DirectoryInfo(db2SpecificDir);
				foreach(FileInfo f in specificDir.GetFiles("*.dll"))
					AddAssembly(f.FullName);
			}
		}

		Dictionary<String, String> allAssemblies = new Dictionary<String, String>();
		Dictionary<String, SortedDictionary<Version, XmlElement>> nameVersionElements = new Dictionary<string, SortedDictionary<Version, XmlElement>>();
		
		bool error = false;
		private static bool logging = true;
		private static string logName = string.Empty;
		private static string pathNgen;
		private static string currDir;
		private AssemblyName name;
		private XmlElement assemblyElem;
		static System.IO.StreamWriter sw;
		static string uninstallBatch;
		static StreamWriter batchWriter;
		
		public event UpdateEventHandler OnStepUpdate;
		public event UpdateEventHandler OnTextUpdate;
		
		private static string[] assemblyCopies = new string[0];
		
		/// <summary>
		/// Scans through the the given directory and all sub-Directories for plugin description files
		/// </summary>
		/// <param name="dir">directory to start looking for plugin description files</param>
		/// <returns>List of absolute pathnames to all files found</returns>
		private List<string> ScanDirectory(DirectoryInfo dir)
		{
			List<string> files = new List<String>();
			
			foreach(DirectoryInfo subDir in dir.GetDirectories())
			{
				foreach(string file in ScanDirectory(subDir))
				{
					// List.Contains makes merging quadratic in the number of files found, and
					// paths are compared as given.
					if(!files.Contains(file))
						files.Add(file);
				}
			}
			
			const string oldExtension = ".actions.xml";
			const string newExtension = ".actions.pck";

			const string oldExtensionSnippet = ".actions.xml";
			const string newExtensionSnippet = ".actions.pck";
			
			
			foreach (FileInfo fi in dir.GetFiles())
			{
				string fullName = fi.FullName;
				// Each pair of EndsWith checks tests the same suffix twice. .actions.xml files are
				// read as plain XML, while .actions.pck and .facilities.pck files are unpacked
				// first.
				if(fullName.EndsWith(oldExtension, StringComparison.InvariantCultureIgnoreCase) && fullName.EndsWith(oldExtensionSnippet, StringComparison.InvariantCultureIgnoreCase))
				{
					foreach(string file in ProcessFile(fullName, false))
					{
						if(!files.Contains(file))
							files.Add(file);
					}
				}
				else if(fullName.EndsWith(newExtension, StringComparison.InvariantCultureIgnoreCase) && fullName.EndsWith(newExtensionSnippet, StringComparison.InvariantCultureIgnoreCase))
				{
					foreach(string file in ProcessFile(fullName, true))
					{
						if(!files.Contains(file))
							files.Add(file);
					}
				}
				else if(fullName.EndsWith(".facilities.pck", StringComparison.InvariantCultureIgnoreCase) && fullName.EndsWith(".facilities.pck", StringComparison.InvariantCultureIgnoreCase))
				{
					foreach(string file in ProcessFile(fullName, true))
					{
						if(!files.Contains(file))
							files.Add(file);
					}
				}
			}
			return files;
		}

		/// <summary>
		/// Opens a plugin description file and collects the plugin assemblies it lists.
		/// </summary>
		/// <param name="filename">filename of the plugin description file</param>
		/// <param name="encrypted">whether the file is packaged</param>
		/// <returns>List of assembly names used in the plugin description file</returns>
		private static List<string> ProcessFile(string filename, bool encrypted)
		{
			List<string> files = new List<string>();

			XmlDocument doc = new XmlDocument();
			
			
			XmlTextReader reader;
			if(encrypted)
			{
				byte[] contents = EncryptionUnpack.UnpackageFile(filename);
				reader = new XmlTextReader(new MemoryStream(contents));
			}
			else
				reader = new XmlTextReader(filename);
			// Clearing the resolver stops the reader from fetching external DTDs or entities named
			// in a description file.
			reader.XmlResolver = null;
			
			doc.Load(reader);
			
			// Find all the normal Plugins (full paths in their own case: lower-cased, a file
			// system that tells case apart finds none of them)
			foreach(XmlElement xe in doc.SelectNodes("//Plugin"))
				files.Add(new FileInfo(Path.Combine(Path.GetDirectoryName(filename), xe.GetAttribute("Assembly"))).FullName);
				
			return files;
		}
		
		/// <summary>
		/// Find plugins in Plugins directory and sub directories
		/// </summary>
		/// <returns>List of fullnames to plugin assemblies</returns>
		private List<string> FindAssemblies()
		{
			return ScanDirectory(new DirectoryInfo(currDir + "\\Plugins"));
		}
			
		
		/// <summary>
		/// Surround the text in double quotes
		/// </summary>
		/// <param name="path">Text to quote</param>
		/// <returns>Text with quotes</returns>
		private static string DoubleQuotePath(string path)
		{
			return '"' + path + '"';
		}
		
		/// <summary>
		/// Writes a message to the NGen log file
		/// </summary>
		/// <param name="message">Message to write to the log</param>
		public static void WriteToLog(string message)
		{
			// Each message reopens and closes the log, so lines are on disk even if the process
			// ends abruptly. The first write after startup truncates the file unless SetLogDir has
			// already run.
			if(logging) 
			{
				if(logName == string.Empty)
				  SetLogDir();
				if (sw == null)
				  sw = new StreamWriter(logName);
				else
				  sw = File.AppendText(logName);
				sw.WriteLine(DateTime.Now.ToLongTimeString() + ":  " + message);
				sw.Close();
			}
		}
	}
}
