/*
 * Base for controllers that record and replay tests of database object forms. CreateTest stamps a
 * test with the controller's assembly file name and type name and, when given a form, fills the
 * test's metadata and name from that form. GetController later turns that stored info back into a
 * controller, using a static cache keyed by the info. CreateForm rebuilds the recorded object's
 * TRL under another schema so a subclass can open the form there. The abstract members supply
 * environment setup, comparison and step filling.
 */
using System;
using System.IO;
using System.Reflection;

using Quest.Toad.Db;
using Quest.Toad.Doe.Components;
using Quest.Toad.Memorizing;
using Quest.Toad.Processing.Callbacks;
using Quest.Toad.Trl;
using Quest.Toad.Util;

namespace Quest.Toad.Doe.Testing
{
	public abstract class DoeTestController : IDoeTestController
	{
		#region Control info caching

		/// <summary>
		/// Keyed by DoeTestControllerInfo, whose equality compares assembly and type name, so tests
		/// naming the same controller share one key; FindController is the factory handed to the
		/// cache.
		/// </summary>
		private static readonly ObjectCache<DoeTestControllerInfo, DoeTestController> ms_controllersCache
			= new ObjectCache<DoeTestControllerInfo, DoeTestController>(FindController);

		private static DoeTestController FindController(DoeTestControllerInfo info)
		{
		    Assembly assembly = Global.AssemblyLoader.GetAssembly(info.Assembly, true);
			if (assembly == null)
				throw new FileNotFoundException("Can't find assembly", info.Assembly);
			Type type = assembly.GetType(info.TypeName);

			const BindingFlags eExpectedFlags = BindingFlags.Static | BindingFlags.Public | BindingFlags.GetProperty;
			PropertyInfo instanceProperty = type.GetProperty("Instance", eExpectedFlags);
			// A public static Instance property lets a controller be a singleton whose value is
			// returned as is; otherwise a new object is built with the parameterless constructor.
			if (instanceProperty != null)
				return (DoeTestController)instanceProperty.GetValue(null, null);
			else
				return (DoeTestController)Activator.CreateInstance(type); // will throw exception if default constructor does not exist
		}

		public static DoeTestController GetController(DoeTestControllerInfo info)
		{
			return ms_controllersCache.GetValue(info);
		}

		#endregion

	    #region Virtual and abstract methods

		public abstract string GetDDLScript(ICallBack callback, IConnection connection, string changeScript, DoeTestMetadata metadata);

	    public virtual bool CheckConnection(DoeTest test, IConnection connection)
	    {
	        return true;
	    }

        protected internal virtual void ViewChanges(ICallBack callback, IConnection connection, DoeTest test)
        {
            throw new NotSupportedException();
        }

        internal void CompareChanges(ICallBack callback, DoeTest test, string actualScript, IConnection connection, string schema)
        {
            CompareChangesInternal(callback, test, actualScript, connection, schema);
        }

	    protected internal abstract string CreateEnvironment(ICallBack callback, DoeTest test, IConnection connection);

        protected internal abstract void ClearEnvironments(ICallBack callback, IConnection connection, params string[] schemas);

        protected internal abstract void CompareChangesInternal(ICallBack callback, DoeTest test, string actualScript, IConnection connection, string baseSchema);

        protected internal abstract void FillSteps(ICallBack callback, IDoeFormTesting form, DoeTest test);

	    /// <summary>
	    /// Reports whether ViewChanges may be called; the default false pairs with the default
	    /// ViewChanges, which throws NotSupportedException.
	    /// </summary>
	    protected internal virtual bool ViewChangesSupported
	    {
	        get { return false; }
	    }

	    protected abstract DoeTest CreateTestInternal();

	    protected abstract IDoeFormTesting CreateFormInternal(DoeTest test, ITrl trl);

	    #endregion

        internal void FillMetadata(DoeTest test, IDoeFormTesting form)
        {
            test.Metadata.ProviderType = form.Connection.Provider.Type;
            test.Metadata.ActionType = form.ActionType;
            test.Metadata.OriginalTrl = form.Trl.Location;
            ITrl objectTrl;
            // The object under test depends on the action: for Create and CreateLike it comes from
            // the form's GetObjectTrl, for Alter and Drop it is the form's own TRL, and any other
            // action type throws.
            switch (form.ActionType)
            {
                case EnumActionType.Create:
                case EnumActionType.CreateLike:
                    objectTrl = form.GetObjectTrl();
                    break;
                case EnumActionType.Alter:
                case EnumActionType.Drop:
                    objectTrl = form.Trl;
                    break;
                default:
                    throw new ApplicationException("Wrong logical branch.");
            }
            test.Metadata.ObjectTrl = objectTrl.Location;
            test.Name = GetTestName(objectTrl, test.Metadata);
        }

        internal IDoeFormTesting CreateForm(DoeTest test, IConnection connection, string schema)
        {
            TrlParser originalTrlParser = new TrlParser(test.Metadata.OriginalTrl);
            // Starts from the connection's schema TRL and copies the object name, type and extra
            // parts of the recorded TRL into it, replacing only the schema, so the same object is
            // addressed under the given schema on this connection.
            TrlParser schemaTrlParser = new TrlParser(connection.SchemaTrl)
                {
                    DatabaseObject = originalTrlParser.DatabaseObject,
                    Schema = schema,
                    Type = originalTrlParser.Type,
                    Extra = originalTrlParser.Extra
                };

            ITrl objectTrl = connection.Scheme.ImplementTrl(schemaTrlParser.Trl, connection);

            return CreateFormInternal(test, objectTrl);
        }

        public virtual DoeTestStepsVisualizer CreateStepsVisualizer()
        {
            return null;
        }

        public virtual DoeTestOptionsEditor CreateTestOptionsEditor()
        {
            return null;
        }

        public DoeTest CreateTest(IDoeFormTesting form = null)
        {
            DoeTest test = CreateTestInternal();
            test.SetControllerInfo(GetControllerInfo());
            if (form != null)
                FillMetadata(test, form);
            return test;
        }

        protected virtual string GetTestName(ITrl objTrl, DoeTestMetadata metadata)
        {
            // For example, provider P, action Alter, object type T and display name X give
            // TestDoeForm_P_Alter_T_X.
            return string.Format("TestDoeForm_{0}_{1}_{2}_{3}",
                                 objTrl.Connection.Provider.Type,
                                 metadata.ActionType,
                                 objTrl.Parser.Type,
                                 objTrl.DisplayName());
        }

        private DoeTestControllerInfo GetControllerInfo()
        {
            Type type = GetType();
            // CodeBase is an escaped file URI, so a path ending in My%20Tests.dll yields the file
            // name My Tests.dll, which FindController later resolves through the assembly loader.
            string codeBase = type.Assembly.CodeBase;
            UriBuilder uri = new UriBuilder(codeBase);
            string dllPath = System.Uri.UnescapeDataString(uri.Path);

            return new DoeTestControllerInfo
                       {
                           Assembly = Path.GetFileName(dllPath),
                           TypeName = type.FullName,
                       };
        }
	}
}
