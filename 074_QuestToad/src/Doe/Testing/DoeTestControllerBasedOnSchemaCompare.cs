/*
 * Specializes the test controller so that environment creation, comparison, change viewing,
 * cleanup and DDL generation are delegated to a schema compare plugin bound by reflection. The
 * nested SchemaModelEngine loads the plugin assembly in its static constructor and resolves the
 * plugin type's constructor and methods by exact parameter types. It then creates a single engine
 * object that every call is invoked on. The overrides here are sealed and pass the test's
 * BaseScript and ChangeScript through. Subclasses still supply test creation, form creation and
 * step filling.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

using Quest.Toad.Db;
using Quest.Toad.Doe.Components;
using Quest.Toad.Processing.Callbacks;
using Quest.Toad.Trl;
using Quest.Toad.Util;

namespace Quest.Toad.Doe.Testing
{
    public abstract class DoeTestControllerBasedOnSchemaCompare : DoeTestController
    {
		public sealed class SchemaModelEngine
		{
			private const string DllName = "Quest.Schema.Common.ComparePlugin.dll";

			public static readonly SchemaModelEngine Instance;

			static SchemaModelEngine()
			{
			    Assembly assembly = Global.AssemblyLoader.GetAssembly(DllName, true);
				// A missing plugin assembly makes the static constructor throw, which the runtime
				// reports as TypeInitializationException on the first use of SchemaModelEngine,
				// and the type stays unusable afterwards.
				if (assembly == null)
					throw new FileNotFoundException("Schema Compare module not found", DllName);
				Type type = assembly.GetType("Quest.Schema.Common.ComparePlugin.SchemaModelEngine");

				ms_engineTypeConstructor = type.GetConstructor(Type.EmptyTypes);
				// Each lookup matches only a public method whose parameter types equal the listed
				// array exactly, so the plugin's signatures and these lists must change together.
				ms_getScriptsMethod = type.GetMethod("GetScripts", new[] { typeof(IList<ITrl>) });
				ms_getDDLScriptWithDependsMethod = type.GetMethod("GetDDLScriptWithDepends", new[] { typeof(ICallBack), typeof(IConnection), typeof(string), typeof(bool), typeof(ITrl[]) });
				ms_viewChangesMethod = type.GetMethod("ViewChanges", new[] { typeof(ICallBack), typeof(IConnection), typeof(string), typeof(string) });
				ms_clearEnvironmentsMethod = type.GetMethod("ClearTestEnvironments", new[] { typeof(ICallBack), typeof(IConnection), typeof(string[]) });
				ms_createEnvironmentMethod = type.GetMethod("CreateEnvironment", new[] { typeof(ICallBack), typeof(IConnection), typeof(string) });
				ms_compareChangesMethod = type.GetMethod("CompareChanges", new[] { typeof(ICallBack), typeof(string), typeof(string), typeof(string), typeof(IConnection), typeof(string) });
				ms_checkConnectionMethod = type.GetMethod("CheckConnection", new[] { typeof(IConnection), typeof(string) });
			    ms_getConditionsNamesMethod = type.GetMethod("GetConditionsNames", new[] {typeof (string)});
				// Instance is created last because the private constructor relies on
				// ms_engineTypeConstructor having been resolved above.
				Instance = new SchemaModelEngine();
			}

			private readonly object _engine;
			private SchemaModelEngine()
			{
				// This one plugin engine object backs Instance and receives every reflected call.
				_engine = ms_engineTypeConstructor.Invoke(new object[0]) ;
			}

			internal IDictionary<ITrl, string> GetScripts(IList<ITrl> trls)
			{
				// Calls through MethodInfo.Invoke wrap any exception thrown by the plugin in
				// TargetInvocationException, and results are cast back from object.
				return (IDictionary<ITrl, string>)ms_getScriptsMethod.Invoke(_engine, new object[] { trls });
			}

			public string GetDDLScriptWithDepends(ICallBack callback, IConnection connection, string changeScript, bool isCreate, params ITrl[] selectedObjects)
			{
				return (string)ms_getDDLScriptWithDependsMethod.Invoke(_engine, new object[] { callback, connection, changeScript, isCreate, selectedObjects });
			}

			public void ViewChanges(IConnection connection, string baseScript, string changeScript)
			{
				// Convenience overload that supplies a fresh CallBack, since the callback overload
				// rejects null.
				ViewChanges(new CallBack(), connection, baseScript, changeScript);
			}

			public void ViewChanges(ICallBack callback, IConnection connection, string baseScript, string changeScript)
			{
				if (callback == null)
					throw new ArgumentNullException("callback");
				ms_viewChangesMethod.Invoke(_engine, new object[] { callback, connection, baseScript, changeScript });
			}

			public void ClearEnvironments(ICallBack callback, IConnection connection, params string[] schemas)
			{
				ms_clearEnvironmentsMethod.Invoke(_engine, new object[] { callback, connection, schemas });					
			}

			public string CreateEnvironment(ICallBack callback, IConnection connection, string baseScript)
			{
				return (string)ms_createEnvironmentMethod.Invoke(_engine, new object[] { callback, connection, baseScript });					
			}

			public void CompareChanges(ICallBack callback, string baseScript, string changeScript, string actualScript, IConnection connection, string baseSchema)
			{
				ms_compareChangesMethod.Invoke(_engine, new object[] { callback, baseScript, changeScript, actualScript, connection, baseSchema });					
			}

			public bool CheckConnection(IConnection connection, string conditionName)
			{
				// No condition name means no requirement, so the plugin is not consulted.
				if (string.IsNullOrEmpty(conditionName))
					return true;

				return (bool)ms_checkConnectionMethod.Invoke(_engine, new object[] { connection, conditionName });
			}

            public IEnumerable<string> GetConditionsNames(string providerType)
            {
                return (IEnumerable<string>)ms_getConditionsNamesMethod.Invoke(_engine, new object[] { providerType});
            }

			/// <summary>
			/// These are resolved once in the static constructor and shared by all calls; being
			/// readonly, they cannot be rebound.
			/// </summary>
			private static readonly ConstructorInfo ms_engineTypeConstructor;
			private static readonly MethodInfo ms_getScriptsMethod;
			private static readonly MethodInfo ms_getDDLScriptWithDependsMethod;
			private static readonly MethodInfo ms_viewChangesMethod;
			private static readonly MethodInfo ms_clearEnvironmentsMethod;
			private static readonly MethodInfo ms_createEnvironmentMethod;
			private static readonly MethodInfo ms_compareChangesMethod;
			private static readonly MethodInfo ms_checkConnectionMethod;
            private static readonly MethodInfo ms_getConditionsNamesMethod;
		}

        protected internal sealed override void ViewChanges(ICallBack callback, IConnection connection, DoeTest test)
        {
            SchemaModelEngine.Instance.ViewChanges(callback, connection, test.BaseScript, test.ChangeScript);
        }

	    protected internal sealed override string CreateEnvironment(ICallBack callback, DoeTest test, IConnection connection)
	    {
	        // Returns whatever string the plugin's CreateEnvironment produces from the test's base
	        // script.
	        return SchemaModelEngine.Instance.CreateEnvironment(callback, connection, test.BaseScript);

	    }

        protected internal sealed override void CompareChangesInternal(ICallBack callback, DoeTest test, string actualScript, IConnection connection, string baseSchema)
        {
            SchemaModelEngine.Instance.CompareChanges(callback, test.BaseScript, test.ChangeScript, actualScript, connection, baseSchema);
        }

        protected internal sealed override void ClearEnvironments(ICallBack callback, IConnection connection, params string[] schemas)
        {
            SchemaModelEngine.Instance.ClearEnvironments(callback, connection, schemas);
        }

	    /// <summary>
	    /// True here because ViewChanges is routed to the plugin instead of the base class's
	    /// throwing default.
	    /// </summary>
	    protected internal override bool ViewChangesSupported
	    {
	        get { return true; }
	    }

	    public override string GetDDLScript(ICallBack callback, IConnection connection, string changeScript, DoeTestMetadata metadata)
        {
            // isCreate is true only for Create and CreateLike; the stored ObjectTrl location is
            // bound to this connection and passed as the single selected object.
            return SchemaModelEngine.Instance.GetDDLScriptWithDepends(callback, connection, changeScript,
                metadata.ActionType == EnumActionType.Create || metadata.ActionType == EnumActionType.CreateLike, 
                    connection.Scheme.ImplementTrl(metadata.ObjectTrl, connection));
        }
    }
}
