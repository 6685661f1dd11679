/*
 * Runs LINQ-style queries over tabular data passed as flat, row-major object arrays, for COM
 * callers that cannot pass jagged arrays. The flat input is split into rows using a column count
 * and handed to an Execute(object[][], Dictionary<string, object>) method. The returned rows are
 * flattened again, with the output column count taken from the first row. DynamicLinq2D wraps the
 * caller's statements in the template from LinqDelegateConstants, then compiles and runs them in a
 * throwaway AppDomain on every call. The static entry points instead load a prebuilt assembly into
 * the current domain and cache the created object and its method per assembly file and class, so
 * later calls reuse them; Dispose clears that cache.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;

namespace Quest.Spotlight.LinqDelegate
{
	/// <summary>
	/// Member order fixes the COM vtable layout of this IUnknown-based interface, so reordering or
	/// inserting members changes the interface that existing COM clients see.
	/// </summary>
	[ComVisible(true)]
	[Guid("463D4A61-2E42-4ed1-82F7-4E6B6DFE0CBA")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface ILinqDelegateDatasetProcessor
    {
		void Dispose();

        /// <summary>
        /// columnNames supplies both the input column count and the names whose {{name}} references
        /// in linq are replaced with column indexes.
        /// </summary>
        object[] DynamicLinq2D(
            object[] twoDDataset,
            string[] columnNames, 
            string linq,
            string[] referencedAssemblies, 
            out int outputTwoDDatasetColumnCount);

        /// <summary>
        /// The assembly file and table name pick a prebuilt class, and inputTwoDDatasetColumnCount
        /// splits the flat input into rows.
        /// </summary>
        object[] StaticLinq2D(
            string assemblyFile,
            string tableName,
            object[] TwoDDataset,
            int inputTwoDDatasetColumnCount, 
            out int outputTwoDDatasetColumnCount);

        /// <summary>
        /// parameterNames and parameterValues are paired by index into the dictionary handed to
        /// Execute.
        /// </summary>
        object[] StaticLinq2DWithParameters(
            string assemblyFile,
            string tableName,
            object[] TwoDDataset,
            int inputTwoDDatasetColumnCount, 
            out int outputTwoDDatasetColumnCount,
            string[] parameterNames,
            object[] parameterValues);
    }

    public class LinqDelegateDatasetProcessor : ILinqDelegateDatasetProcessor
    {
        /// <summary>
        /// Cached pair of a created instance and its Execute method, so later calls skip both
        /// instance creation and method lookup.
        /// </summary>
        private struct LinqObjectMethod
        {
            internal object       LinqTable;
            internal MethodInfo   ExecuteMethod;
        }

        /// <summary>
        /// Per-assembly cache entry, where LinqClass maps full class names to their cached
        /// LinqObjectMethod. Because this is a struct, copies share the same LinqClass dictionary
        /// reference, so adding to a copy's dictionary updates the cached entry too.
        /// </summary>
        private struct PrecompiledLinqAssemblyInfo
        {
            internal string AssemblyFileName;
            internal Dictionary<string, LinqObjectMethod> LinqClass;
        }

        /// <summary>
        /// Keyed by the assembly path exactly as the caller passed it, so two spellings of the same
        /// path get separate entries. The dictionary also serves as the lock object for all cache
        /// access.
        /// </summary>
        private Dictionary<string, PrecompiledLinqAssemblyInfo> PrecompiledLinqAssemblies;
        /// <summary>
        /// Folder source for CurrentDomain_AssemblyResolve. It is set only while the lock in
        /// DoStaticLinq2D is held, and cleared afterwards.
        /// </summary>
        private string assemblyFileNameBeingResolved;

		public LinqDelegateDatasetProcessor()
		{
            this.PrecompiledLinqAssemblies = new Dictionary<string, PrecompiledLinqAssemblyInfo>();
		}

		/// <summary>
		/// Only reports, through Debug output, that Dispose was skipped while entries remained; it
		/// releases nothing itself.
		/// </summary>
		~LinqDelegateDatasetProcessor()
		{
			if(this.PrecompiledLinqAssemblies.Count > 0)
			{
				Debug.WriteLine("The Dispose() method of LinqDelegateDatasetProcessor must be called before it is destroyed.");
			}
		}

        /// <summary>
        /// This is an explicit interface implementation, so Dispose is reachable only through
        /// ILinqDelegateDatasetProcessor. Clearing the cache drops the references to the created
        /// objects, and suppressing finalization skips the warning in the finalizer.
        /// </summary>
        void ILinqDelegateDatasetProcessor.Dispose()
        {
            this.PrecompiledLinqAssemblies.Clear();
            GC.SuppressFinalize(this);
        }

        private object[][] OneDDatasetToTwoDDataset(object[] dataset, int TwoDDatasetColumnCount)
        {
            // Uses integer division: 7 values with 3 columns give 2 rows, and the seventh value is
            // ignored. A column count of zero throws DivideByZeroException.
            int datasetRowCount = dataset.Length / TwoDDatasetColumnCount;

            object[][] outterDataset = new object[datasetRowCount][];
            for(int i = 0; i < datasetRowCount; i++)
            {
                outterDataset[i] = new object[TwoDDatasetColumnCount];
                // Row i starts at offset i * columns; for example, row 1 of a 3-column set copies
                // elements 3 to 5.
                Array.Copy(dataset, i * TwoDDatasetColumnCount, outterDataset[i], 0, TwoDDatasetColumnCount);
            }

            return outterDataset;
        }

        private object[] TwoDDatasetToOneDDataset(object[][] dataset, out int twoDDatasetColumnCount)
        {
            twoDDatasetColumnCount = 0;
            object[] oneDDataset = null;
            // A null or empty dataset returns null, with a column count of 0.
            if(dataset != null && dataset.Length > 0)
            {
                // The first row's length sets the column count for every row. Each row is copied
                // with that count, so a shorter row makes Array.Copy throw.
                twoDDatasetColumnCount = dataset[0].Length;
                oneDDataset = new object[dataset.Length * twoDDatasetColumnCount];
                for(int i = 0; i < dataset.Length; i++)
                {
                    Array.Copy(dataset[i], 0, oneDDataset, i * twoDDatasetColumnCount, twoDDatasetColumnCount);
                }
            }
            return oneDDataset;
        }

        /// <summary>
        /// The linq query that is being passed in should use {{columnName}} for references
        /// to columns, where columnName is the name of the column, and casing
        /// doesn't matter. Since this string replace below always replaces with
        /// lowercase data, and since the linq code is written to not worry about column name
        /// casing, we will simply lower-case whatever is needed to be lowercase
        /// for our replacement to work, so that the linq code doesn't have to worry
        /// about casing.
        /// </summary>
        public static string LowerCaseColumnNameReferences(string linq)
        {
            string query = linq;

            // Scans token by token: each "{{...}}" found from pos is lowercased everywhere it
            // occurs, then scanning resumes after its closing braces. Lowercasing keeps the
            // length, so end + 2 still points past the token. For example, "row[{{Price}}] > 3"
            // becomes "row[{{price}}] > 3".
            for(int pos = 0; pos < query.Length; )
            {
                int start = query.IndexOf(@"{{", pos);
                if(start > -1)
                {
                    int end = query.IndexOf(@"}}", start);
                    if(end > -1)
                    {
                        string replaceString = query.Substring(start, end - start + 2);
                        query = query.Replace(replaceString, replaceString.ToLowerInvariant());
                        pos = end + 2;
                    }
                    else
                    {
                        // An opening "{{" without a closing "}}" ends the scan and leaves the rest
                        // of the text unchanged.
                        pos = query.Length;
                    }
                }
                else
                {
                    pos = query.Length;
                }
            }
            return query;
        }

        private object[][] DoDynamicLinq2D(object[][] data, string linq, string[] referencedAssemblies)
		{			
            try
            {
                string assemblyFile = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);

                // Find the file so we know what the parent path is
                DirectoryInfo di = new DirectoryInfo(assemblyFile);
                // The new domain's base is three folders above this assembly's folder, and the
                // remainder becomes the private bin path. For example, folder C:\app\x\y\z gives
                // base C:\app and private bin path "x\y\z", so LinqDelegate.dll is found in this
                // assembly's own folder.
                DirectoryInfo root = di.Parent.Parent.Parent;
                string adPrivateBinPath = di.FullName.Remove(0, root.FullName.TrimEnd(Path.DirectorySeparatorChar).Length + 1); // a filesystem root ends in a separator

                //
                // create static class code
                //
                string classSourceCode = LinqDelegateConstants.Linq2DTo2D;
                // Replaces the literal "{{linq}}", which is the same text as Linq2DTo2D_Linq.
                classSourceCode = classSourceCode.Replace("{{linq}}", linq);
                // The class is named Class1 to match the type name passed to ExecuteCSharp below.
                // ExecuteCSharp invokes Execute with the data and a null parameter dictionary, so
                // dynamic queries always see parameters as null.
                classSourceCode = classSourceCode.Replace(LinqDelegateConstants.Linq2DTo2D_Class, @"Class1");

                //
                // Run the dynamic code in a different appdomain to avoid memory leak of dynamic assembly
                //
                object[][] resultDataset = AssemblyFactory.ExecuteCSharp(
                                                classSourceCode, 
                                                LinqDelegateConstants.Linq2DTo2D_MethodName,
                                                new Type[]{data.GetType(), typeof(Dictionary<string,object>)},
                                                new object[]{data, null},
                                                referencedAssemblies,
                                                @"Quest.Spotlight.LinqDelegate.Class1",
                                                root.FullName,
                                                adPrivateBinPath);

                return resultDataset;
            }
            catch(Exception ex)
            {
                //Unwind nested exception msgs, to display full nested chains.
                string msg = string.Format("{0} :\r\n", ex.GetType().Name);
                // Walks the inner-exception chain from outermost to innermost, one message per
                // line, after the outermost exception's type name; the stack trace appended is the
                // outermost one's. The new ApplicationException carries no inner exception, only
                // this text.
                for(Exception e = ex; e != null; e = e.InnerException)
                {
                    msg += e.Message + "\r\n";
                }
                msg += "\r\nStack Trace:\r\n" + ex.StackTrace;
                throw new ApplicationException(msg);
            }
		}

        public object[] DynamicLinq2D(object[] TwoDDataset, string[] columnNames, string linq, string[] referencedAssemblies, out int outputTwoDDatasetColumnCount)
        {
            // References are lowercased first so the replacement below, which searches for a
            // lowercased "{{name}}", matches whatever casing the query used.
            linq = LinqDelegateDatasetProcessor.LowerCaseColumnNameReferences(linq);

            //Replace the column names with index numbers.
            for(int i = 0; i < columnNames.Length; i++)
            {
                // Each reference becomes its column's index. For example, with columns {"Id",
                // "Price"}, "row[{{PRICE}}]" becomes "row[{{price}}]" above and "row[1]" here. A
                // reference to a name not in columnNames stays in the source as "{{name}}".
                linq = linq.Replace(("{{" + columnNames[i] + "}}").ToLowerInvariant(), i.ToString());
            }

            // The number of column names is the column count used to split the flat input.
            object[][] innerDataset = OneDDatasetToTwoDDataset(TwoDDataset, columnNames.Length);

            object[][] returnedDataset = DoDynamicLinq2D(innerDataset, linq, referencedAssemblies);

            // The output column count comes from the first returned row. A null or empty result
            // gives null and 0.
            object[] resultingTwoDDataset = this.TwoDDatasetToOneDDataset(returnedDataset, out outputTwoDDatasetColumnCount);

            return resultingTwoDDataset;
        }
        
        object[] ILinqDelegateDatasetProcessor.StaticLinq2D(string assemblyFile, string tableName, object[] TwoDDataset, int inputTwoDDatasetColumnCount, out int outputTwoDDatasetColumnCount)
        {
            // Passing null names and values means Execute receives an empty dictionary.
            return ((ILinqDelegateDatasetProcessor)this).StaticLinq2DWithParameters(
                            assemblyFile, 
                            tableName, 
                            TwoDDataset, 
                            inputTwoDDatasetColumnCount,
                            out outputTwoDDatasetColumnCount,
                            null,
                            null);
        }

        object[] ILinqDelegateDatasetProcessor.StaticLinq2DWithParameters(
            string assemblyFile,
            string tableName,
            object[] TwoDDataset,
            int inputTwoDDatasetColumnCount,
            out int outputTwoDDatasetColumnCount,
            string[] parameterNames,
            object[] parameterValues)
        {
            object[][] innerDataset = OneDDatasetToTwoDDataset(TwoDDataset, inputTwoDDatasetColumnCount);
            
            object[][] returnedDataset = this.DoStaticLinq2D(assemblyFile, tableName, innerDataset, parameterNames, parameterValues);

            object[] resultingTwoDDataset = this.TwoDDatasetToOneDDataset(returnedDataset, out outputTwoDDatasetColumnCount);

            return resultingTwoDDataset;
        }

        private object[][] DoStaticLinq2D(string assemblyFile, string tableName, object[][] data, string[] parameterNames, object[] parameterValues)
        {
            try
            {
                LinqObjectMethod linqObjectMethod = new LinqObjectMethod();
                PrecompiledLinqAssemblyInfo precompiledLinqAssemblyInfo;

                lock(this.PrecompiledLinqAssemblies)
                {
                    // This first lock gets or creates the cache entry for this path. The file
                    // existence check below runs on every call, so a deleted file fails even when
                    // a cached object exists.
                    if(!PrecompiledLinqAssemblies.ContainsKey(assemblyFile))
                    {
                        precompiledLinqAssemblyInfo.AssemblyFileName = assemblyFile;
                        precompiledLinqAssemblyInfo.LinqClass = new Dictionary<string, LinqObjectMethod>();
                        PrecompiledLinqAssemblies.Add(assemblyFile, precompiledLinqAssemblyInfo);
                    }
                    else
                    {
                        precompiledLinqAssemblyInfo = PrecompiledLinqAssemblies[assemblyFile];
                    }
                }

                //
                // Get file info, and verify the file exists
                //
                if(!File.Exists(precompiledLinqAssemblyInfo.AssemblyFileName))
                {
                    throw new FileNotFoundException(string.Format(@"File not found: ""{0}""", precompiledLinqAssemblyInfo.AssemblyFileName));
                }

                //
                // build the full name of the class
                //
                string linqClassName = "Quest.Spotlight.LinqDelegate." + tableName;

                // Created before the method lookup because its type is part of the Execute
                // signature searched for; it is filled after the lookup.
                Dictionary<string, object> parameters = new Dictionary<string, object>();

                //
                // Now get the object and method to execute.
                // Do this under the protection of a lock to ensure thread-safety,
                // and don't invoke the method until we're outside of the lock so that
                // all threads can  execute this dynmaically created method simultaneously.
                //
                lock(this.PrecompiledLinqAssemblies)
                {
                    if(precompiledLinqAssemblyInfo.LinqClass.Keys.Contains(linqClassName))
                    {
                        linqObjectMethod = precompiledLinqAssemblyInfo.LinqClass[linqClassName];
                    }
                    else
                    {
                        // The resolve handler is attached only while the instance is created.
                        // During that time, dependencies of the prebuilt assembly that the runtime
                        // cannot otherwise find are loaded from that assembly's folder. The lock
                        // keeps another thread from changing assemblyFileNameBeingResolved in the
                        // meantime.
                        AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(CurrentDomain_AssemblyResolve);
                        try
                        {
                            this.assemblyFileNameBeingResolved = assemblyFile;

                            //
                            // Create the object
                            //
                            linqObjectMethod.LinqTable = AppDomain.CurrentDomain.CreateInstanceFromAndUnwrap(precompiledLinqAssemblyInfo.AssemblyFileName, linqClassName);
                            if(linqObjectMethod.LinqTable == null)
                            {
                                throw new ApplicationException(string.Format(@"Unable to create an instance of class ""{0}"" from the assembly ""{1}"". ", linqClassName, precompiledLinqAssemblyInfo.AssemblyFileName));
                            }
                            //
                            // Find the method
                            //
                            linqObjectMethod.ExecuteMethod = linqObjectMethod.LinqTable.GetType().GetMethod(LinqDelegateConstants.Linq2DTo2D_MethodName, new Type[]{data.GetType(), parameters.GetType()});
                            if(linqObjectMethod.ExecuteMethod == null)
                            {
                                throw new ApplicationException(string.Format(@"Unable to find the method (with appropriate parameters) named ""{0}"" in the class ""{1}"" of the assembly ""{2}"". ", LinqDelegateConstants.Linq2DTo2D_MethodName, linqClassName, precompiledLinqAssemblyInfo.AssemblyFileName));
                            }
                            // The entry is cached only after both the instance and the method were
                            // found, so a failed creation is attempted again on the next call.
                            precompiledLinqAssemblyInfo.LinqClass[linqClassName] = linqObjectMethod;
                        }
                        finally
                        {
                            this.assemblyFileNameBeingResolved = "";
                            // Delegates compare by target and method, so a new delegate for the
                            // same handler removes the one added above.
                            AppDomain.CurrentDomain.AssemblyResolve -= new ResolveEventHandler(CurrentDomain_AssemblyResolve);
                        }
                    }
                }

                object[][] resultDataset;
                object result;
                try
                {
                    // Any of these throws: lengths that differ, a duplicate name, or null values
                    // alongside non-null names. The general catch below wraps each of them in an
                    // ApplicationException.
                    if(parameterNames != null)
                    {
                        if(parameterNames.Length != parameterValues.Length)
                        {
                            throw new System.ArgumentException(@"The arguments parameterNames and parameterValues must contain the same number of elements.");
                        }

                        for(int i = 0; i < parameterNames.Length; i++)
                        {
                            parameters.Add(parameterNames[i], parameterValues[i]);
                        }
                    }

                    // Invoked outside the lock so several threads can run Execute at once on the
                    // same cached instance.
                    result = linqObjectMethod.ExecuteMethod.Invoke(linqObjectMethod.LinqTable, new object[]{data, parameters});
                    // A result that is not object[][] throws InvalidCastException, which the
                    // general catch handles.
                    resultDataset = (object[][])result;
                }
                catch(TargetInvocationException)
                {
                    //
                    // Remove it, it was probably deleted and a new one created to replace it
                    //
                    lock(this.PrecompiledLinqAssemblies)
                    {
                        // The failing entry is dropped, so the next attempt creates a new instance
                        // and looks up the method again.
                        precompiledLinqAssemblyInfo.LinqClass.Remove(linqClassName);
                    }

                    StackTrace stackTrace = new StackTrace(true);
                    // Frame 1 is the caller. If the caller is not this method, this is the first
                    // attempt, and the call is retried once by recursion. In the retry the caller
                    // is this method, so a second failure is rethrown. That rethrow skips the
                    // catch(Exception) below and reaches the outer handler.
                    if(!stackTrace.GetFrame(1).GetMethod().Equals(MethodBase.GetCurrentMethod()))
                    {
                        //
                        // Try again if we haven't tried yet
                        //
                        resultDataset = this.DoStaticLinq2D(assemblyFile, tableName, data, parameterNames, parameterValues);
                    }
                    else
                    {
                        throw;
                    }
                }
                catch(Exception ex)
                {
                    throw new ApplicationException(string.Format(@"An error occurred during the ""{0}"" method of {1}", LinqDelegateConstants.Linq2DTo2D_MethodName, linqClassName),ex);
                }

                return resultDataset;
            }
            catch(Exception ex)
            {
                //Unwind nested exception msgs, to display full nested chains.
                string msg = string.Format("{0} :\r\n", ex.GetType().Name);
                // Uses the same flattening as DoDynamicLinq2D. A failure from the recursive retry
                // has already been flattened once by that call and is wrapped again here.
                for(Exception e = ex; e != null; e = e.InnerException)
                {
                    msg += e.Message + "\r\n";
                }
                msg += "\r\nStack Trace:\r\n" + ex.StackTrace;
                throw new ApplicationException(msg);
            }
        }

        Assembly CurrentDomain_AssemblyResolve(Object sender, ResolveEventArgs args)
        {
            string argument = args.Name;
            // Takes the simple name as the part of the display name before the first comma; for
            // example, "Foo, Culture=neutral" gives "Foo". It then loads Foo.dll from the folder
            // of the assembly being created, and LoadFrom throws if that file does not exist.
            string assemblyName = argument.Split(',')[0];

            string directoryPath = Path.GetDirectoryName(this.assemblyFileNameBeingResolved);
            string assemblyFileName = Path.Combine(directoryPath, assemblyName + @".dll");
            return System.Reflection.Assembly.LoadFrom(assemblyFileName);
        }
    }
}
