/*
 * Fills the static delegate hooks of PluginImplementation with lambdas that call into the core:
 * global state, settings, editors, connections, notifications and help. Every hook takes an object
 * array and casts each position directly, so callers must pass arguments in the order each lambda
 * reads them. Optional trailing arguments are read through Arg, which yields null when they are
 * absent. Hookup must run before plug-ins use these hooks, and only its first call has an effect.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Threading;
using Quest.Toad.ConnectionManager;
using Quest.Toad.DatabaseBrowser;
using Quest.Toad.Db;
using Quest.Toad.Editor;
using Quest.Toad.Gui;
using Quest.Toad.Gui.Confirmations;
using Quest.Toad.Grouping;
using Quest.Toad.Help;
using Quest.Toad.Loading;
using Quest.Toad.Notification;
using Quest.Toad.ObjectDetails;
using Quest.Toad.Plugin;
using Quest.Toad.Trl;

namespace Quest.Toad.Util
{
	/// <summary>
	/// Connects the plug-in interface (Plugin, whose calls go through the hooks of
	/// PluginImplementation) to the core that implements them.
	/// </summary>
	public static class PluginHookup
	{
		/// <summary>
		/// Set by the first Hookup call; every later call returns at once.
		/// </summary>
		private static bool done;

		private static object Arg(object[] pars, int index)
		{
			// With two arguments, index 2 gives null instead of throwing, and a null array gives
			// null for every index.
			return pars != null && pars.Length > index ? pars[index] : null;
		}

		/// <summary>
		/// Assigns every hook; later calls do nothing.
		/// </summary>
		public static void Hookup()
		{
			if (done)
				return;
			done = true;

			PluginImplementation.MainFormFetch = pars => Global.MainForm;
			PluginImplementation.GetStringFetch = pars =>
				Global.GetString((Type)pars[0], (string)pars[1], (object[])Arg(pars, 2) ?? new object[0]);
			PluginImplementation.SaveFileFetch = pars => Global.MainForm.SaveFile((DocumentForm)pars[0]);
			PluginImplementation.CurrentConnectionFetch = pars =>
			{
				// Acts as both getter and setter: with no arguments it returns the current
				// connection, and with one argument it sets that connection and returns null.
				if (pars == null || pars.Length == 0)
					return Global.CurrentConnection;
				Global.CurrentConnection = (Connection)pars[0];
				return null;
			};
			PluginImplementation.AddNotificationSubscriberFetch = pars => { NotificationManager.AddSubscriber(pars[0]); return null; };
			PluginImplementation.RemoveNotificationSubscriberFetch = pars => { NotificationManager.RemoveSubscriber(pars[0]); return null; };
			PluginImplementation.ApplicationDataDirectoryFetch = pars => Global.ApplicationDataDirectory;
			PluginImplementation.ApplicationDirectoryFetch = pars => Global.ApplicationDirectory;
			// Version control finds its templates and keeps its data in the program's folders, already
			// while the saved settings are read at start.
			Quest.VersionControl.Common.Util.ApplicationDirectoryCallback = () => Global.ApplicationDirectory;
			Quest.VersionControl.Common.Util.ApplicationDataDirectoryCallback = () => Global.ApplicationDataDirectory;
			PluginImplementation.ApplicationTitleFetch = pars => Global.ApplicationTitle;
			PluginImplementation.LoadAssemblyFetch = pars => Global.AssemblyLoader.LoadAssembly((string)pars[0], (bool)pars[1]);
			PluginImplementation.ModuleSettingsFetch = pars =>
			{
				Type type = (Type)Arg(pars, 0);
				// Without a type the whole settings object is returned; with a type, only that
				// module's settings.
				return type == null ? (object)Global.Settings : Global.Settings.GetModuleSettings(type);
			};
			PluginImplementation.SaveModuleSettingsFetch = pars => { Global.Settings.SaveModuleSettings((Type)pars[0]); return null; };
			PluginImplementation.OpenScriptInEditorFetch = pars =>
			{
				// Only the script text is required; the connection, schema and caption are applied
				// only when given and not empty.
				EditorForm editor = EditorForm.NewEditorForm((string)pars[0]);
				Connection connection = Arg(pars, 1) as Connection;
				if (connection != null)
					editor.SetConnection(connection);
				string schema = Arg(pars, 2) as string;
				if (!string.IsNullOrEmpty(schema))
					editor.SelectedDatabase = schema;
				string caption = Arg(pars, 3) as string;
				if (!string.IsNullOrEmpty(caption))
					editor.Text = caption;
				return editor;
			};
			PluginImplementation.FocusTrlInObjectPaletteFetch = pars =>
			{
				// The palette is used only when GetToolWin returns an ObjectPaletteControl;
				// otherwise nothing is focused.
				ObjectPaletteControl palette = Global.MainForm.GetToolWin(typeof(ObjectPaletteControl), true) as ObjectPaletteControl;
				if (palette != null)
					palette.SetActiveTrl((ITrl)pars[0]);
				return null;
			};
			PluginImplementation.ShowTrlInObjectDetailsFetch = pars => { ObjectDetailsControl.ShowTrl((ITrl)pars[0]); return null; };
			PluginImplementation.ExecuteScriptFetch = pars =>
				new ScriptEngine((IConnection)pars[0], (IDbConnection)pars[1]).ExecuteScript((string)pars[2], (object[])Arg(pars, 3) ?? new object[0]);
			PluginImplementation.ExecuteScriptBackgroundFetch = pars =>
			{
				new ScriptEngine((IConnection)pars[0], (ConnectionType)pars[1]).BackgroundExecuteScript((string)pars[2]);
				return null;
			};
			PluginImplementation.ConnectionsFetch = pars => (IConnection[])Global.Connections.ToArray();
			PluginImplementation.AvailableConnectionsFetch = pars =>
			{
				List<IConnectMediator> mediators = new List<IConnectMediator>();
				// The predicate accepts every node; groups and nodes without connect options are
				// filtered out in the loop.
				foreach (Node node in Global.ConnHierarchy.FindAll<object>(null, (mediator, input) => true))
				{
					if (!node.IsGroup && node.ConnectOptions != null)
						mediators.Add(node.ConnectOptions);
				}
				return mediators.ToArray();
			};
			PluginImplementation.CreateConnectionMediatorFetch = pars =>
				ConnectMediator.CreateInstance(Provider.GetConnectMediatorType((string)pars[0]));
			PluginImplementation.OpenConnectionFetch = pars => Provider.Connect((ConnectMediator)pars[0]);
			PluginImplementation.EncryptFetch = pars =>
				pars.Length > 1 ? Encryption.Encrypt((string)pars[0], (string)pars[1]) : Encryption.Encrypt((string)pars[0]);
			PluginImplementation.DecryptFetch = pars =>
				pars.Length > 1 ? Encryption.Decrypt((string)pars[0], (string)pars[1]) : Encryption.Decrypt((string)pars[0]);
			PluginImplementation.ExceptionFetch = pars => { NotificationManager.Exception(pars[0], (Exception)pars[1]); return null; };
			PluginImplementation.ShowHelpTopicFetch = pars =>
			{
				string topic = (string)pars[0];
				string helpFile = (string)Arg(pars, 1);
				// With three arguments the flag is passed through; with two, the file overload is
				// used unless the file is null; with one, only the topic is shown.
				if (pars.Length > 2)
					HelpSystem.ShowTopic(topic, helpFile, (bool)pars[2]);
				else if (helpFile != null)
					HelpSystem.ShowTopic(topic, helpFile);
				else
					HelpSystem.ShowTopic(topic);
				return null;
			};
			PluginImplementation.InitSqlFetch = pars => { AssemblyInit.WaitForSql(); return null; };
			PluginImplementation.SendOutputFetch = pars =>
			{
				NotificationManager.SendOutput(pars[0], (Image)pars[1], (OutputEventArgs.OutputCategory)pars[2], (string)pars[3],
					(string)pars[4], (OutputLinkHandler)pars[5], pars[6]);
				return null;
			};
			PluginImplementation.GetObjectListTrlsFetch = pars =>
			{
				ITrlList list = pars[0] as ITrlList;
				return list == null ? new TrlCollection() : list.GetTrls();
			};
			PluginImplementation.LicensedProvidersFetch = pars => Global.LicensedProviders;
			PluginImplementation.CurrentDocumentEventFetch = pars =>
			{
				CurrentDocumentChangedHandler handler = (CurrentDocumentChangedHandler)pars[1];
				// True subscribes the handler to the document-changed event, and false
				// unsubscribes it.
				if ((bool)pars[0])
					NotificationManager.CurrentDocumentChangedEvent += handler;
				else
					NotificationManager.CurrentDocumentChangedEvent -= handler;
				return null;
			};
			PluginImplementation.CreateThreadFetch = pars =>
			{
				// The start delegate's type picks the Thread constructor; any other type fails on
				// the ThreadStart cast.
				Thread thread = pars[0] is ParameterizedThreadStart
					? new Thread((ParameterizedThreadStart)pars[0])
					: new Thread((ThreadStart)pars[0]);
				// Background threads work with the culture of the user interface.
				thread.CurrentCulture = Thread.CurrentThread.CurrentCulture;
				thread.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;
				// Background threads do not keep the process alive once the last foreground thread
				// ends.
				thread.IsBackground = true;
				return thread;
			};
			// A missing second argument passes null as the argument array.
			PluginImplementation.Invoke = pars => Global.Invoke((Delegate)pars[0], (object[])Arg(pars, 1));
			PluginImplementation.ConfirmationShow = (text, parameters) => Gui.Confirmations.ConfirmationForm.Show(text, parameters);
		}
	}
}
