using System;
using Quest.Toad.ConnectionManager;
using Quest.Toad.Db;
using Quest.Toad.Exceptions;
using Quest.Toad.Util;
using Torritix.Common.Communication;

namespace Quest.Toad.ActionManagement.Commands
{
	/// <summary>
	/// Does the commands other programs send (ToadExtCommandService) in the program's window: the
	/// saved connection whose connect string is the one given is connected (or its open connection
	/// reused) and made current, then the command's action runs on it as from the menu.
	/// </summary>
	public sealed class CommandService
	{
		public void StartDBCommand(EnumToadCommandCategories category, EnumToadExtCommands command, string connectionString, string schemaName)
		{
			Global.Invoke(new Action(delegate
			{
				Grouping.Node node = Global.ConnHierarchy.FindOne(connectionString,
					(mediator, connect) => Provider.Instance(mediator.ProviderType).ConnectString(mediator) == connect);
				if (node == null)
					throw new InformationException(Global.GetString(typeof(CommandService), "No saved connection has the connect string {0}", connectionString));
				Connection connection = ConnectionFacade.GetConnection(node.ConnectOptions, false);
				Global.CurrentConnection = connection;
				// The schema is set once the connection is current: the windows told of the change
				// (the object palette) choose a schema of their own list for it.
				connection.LastSchema = schemaName;
				string action = command == EnumToadExtCommands.ShowDatabaseBrowser ? "DatabaseBrowser.ShowDatabaseBrowser"
					: command == EnumToadExtCommands.NewEditor ? "Editor.NewEditor" : null;
				if (action != null)
					ActionManager.GetActionByName(action).Invoker.Invoke(Global.MainForm);
			}));
		}
	}
}
