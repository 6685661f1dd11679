/*
 * Compiles C# source with the CodeDOM C# provider and runs one method of the compiled code inside
 * a temporary AppDomain. Each dynamically built assembly is discarded when that domain is
 * unloaded. ExecuteCSharp creates the domain and obtains a proxy to an AssemblyFactory living in
 * it. It then calls _ExecuteCSharp through that proxy, so both the compile and the reflection call
 * happen in the new domain. The finally block unloads the domain whether or not the call
 * succeeded, and only primitive or serializable results come back across the boundary.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.CodeDom.Compiler;
using Microsoft.CSharp;
using System.IO;

namespace Quest.Spotlight.LinqDelegate
{
   /// <summary>
   /// This AppDomain.CreateInstanceFromAndUnwrap call can only be successful if this class inherits
   ///  from MarshalByRefObject.
   /// </summary>
   public class AssemblyFactory : MarshalByRefObject
   {
       /// <summary>
       /// Selects how the strings passed to CompileCSharp are read: as a single source text, or as
       /// a list of source file paths.
       /// </summary>
       public enum CSharpCompilationType {
           CompileCSharpText,
           CompileCSharpFiles,
       }

      /// <summary>
      /// Reports the name of the domain the instance actually runs in. For a proxy made by
      /// CreateAssemblyFactoryInNewAppDomain this is "NewAppDomain".
      /// </summary>
      public string GetAppdomainFriendlyName()
      {
         return AppDomain.CurrentDomain.FriendlyName;
      }

      public static AssemblyFactory CreateAssemblyFactoryInNewAppDomain(
            string applicationBasePath, string privateBinPath, out AppDomain appDomain)
      {
         AppDomainSetup ads = new AppDomainSetup();     //Setup the AppDomain
         ads.ApplicationBase = applicationBasePath;
         ads.PrivateBinPath  = privateBinPath;          //This will add \bin path
         appDomain = AppDomain.CreateDomain("NewAppDomain", null, ads); //Create the AppDomain

         // The factory assembly is expected as LinqDelegate.dll in the private bin folder under
         // the base path. Checking first turns a missing file into a FileNotFoundException that
         // names the full path.
         string assemblyFileFullName = Path.Combine(Path.Combine(applicationBasePath, privateBinPath), "LinqDelegate.dll");
         if(!File.Exists(assemblyFileFullName))
         {
             throw new System.IO.FileNotFoundException(assemblyFileFullName);
         }

         // Loads the assembly into the new domain and creates the type there. Because the type
         // derives from MarshalByRefObject, what comes back is a proxy, and every instance call on
         // it runs in the new domain.
         object aoInABrandNewAppDomain = 
             appDomain.CreateInstanceFromAndUnwrap(assemblyFileFullName, @"Quest.Spotlight.LinqDelegate.AssemblyFactory");

         return aoInABrandNewAppDomain as  AssemblyFactory;
      }

      public static void ReleaseAssemblyFactoryInNewAppDomain(
                                    ref AppDomain         appDomain, 
                                    ref AssemblyFactory   assemblyFactory)
      {
         // The proxy reference is dropped before unloading, so the caller holds nothing that
         // points into the unloaded domain. The forced collection and the finalizer wait then
         // reclaim what the released objects held.
         assemblyFactory = null;
         AppDomain.Unload(appDomain);
         appDomain = null;

         GC.Collect();
         GC.WaitForPendingFinalizers();
      }

      /// <summary>
      /// Compiles the passed in forms/code into an LinqDelegate assembly
      /// </summary>
      public CompilerResults CompileCSharp(CSharpCompilationType compilationType, string[] cSharp, string[] referencedAssemblyNames)
      {
          // The output is named "DynamicAssembly". In-memory generation leaves no assembly file
          // behind, while keeping temp files keeps the generated source on disk, so the error
          // report in the other overload can read the failing line back from it.
          CompilerParameters options     = new CompilerParameters(referencedAssemblyNames, "DynamicAssembly");
          options.GenerateInMemory       = true;
          options.TempFiles.KeepFiles    = true;
          options.CompilerOptions        = @"/optimize";
          return CompileCSharp(compilationType, cSharp, options);
      }

      public CompilerResults CompileCSharp(CSharpCompilationType compilationType, string[] cSharp, CompilerParameters compilerParameters)
      {
          CompilerResults compilerResults = null;

          Dictionary<string, string> providerOptions = new Dictionary<string, string>();
          // Asks the provider for the 3.5 compiler.
          providerOptions["CompilerVersion"] = "v3.5";
          //Use CSharp compiler to compile the assembly
          using(CSharpCodeProvider cSharpCodeProvider = new CSharpCodeProvider(providerOptions))
          {
              switch(compilationType)
              {
                  case CSharpCompilationType.CompileCSharpText:
                      // Text mode compiles only the first element; any further strings in the
                      // array are ignored.
                      compilerResults = cSharpCodeProvider.CompileAssemblyFromSource(compilerParameters, cSharp[0]);
                      break;
                  case CSharpCompilationType.CompileCSharpFiles:
                      compilerResults = cSharpCodeProvider.CompileAssemblyFromFile(compilerParameters, cSharp);
                      break;
                  default:
                      throw new NotImplementedException(string.Format("compilationType \"{0}\" not supported in {1}.{2}",
                        compilationType.ToString(), (MethodBase.GetCurrentMethod().DeclaringType.FullName), MethodBase.GetCurrentMethod().Name));
              }              
          }

          // Warnings are treated as failures just like errors, so code that compiles with only a
          // warning still throws here.
          if(compilerResults.Errors.HasErrors || compilerResults.Errors.HasWarnings)
          {
             string errorMsgs = "Unable to compile dynamic C#:\r\n";
             foreach(CompilerError compilerError in compilerResults.Errors)
             {
                errorMsgs += compilerError.ToString() + "\r\n";
                if(File.Exists(compilerError.FileName))
                {
                   string[] errorFileLines = File.ReadAllLines(compilerError.FileName);
                   errorMsgs += errorFileLines[ compilerError.Line - 1] + "\r\n";
                }
             }
             throw new ApplicationException(errorMsgs);
          }

          return compilerResults;
       }

      /// <summary>
      /// This is a facade method which simply calls an instance method (_ExecuteCSharp) in a brand new appdomain.
      /// This is necessary because the assemblies we dynamically create cannot be unloaded in .NET.
      /// So each time we need to re-compile our code to get bug-fixes and changes we need to create
      /// a brand new appdomain. And to get data out of the appdomain the type returned must either be
      /// primitive types or serializable types since the appdomain will return data both across appdomain
      /// and process boundaries.
      /// </summary>
      public static object[][] ExecuteCSharp(
                      string      cSharpCode, 
                      string      methodNameToExecute,
                      Type[]      methodParameterTypes,
                      object[]    methodParameters,
                      string[]    referencedAssemblyNames,
                      string      instanceTypeToCreate,
                      string      applicationBasePath,
                      string      privateBinPath
                      )
      {
         object[][] arrayOfArrays;
         AppDomain newAppDomain = null;
         // The proxy returned here lives in the new domain, so _ExecuteCSharp runs there and the
         // compiled assembly is loaded only into that domain.
         AssemblyFactory assemblyFactoryInNewAppDomain = CreateAssemblyFactoryInNewAppDomain(applicationBasePath, privateBinPath, out newAppDomain);
         try
         {
            arrayOfArrays = assemblyFactoryInNewAppDomain._ExecuteCSharp<object[][]>(
               cSharpCode, 
               methodNameToExecute,
               methodParameterTypes,
               methodParameters,
               referencedAssemblyNames,
               instanceTypeToCreate);
            // A null result from the invoked method becomes an empty array, so callers never
            // receive null.
            if(arrayOfArrays == null)
            {
               arrayOfArrays = new object[0][];
            }

         }
         finally
         {
            // Runs on success and on failure alike, so a compile error or an exception from the
            // invoked method still unloads the domain.
            ReleaseAssemblyFactoryInNewAppDomain(ref newAppDomain, ref assemblyFactoryInNewAppDomain);
         }
         return arrayOfArrays;
      }

      /// <summary>
      /// This instance method is meant to be called in a new appdomain. It will compile the 
      /// passed-in C# code snippet and execute it.
      /// </summary>
      private T _ExecuteCSharp<T>(
         string cSharpCode, 
         string methodNameToExecute,
         Type[] methodParameterTypes,
         object[] methodParameters,
         string[] referencedAssemblyNames, 
         string instanceTypeToCreate)
      {
         T result;
         CompilerResults assemblyCompilerResults = 
            CompileCSharp(CSharpCompilationType.CompileCSharpText, new string[] {cSharpCode}, referencedAssemblyNames);

         // The compiled type is created only when an instance type name is given. An empty name
         // returns default(T), which ExecuteCSharp then turns into an empty array.
         if(assemblyCompilerResults.CompiledAssembly != null &&
            instanceTypeToCreate != string.Empty)
         {
            object instance = assemblyCompilerResults.CompiledAssembly.CreateInstance(instanceTypeToCreate);
            // The method is chosen by name and exact parameter types, so overloads with the same
            // name are told apart by methodParameterTypes.
            MethodInfo method = instance.GetType().GetMethod(methodNameToExecute, methodParameterTypes);
            try
            {
               object resultAsObject = method.Invoke(instance, methodParameters);
               // Both a failure inside the invoked method and a result that cannot be cast to T
               // end in the catch below. That catch wraps them with the method and type names.
               result = (T)resultAsObject;
            }
            catch(Exception ex)
            {
               throw new ApplicationException(string.Format("An error occurred during the " + "\"{0}\"" + " method of " + "{1}", methodNameToExecute, instanceTypeToCreate), ex);
            }
         }
         else
         {
            return default(T);
         }
         return result;
      }
   }
}
