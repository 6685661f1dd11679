/*
 * Supplies the loader with the static initialisers of the MySQL assembly: Trl types, debugger
 * server objects, session and view controls, the connection class and the local-storage tables.
 * Each entry wraps a static Init method in a ThreadStart tagged with a priority, and the InitSteps
 * object carries them to the loader. All steps but one are tagged StaticEnvironment; only the
 * exception wrapper is tagged Finishing. These Init methods register types, editors and SQL, such
 * as the stored query table's CREATE TABLE statement.
 */
using System.Threading;
using Quest.Toad.Loading;
using Quest.Toad.MySQL.Debugger;
using Quest.Toad.MySQL.Debugger.ServerObjects;
using Quest.Toad.MySQL.LocalStorage;
using Quest.Toad.MySQL.Session;
using Quest.Toad.MySQL.Trl;

namespace Quest.Toad.MySQL
{
	internal class MySQLInit:IAssemblyInit
	{
		#region IAssemblyInit Members

		public InitSteps GetInitializationSteps
		{
			get
			{
				// A new array and InitSteps are built on every read of the property. Adding an
				// initialiser means adding an entry here; an Init left out of the list is never
				// called through it. The local-storage entries are listed with ObjectSchemaObject
				// first, the object StoredQueryObject names as its dependency, followed by the
				// table objects and then the local storage provider.
				InitSteps steps=new InitSteps(new IInitStep[]
					{new InitStep(InitPriority.StaticEnvironment,new ThreadStart(VariableListTrl.Init)),
						new InitStep(InitPriority.StaticEnvironment,new ThreadStart(CodeListTrl.Init)),
						new InitStep(InitPriority.StaticEnvironment,new ThreadStart(DebugSetObject.Init)),
						new InitStep(InitPriority.StaticEnvironment,new ThreadStart(DebugTargetObject.Init)),
						new InitStep(InitPriority.StaticEnvironment,new ThreadStart(DebugLogObject.Init)),
						new InitStep(InitPriority.StaticEnvironment,new ThreadStart(MySQLConnection.Init)),
						new InitStep(InitPriority.StaticEnvironment,new ThreadStart(DebugWaitObject.Init)),
						new InitStep(InitPriority.StaticEnvironment,new ThreadStart(CharacterSetListTrl.Init)),
						new InitStep(InitPriority.StaticEnvironment,new ThreadStart(TableInfoTrl.Init)),
						new InitStep(InitPriority.StaticEnvironment, new ThreadStart(DebugEnterObject.Init)),
						new InitStep(InitPriority.StaticEnvironment, new ThreadStart(Dov.ScriptViewControl.Init)),
						new InitStep(InitPriority.StaticEnvironment, new ThreadStart(DebugBreakpointsObject.Init)),
 						new InitStep(InitPriority.StaticEnvironment,new ThreadStart(UserListTrl.Init)),
 						new InitStep(InitPriority.StaticEnvironment,new ThreadStart(TableTypeTrl.Init)),
 						new InitStep(InitPriority.StaticEnvironment,new ThreadStart(DatabaseTrl.Init)),
 						new InitStep(InitPriority.StaticEnvironment,new ThreadStart(IndexSchemaListTrl.Init)),
						new InitStep(InitPriority.StaticEnvironment,new ThreadStart(SessionHeaderControl.Init)),
						new InitStep(InitPriority.StaticEnvironment,new ThreadStart(SessionListTrl.Init)),
 						new InitStep(InitPriority.StaticEnvironment,new ThreadStart(DebugEnableObject.Init)),
 						new InitStep(InitPriority.StaticEnvironment,new ThreadStart(MySQLDebugProvider.Init)),
 						new InitStep(InitPriority.StaticEnvironment,new ThreadStart(SessionControl.Init)),
 						new InitStep(InitPriority.StaticEnvironment,new ThreadStart(DebugDeleteObject.Init)),
 						new InitStep(InitPriority.StaticEnvironment,new ThreadStart(MySQLDebugInstrumentation.Init)),
 						new InitStep(InitPriority.StaticEnvironment,new ThreadStart(Dov.UserAccessViewControl.Init)),
 						new InitStep(InitPriority.StaticEnvironment,new ThreadStart(IndexListTrl.Init)),
 						new InitStep(InitPriority.StaticEnvironment,new ThreadStart(CollationListTrl.Init)),
 						new InitStep(InitPriority.StaticEnvironment,new ThreadStart(DebugTraceObject.Init)),
 						new InitStep(InitPriority.StaticEnvironment,new ThreadStart(HostListTrl.Init)),
						new InitStep(InitPriority.StaticEnvironment,new ThreadStart(BaseTableTrl.Init)),
 						new InitStep(InitPriority.StaticEnvironment,new ThreadStart(DebugLeaveObject.Init)),
 						new InitStep(InitPriority.StaticEnvironment,new ThreadStart(CodeTrl.Init)),
 						new InitStep(InitPriority.StaticEnvironment,new ThreadStart(IndexColumnViewTrl.Init)),
						new InitStep(InitPriority.StaticEnvironment,new ThreadStart(ColumnListTrl.Init)),
						new InitStep(InitPriority.StaticEnvironment,new ThreadStart(QuestDebugSchemaObject.Init)),
 						new InitStep(InitPriority.StaticEnvironment,new ThreadStart(TableListTrl.Init)),
						new InitStep(InitPriority.StaticEnvironment,new ThreadStart(TriggerListTrl.Init)),
 						new InitStep(InitPriority.StaticEnvironment,new ThreadStart(DebugStepInfoObject.Init)),
 						new InitStep(InitPriority.StaticEnvironment,new ThreadStart(DatabaseListTrl.Init)),
 						new InitStep(InitPriority.StaticEnvironment,new ThreadStart(Doe.UserEditForm.Init)),
 						new InitStep(InitPriority.StaticEnvironment,new ThreadStart(Quest.Toad.MySQL.LocalStorage.ObjectSchemaObject.Init)),
						new InitStep(InitPriority.StaticEnvironment,new ThreadStart(Quest.Toad.MySQL.LocalStorage.ObjectTableObject.Init)),
						new InitStep(InitPriority.StaticEnvironment,new ThreadStart(Quest.Toad.MySQL.LocalStorage.DefinitionTableObject.Init)),
						new InitStep(InitPriority.StaticEnvironment,new ThreadStart(Quest.Toad.MySQL.LocalStorage.StoredQueryObject.Init)),
						new InitStep(InitPriority.StaticEnvironment, new ThreadStart(Quest.Toad.MySQL.LocalStorage.StoredQueryColumnsObject.Init)),
						new InitStep(InitPriority.StaticEnvironment,new ThreadStart(Quest.Toad.MySQL.LocalStorage.MySQLLocalStorageProvider.Init)),
						new InitStep(InitPriority.Finishing,new ThreadStart(MySQLExceptionWrapper.Init))
						}
						);
				// Returns the built steps without running any of them; invoking the delegates is
				// left to the caller.
				return steps;
			}
		}
		#endregion
	}
}
