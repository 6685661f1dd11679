/*
 * Loads plugin assemblies from files and keeps those that pass initialization in a dictionary
 * keyed by file name, such as "Foo.dll". LoadAssemblies does the work for Load, LoadAssembly and
 * GetAssembly. It lets an optional AssemblyLoaded handler veto each file, loads the file, and when
 * asked hands the assembly to AssemblyInit.AddAssembly before caching it. A list of names being
 * loaded, guarded by the dictionary's monitor, makes a second thread asking for the same file wait
 * for the first. The constructor registers a resolve handler on the current AppDomain that answers
 * runtime requests from assemblies already loaded.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading;
using Quest.Toad.Exceptions;
using Quest.Toad.Util;

namespace Quest.Toad.Loading {
    public sealed class AssemblyLoader {

        public delegate bool LoadHandler(string name);
        /// <summary>
        /// Combined handlers from AssemblyLoaded; when several are attached, the return value of
        /// the last one invoked decides whether a file is loaded.
        /// </summary>
        private LoadHandler ih;
        private readonly Dictionary<string, Assembly> loadedAssemblies = new Dictionary<string, Assembly>();

        /// <summary>
        /// File names currently being loaded by some thread; entries are added and removed under
        /// the monitor of loadedAssemblies.
        /// </summary>
        private readonly List<string> loadingAssemblies = new List<string>();

        /// <summary>
        /// Requests for a Microsoft.TeamFoundation assembly at version 9.0 are retried as 10.0,
        /// then as 8.0, and a failure at 8.0 propagates. Other requests are matched by simple name
        /// against assemblies already in the AppDomain. For example, "Foo, Version=..." matches a
        /// loaded "Foo" because the next character is a comma, but it does not match a loaded "Fo".
        /// Version and key are not compared, and returning null leaves the request unresolved.
        /// </summary>
        private static Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args) {
            if (args.Name.StartsWith("Microsoft.TeamFoundation.")) {
                AssemblyName f = new AssemblyName(args.Name);
                if (f.Version.Major == 9 && f.Version.Minor == 0) {
                    f.Version = new Version(10, 0, 0, 0);
                    Assembly result1 = null;
                    try {
                        result1 = Assembly.Load(f);
                    } catch (FileNotFoundException) {
                    }
                    if (result1 == null) {
                        f.Version = new Version(8, 0, 0, 0);
                        result1 = Assembly.Load(f);
                    }
                    return result1;
                }
            }
            foreach (Assembly v in AppDomain.CurrentDomain.GetAssemblies()) {
                AssemblyName n = v.GetName();
                if (args.Name.StartsWith(n.Name)) {
                    if (args.Name.Length == n.Name.Length || args.Name[n.Name.Length] == ',') {
                        Assembly result = v;
                        return result;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// The resolve handler is attached for the whole AppDomain, not just for assemblies loaded
        /// through this instance.
        /// </summary>
        internal AssemblyLoader() {
            AppDomain.CurrentDomain.AssemblyResolve += CurrentDomain_AssemblyResolve;
        }

        /// <summary>
        /// Compares only file names, so a file with the same name in another directory counts as
        /// loaded; an empty collection returns true.
        /// </summary>
        public bool AssembliesLoaded(StringCollection assemblies) {
            foreach (string name in assemblies) {
                FileInfo fileInfo = new FileInfo(name);

                if (!loadedAssemblies.ContainsKey(fileInfo.Name)) {
                    return (false);
                }
            }
            return (true);
        }

        public Assembly GetAssembly(string name) {
            return (GetAssembly(name, false, false));
        }

        public Assembly GetAssembly(string name, bool searchNotLoaded) {
            return (GetAssembly(name, searchNotLoaded, false));
        }

        /// <summary>
        /// Adds ".dll" when missing, then looks the name up in the cache. With searchNotLoaded, it
        /// searches the application directory and all its subdirectories and loads the first match.
        /// It returns null when nothing matches or the load produced no assembly.
        /// </summary>
        public Assembly GetAssembly(string name, bool searchNotLoaded, bool initialize) {
            if (!name.EndsWith(".dll", StringComparison.InvariantCultureIgnoreCase)) {
                name += ".dll";
            }
            if (loadedAssemblies.ContainsKey(name)) {
                return (loadedAssemblies[name]);
            }
            if (searchNotLoaded) {
                DirectoryInfo sdir = new DirectoryInfo(Global.ApplicationDirectory);
                FileInfo[] fileInfo = sdir.GetFiles(name, SearchOption.AllDirectories);
                if (fileInfo.Length > 0) {
                    return (LoadAssembly(fileInfo[0].FullName, initialize));
                }
            }
            return null;
        }

        /// <summary>
        /// Null when the loader returned nothing, for example when the AssemblyLoaded handler
        /// rejected the file or the file was not a managed image.
        /// </summary>
        public Assembly LoadAssembly(string filename, bool initialize) {
            Assembly[] result = LoadAssemblies(new[] {filename}, initialize);
            if (result != null && result.Length == 1) {
                return result[0];
            }
            return null;
        }

        /// <summary>
        /// Returns the assemblies obtained for the files in input order, whether they came from the
        /// cache or were loaded now. A newly loaded assembly is cached only when initialize is true
        /// and AssemblyInit.AddAssembly accepts it, so otherwise a later request for the same file
        /// name loads it again.
        /// </summary>
        public Assembly[] LoadAssemblies(IEnumerable filenames, bool initialize) {

            List<Assembly> result = new List<Assembly>();
            foreach (object o in filenames) {
                string filename = o.ToString();
                FileInfo info = new FileInfo(filename);

                // Monitor.Wait releases the monitor until the thread loading this name pulses,
                // then the loop checks again; this keeps two threads from loading the same file at
                // once.
                Monitor.Enter(loadedAssemblies);
                while (loadingAssemblies.Contains(info.Name)) {
                    Monitor.Wait(loadedAssemblies);
                }

                if (loadedAssemblies.ContainsKey(info.Name)) {
                    result.Add(loadedAssemblies[info.Name]);
                    Monitor.Exit(loadedAssemblies);
                } else {
                    // The name is marked as loading and the monitor is released, so different
                    // files can load in parallel. The finally block clears the mark and wakes
                    // waiters even when loading throws.
                    loadingAssemblies.Add(info.Name);
                    Monitor.Exit(loadedAssemblies);
                    try {
                        if (ih == null || ih(filename)) {
                            try {
                                // A file that is not a managed assembly raises
                                // BadImageFormatException, which the outer catch swallows, so the
                                // file is skipped and nothing is added for it.
                                AssemblyName name = AssemblyName.GetAssemblyName(info.FullName);
                                Assembly asm;
                                // Without a key pair the file is loaded from its path; otherwise
                                // the assembly is loaded by its full name.
                                if (name.KeyPair == null) {
                                    asm = Assembly.LoadFrom(info.FullName);
                                } else {
                                    try {
                                        asm = Assembly.Load(name);
                                        if (asm == null) {
                                            throw new NullReferenceException(string.Format("Couldn't load {0} (Resolved to {1})", info.FullName, name));
                                        }
                                    }
                                    catch (FileLoadException) {
                                        asm = Assembly.LoadFile(info.FullName);
                                        throw;
                                    }
                                }

                                try {
                                    result.Add(asm);

                                    // Initialization failures surface here. A
                                    // ReflectionTypeLoadException message lists each loader
                                    // exception's type and message, and other failures are wrapped
                                    // in BaseException with the file name.
                                    if (initialize) {
                                        if (AssemblyInit.AddAssembly(asm)) {
                                            lock (loadedAssemblies) {
                                                loadedAssemblies[info.Name] = asm;
                                            }
                                        }
                                    }
                                } catch (ReflectionTypeLoadException rtex) {
                                    lock (loadedAssemblies) {
                                        loadedAssemblies.Remove(info.Name);
                                    }

                                    StringBuilder sb = new StringBuilder("Couldn't load assembly ");
                                    sb.Append(info.Name);
                                    foreach (Exception le in rtex.LoaderExceptions) {
                                        sb.Append("\r\n");
                                        sb.Append(le.GetType().FullName);
                                        sb.Append(": ");
                                        sb.Append(le.Message);
                                    }
                                    throw new BaseException(sb.ToString(), rtex);
                                } catch (FileLoadException ex) {
                                    StringBuilder sb = new StringBuilder("Couldn't load assembly:\n\n");
                                    sb.Append(ex.FusionLog);
                                    throw new BaseException(sb.ToString(), ex);
                                } catch (Exception ex) {
                                    lock (loadedAssemblies) {
                                        loadedAssemblies.Remove(info.Name);
                                    }
                                    throw new BaseException(String.Format("Couldn't load assembly {0}", info.Name), ex);
                                }
                            }
                            catch (BadImageFormatException) {
                            }
                        }
                    }
                    finally {
                        lock (loadedAssemblies) {
                            loadingAssemblies.Remove(info.Name);
                            Monitor.PulseAll(loadedAssemblies);
                        }
                    }
                }
            }

            return result.ToArray();
        }

        /// <summary>
        /// Collects every "*.dll" directly inside each directory, skipping directories that do not
        /// exist, and loads them all with initialization; subdirectories are not searched.
        /// </summary>
        public void Load(string[] ourDirectories) {
            StringCollection assemblies = new StringCollection();
            foreach (string dir in ourDirectories) {
                try {
                    foreach (string file in Directory.GetFiles(dir, "*.dll")) {
                        assemblies.Add(file);
                    }
                } catch (DirectoryNotFoundException) {
                    //ignore and continue
                }
            }

            LoadAssemblies(assemblies, true);
        }

        public void Load(string directory) {
            Load(new[] {directory});
        }

        /// <summary>
        /// Copies the values under the lock, so callers can enumerate the result while other
        /// threads keep loading.
        /// </summary>
        public Assembly[] GetAssemblies() {
            lock (loadedAssemblies) {
                Assembly[] result = new Assembly[loadedAssemblies.Count];
                loadedAssemblies.Values.CopyTo(result, 0);
                return result;
            }
        }

        /// <summary>
        /// Attaching and detaching swap the delegate in a compare-exchange loop instead of a lock.
        /// If another thread changed ih between the read and the exchange, the loop retries with
        /// the newer value, so no concurrent change is lost.
        /// </summary>
        public event LoadHandler AssemblyLoaded {
            add {
                LoadHandler CurrentValue = ih;
                LoadHandler ExpectedValue;
                do {
                    ExpectedValue = CurrentValue;
                    LoadHandler UpdatedValue = (LoadHandler)Delegate.Combine(ExpectedValue, value);
                    CurrentValue = System.Threading.Interlocked.CompareExchange(ref ih, UpdatedValue, ExpectedValue);
                }
                while ((object)CurrentValue != (object)ExpectedValue);
            }
            remove {
                LoadHandler CurrentValue = ih;
                LoadHandler ExpectedValue;
                do {
                    ExpectedValue = CurrentValue;
                    LoadHandler UpdatedValue = (LoadHandler)Delegate.Remove(ExpectedValue, value);
                    CurrentValue = System.Threading.Interlocked.CompareExchange(ref ih, UpdatedValue, ExpectedValue);
                }
                while ((object)CurrentValue != (object)ExpectedValue);
            }
        }
    }
}
