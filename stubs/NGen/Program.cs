// Stand-in for the .NET Framework's native image generator (ngen.exe), as NGenWrapper calls it.
// "install <assembly>" compiles the assembly ahead of time with Mono (mono --aot writes
// <assembly>.so beside it, which Mono loads instead of compiling the code at run time), and the
// assemblies it references that sit beside it unless /nodependencies is given; "uninstall
// <assembly>" removes those images again; "update" finds nothing queued (installs are compiled at
// once, /queue or not). /ExeConfig names the application whose folder the compiler looks in for
// the references the assembly's own folder lacks (a plug-in's core assemblies); /nologo and
// /silent change nothing here.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;

namespace NGen
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			if (args.Length == 0)
				return Fail("Usage: ngen install|uninstall <assembly> [/nodependencies] | update");
			string action = args[0].ToLowerInvariant();
			if (action == "update")
				return 0;
			if ((action != "install" && action != "uninstall") || args.Length < 2)
				return Fail("Unknown action: " + string.Join(" ", args));
			string file = Path.GetFullPath(args[1]);
			if (!File.Exists(file))
				return Fail("Cannot find the assembly " + file);
			List<string> files = new List<string> { file };
			if (Array.FindIndex(args, a => a.Equals("/nodependencies", StringComparison.OrdinalIgnoreCase)) < 0)
				files.AddRange(Dependencies(file));
			string exeConfig = Array.Find(args, a => a.StartsWith("/ExeConfig:", StringComparison.OrdinalIgnoreCase));
			string application = exeConfig == null ? null : Path.GetDirectoryName(Path.GetFullPath(exeConfig.Substring("/ExeConfig:".Length).Trim('"')));
			int failed = 0;
			foreach (string assembly in files)
			{
				if (action == "install")
					failed += Compile(assembly, application);
				else if (File.Exists(assembly + ".so"))
					File.Delete(assembly + ".so");
			}
			return failed == 0 ? 0 : 1;
		}

		/// <summary>The assemblies the file references that sit in its folder.</summary>
		private static IEnumerable<string> Dependencies(string file)
		{
			string folder = Path.GetDirectoryName(file);
			foreach (AssemblyName reference in Assembly.ReflectionOnlyLoadFrom(file).GetReferencedAssemblies())
			{
				string dll = Path.Combine(folder, reference.Name + ".dll");
				if (File.Exists(dll))
					yield return dll;
			}
		}

		/// <summary>Runs Mono's ahead-of-time compiler on the assembly; 1 when it fails.</summary>
		private static int Compile(string assembly, string application)
		{
			ProcessStartInfo start = new ProcessStartInfo("mono", "--aot \"" + assembly + "\"");
			start.UseShellExecute = false;
			if (application != null)
				start.EnvironmentVariables["MONO_PATH"] = application;
			start.RedirectStandardOutput = true;
			using (Process process = Process.Start(start))
			{
				string output = process.StandardOutput.ReadToEnd();
				process.WaitForExit();
				if (process.ExitCode == 0)
				{
					Console.WriteLine("Native image " + assembly + ".so");
					return 0;
				}
				Console.WriteLine("Failed to compile " + assembly + ":");
				Console.WriteLine(output);
				return 1;
			}
		}

		private static int Fail(string message)
		{
			Console.WriteLine(message);
			return 1;
		}
	}
}
