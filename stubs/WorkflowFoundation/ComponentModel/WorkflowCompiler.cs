// Stand-in for Windows Workflow Foundation 3 (System.Workflow.ComponentModel.Compiler): the markup
// compiler. For a .xoml with x:Class it makes, in memory, that class derived from the markup's
// root type, whose constructor loads the markup's properties and children onto the instance
// (no C# is generated: the markup carries no code). Type providers resolve types by name.
using System.CodeDom;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Reflection.Emit;
using System.Workflow.ComponentModel.Serialization;
using System.Xml.Linq;

namespace System.Workflow.ComponentModel.Compiler
{
    public interface ITypeProvider
    {
        Type GetType(string name);
        Type GetType(string name, bool throwOnError);
    }

    public class TypeProvider : ITypeProvider, IServiceProvider
    {
        readonly IServiceProvider serviceProvider;
        readonly List<Assembly> assemblies = new List<Assembly>();
        readonly List<CodeCompileUnit> units = new List<CodeCompileUnit>();

        public TypeProvider(IServiceProvider serviceProvider) { this.serviceProvider = serviceProvider; }

        public void AddAssemblyReference(string path)
        {
            if (File.Exists(path)) assemblies.Add(Assembly.LoadFrom(path));
        }

        public void AddAssembly(Assembly assembly) => assemblies.Add(assembly);

        /// <summary>
        /// GetType never consults the compile units kept here, whereas the real TypeProvider also
        /// resolves the types declared in added code compile units.
        /// </summary>
        public void AddCodeCompileUnit(CodeCompileUnit codeCompileUnit) => units.Add(codeCompileUnit);

        public void RemoveCodeCompileUnit(CodeCompileUnit codeCompileUnit) => units.Remove(codeCompileUnit);

        public Type GetType(string name) => GetType(name, false);

        public Type GetType(string name, bool throwOnError)
        {
            var type = Type.GetType(name);
            foreach (var asm in assemblies)
                type = type ?? asm.GetType(name);
            foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
                type = type ?? asm.GetType(name);
            if (type == null && throwOnError) throw new TypeLoadException(name);
            return type;
        }

        public object GetService(Type serviceType) => serviceProvider?.GetService(serviceType);
    }

    public sealed class WorkflowCompilerParameters : CompilerParameters
    {
        public WorkflowCompilerParameters() { }
        /// <summary>
        /// Compile never reads LanguageToUse here, since it generates no code; Windows Workflow
        /// Foundation 3 uses it to choose C# or Visual Basic code generation.
        /// </summary>
        public string LanguageToUse { get; set; } = "CSharp";
    }

    public sealed class WorkflowCompilerResults : CompilerResults
    {
        internal WorkflowCompilerResults() : base(new TempFileCollection()) { }
    }

    public sealed class WorkflowCompiler
    {
        static int count;

        public WorkflowCompiler() { }

        /// <summary>
        /// This stub parses every file as markup and always returns an in-memory dynamic assembly,
        /// ignoring settings such as OutputAssembly. The real compiler also accepts C# or Visual
        /// Basic code files alongside the markup and honours the output settings.
        /// </summary>
        public WorkflowCompilerResults Compile(WorkflowCompilerParameters parameters, params string[] files)
        {
            var results = new WorkflowCompilerResults();
            var references = new string[parameters.ReferencedAssemblies.Count];
            parameters.ReferencedAssemblies.CopyTo(references, 0);
            var module = AssemblyBuilder.DefineDynamicAssembly(new AssemblyName("WorkflowMarkup" + ++count), AssemblyBuilderAccess.Run)
                .DefineDynamicModule("WorkflowMarkup" + count);
            var load = typeof(WorkflowMarkupSerializer).GetMethod("LoadInto");
            foreach (var file in files)
            {
                try
                {
                    var markup = File.ReadAllText(file);
                    var root = XElement.Parse(markup);
                    var xclass = root.Attribute(XName.Get("Class", WorkflowMarkupSerializer.XamlNamespace));
                    if (xclass == null)
                    {
                        results.Errors.Add(new CompilerError(file, 1, 1, "WF1", "The markup names no x:Class to compile."));
                        continue;
                    }
                    var baseType = WorkflowMarkupSerializer.ResolveType(root.Name, references);
                    var tb = module.DefineType(xclass.Value, TypeAttributes.Public | TypeAttributes.Class, baseType);
                    var il = tb.DefineConstructor(MethodAttributes.Public, CallingConventions.Standard, Type.EmptyTypes).GetILGenerator();
                    il.Emit(OpCodes.Ldarg_0);
                    il.Emit(OpCodes.Call, baseType.GetConstructor(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, Type.EmptyTypes, null));
                    il.Emit(OpCodes.Ldarg_0);
                    il.Emit(OpCodes.Ldstr, markup);
                    il.Emit(OpCodes.Ldnull);
                    il.Emit(OpCodes.Call, load);
                    il.Emit(OpCodes.Ret);
                    tb.CreateType();
                    // The markup must load: its errors are build errors, as the compiler's are.
                    var probe = (Activity)Activator.CreateInstance(baseType);
                    WorkflowMarkupSerializer.LoadInto(probe, markup, references);
                }
                catch (Exception ex)
                {
                    var inner = ex is TargetInvocationException && ex.InnerException != null ? ex.InnerException : ex;
                    results.Errors.Add(new CompilerError(file, 1, 1, "WF2", inner.Message));
                }
            }
            if (!results.Errors.HasErrors) results.CompiledAssembly = module.Assembly;
            return results;
        }
    }
}
