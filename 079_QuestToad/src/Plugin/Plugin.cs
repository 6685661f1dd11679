using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using Quest.Toad.Controls;
using Quest.Toad.Db;
using Quest.Toad.Exceptions;
using Quest.Toad.Gui;
using Quest.Toad.Notification;
using Quest.Toad.Trl;

namespace Quest.Toad.Plugin
{
	/// <summary>
	/// The Plugin class is the main interface towards the Toad application and contains static and shared
	/// properties and methods. This class handles access to common functions and properties in Toad,
	/// such as connection objects, the main form, and other features.
	/// </summary>
	public static class Plugin
	{
		#region Replace & character stuff

		/// <summary>
		/// Group 1 lazily takes the text up to a character that is not '&amp;'. It is followed by a
		/// single '&amp;' and the accelerator character in group 2, which cannot itself be '&amp;'.
		/// Because of the ^ anchor only the first single '&amp;' is matched, and a doubled
		/// "&amp;&amp;" is never taken as an accelerator.
		/// </summary>
		private static Regex replaceAmp = new Regex(@"^(.*?[^\&])?\&([^\&])");

		#endregion

		#region Notification

		/// <summary>
		/// Pairs an OutputHandler with the caller's own tag so that both travel in one Tag object
		/// and can be split again in EmulateDelegate.
		/// </summary>
		private class EncapsulateTag
		{
			public readonly OutputHandler Handler;
			public readonly object Tag;

			public EncapsulateTag(OutputHandler handler, object tag)
			{
				Handler = handler;
				Tag = tag;
			}
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets an instance of the IMainForm object containing the methods of the main Toad interface.
		/// </summary>
		public static IMainForm MainForm
		{
			get
			{
				// The fetch delegates are supplied by the host. Until one is set this returns
				// null, so callers must handle a null main form.
				if (PluginImplementation.MainFormFetch == null)
					return null;
				else
					return (IMainForm) PluginImplementation.MainFormFetch(null);
			}
		}

		/// <summary>
		/// Gets or sets the IConnection currently active in the application. This can be null.
		/// </summary>
		public static IConnection CurrentConnection
		{
			get
			{
				if (PluginImplementation.CurrentConnectionFetch == null)
					return null;
				else
					return (IConnection) PluginImplementation.CurrentConnectionFetch(null);
			}
			// The same fetch delegate serves as the setter. A one-element argument array carries
			// the new connection, while a null array asks for the current one.
			set { PluginImplementation.CurrentConnectionFetch(new object[] {value}); }
		}

		/// <summary>
		/// Gets all active connections open in Toad.
		/// </summary>
		public static IConnection[] Connections
		{
			get { return (IConnection[]) PluginImplementation.ConnectionsFetch(null); }
		}

		/// <summary>
		/// Gets available connection objects.
		/// </summary>
		public static IConnectMediator[] AvailableConnections
		{
			get { return (IConnectMediator[]) PluginImplementation.AvailableConnectionsFetch(null); }
		}

		/// <summary>
		/// Gets a collection of database handlers licensed to the user.
		/// </summary>
		public static StringCollection LicensedProviders
		{
			get { return (StringCollection) PluginImplementation.LicensedProvidersFetch(null); }
		}

		#endregion

		#region Connections

		/// <summary>
		/// Creates a new IConnectMediator instance from the database type given in the parameter.
		/// </summary>
		/// <param name="type">The type of the mediator to create.</param>
		/// <returns>Returns an instance of IConnectMediator or null if the requested mediator is not found.</returns>
		public static IConnectMediator CreateConnectionMediator(string type)
		{
			return (IConnectMediator) PluginImplementation.CreateConnectionMediatorFetch(type);
		}

		/// <summary>
		/// Performs a connection given the connection parameters in the mediator. If the connection is susccessful,
		/// this method will return the new IConnection interface. If the connection could not be established, an
		/// exception is thrown.
		/// </summary>
		/// <param name="mediator">The IConnectMediator instance to be used when opening the connection.</param>
		/// <returns>Returns an IConnection interface if the connection could be established; otherwise an exception is thrown.</returns>
		public static IConnection OpenConnection(IConnectMediator mediator)
		{
			return (IConnection) PluginImplementation.OpenConnectionFetch(mediator);
		}

		#endregion

		/// <summary>
		/// Adds an object as a subscriber and listens for connection management notifications.
		/// </summary>
		/// <param name="obj">The object to add. This object must implement one of the INotifiable... interfaces.</param>
		public static void AddNotificationSubscriber(object obj)
		{
			PluginImplementation.AddNotificationSubscriberFetch(obj);
		}

		/// <summary>
		/// Removes an object as a subscriber from notifications.
		/// </summary>
		/// <param name="obj">The object to remove.</param>
		public static void RemoveNotificationSubscriber(object obj)
		{
			PluginImplementation.RemoveNotificationSubscriberFetch(obj);
		}

		/// <summary>
		/// This method is used to open a document editor. The returned value is a DocumentForm instance, containing
		/// a script editor (QCodeControl). This method can be used to open existing script files or declarations 
		/// from a TRL by passing the corresponding parameters. 
		/// </summary>
		/// <example>
		/// DocumentForm doc = Plugin.OpenScriptInEditor("c:\SomeFile.txt", Plugin.CurrentConnection);
		/// </example>
		/// <param name="script">A script to edit in the editor. This can either be a existing file or contents 
		/// from a TRL file.</param>
		/// <param name="connection">The current connection. If null is given, the current connection in Toad
		/// will be used.</param>
		/// <returns>Returns a document form instance containing a script editor (QCodeControl).</returns>
		public static DocumentForm OpenScriptInEditor(string script, IConnection connection)
		{
			return (DocumentForm) PluginImplementation.OpenScriptInEditorFetch(script, connection);
		}

		/// <summary>
		/// This method is used to open a document editor. The returned value is a DocumentForm instance, containing
		/// a script editor (QCodeControl). This method can be used to open existing script files or declarations 
		/// based on TRL and passing the corresponding parameters.
		/// </summary>
		/// <example>
		/// DocumentForm doc = Plugin.OpenScriptInEditor("c:\SomeFile.txt", Plugin.CurrentConnection);
		/// </example>
		/// <param name="script">A script to edit in the editor. This can either be a existing file or contents from a
		/// with a TRL file.</param>
		/// <param name="connection">The current connection. If null is given, the current connection in Toad
		/// will be used.</param>
		/// <param name="defaultSchema">The default schema to refer to when searching for existing objects.</param>
		/// <returns>Returns a document form instance containing a script editor (QCodeControl).</returns>
		public static DocumentForm OpenScriptInEditor(string script, IConnection connection, string defaultSchema)
		{
			return (DocumentForm) PluginImplementation.OpenScriptInEditorFetch(script, connection, defaultSchema);
		}

		/// <summary>
		/// This method is used to open a document editor. The retured value is a DocumentForm instance, containing
		/// a script editor (QCodeControl). This method can be used to open existing script files or declarations 
		/// based on TRL and passing the corresponding parameters.
		/// </summary>
		/// <example>
		/// DocumentForm doc = Plugin.OpenScriptInEditor("c:\SomeFile.txt", Plugin.CurrentConnection);
		/// </example>
		/// <param name="script">A script to edit in the editor. This can either be a existing file or contents from a
		/// with a TRL file.</param>
		/// <param name="connection">The current connection. If null is given, the current connection in Toad
		/// will be used.</param>
		/// <param name="defaultSchema">The default schema to refer to when searching for existing objects.</param>
		/// <param name="editorCaption">The caption of the document window.</param>
		/// <returns>Returns a document form instance containing a script editor (QCodeControl).</returns>
		public static DocumentForm OpenScriptInEditor(string script, IConnection connection, string defaultSchema,
			string editorCaption)
		{
			return (DocumentForm) PluginImplementation.OpenScriptInEditorFetch(script, connection, defaultSchema,
				editorCaption);
		}

		/// <summary>
		/// Focus a TRL in the Object Palette.
		/// </summary>
		/// <param name="trl"></param>
		public static void FocusTrlInObjectPalette(ITrl trl)
		{
			PluginImplementation.FocusTrlInObjectPaletteFetch(trl);
		}

		/// <summary>
		/// Show a Trl in the details view.
		/// </summary>
		/// <param name="trl">The Trl to show in Object Details</param>
		public static void ShowTrlInObjectDetails(ITrl trl)
		{
			PluginImplementation.ShowTrlInObjectDetailsFetch(trl);
		}

		/// <summary>
		/// This method executes a script and returns the result in the form of a list of CommandResult objects.
		/// Though this method does not perform a SELECT on a data table, but rather performs a PL/SQL style
		/// script, and returns the result. This method is useful when a test script is run in the background
		/// whereas the user is not to be notified by rendering the data in a data grid based on the resultant
		/// data table.
		/// </summary>
		/// <code>
		/// IConnection connection = Plugin.CurrentConnection;
		/// string script = "declare a integer; begin select instance_number into a from v$instance; dbms_output.put_line(a); end;";
		/// List&lt;CommandResult&gt; result = Plugin.ExecuteScript(script, connection);
		/// if (result[0].Exception != null)
		///   // Handle exception
		/// else
		///   // Handle result
		/// </code>
		/// <param name="connection">The IConnection instance on which the script should be executed.</param>
		/// <param name="dbconnection">The IDbConnection instance on which the script should be executed.</param>
		/// <param name="script">The script to execute using the connection. The script cannot perform
		/// fetch operations on a referenced cursor.</param>
		/// <param name="parameters">An array of parameters that needs to be specified if the script
		/// contains bind variables.</param>
		/// <returns>Returns a list of CommandResult objects. Usually this list will only contain one object,
		/// but it may contain multiple command results if the script contains a complete script, with
		/// for example multiple SELECT and INSERT statements.</returns>
		public static List<CommandResult> ExecuteScript(IConnection connection, IDbConnection dbconnection,
			string script, params object[] parameters)
		{
			return (List<CommandResult>) PluginImplementation.ExecuteScriptFetch(connection, dbconnection, script,
				parameters);
		}

		/// <summary>
		/// This method executes a script and returns the result in the form of a list of CommandResult objects.
		/// Though this method does not perform a SELECT on a data table, but rather performs a PL/SQL style
		/// script, and returns the result. This method is useful when a test script is run in the background
		/// whereas the user is not to be notified by rendering the data in a data grid based on the resultant
		/// data table.
		/// </summary>
		/// <code>
		/// IConnection connection = Plugin.CurrentConnection;
		/// string script = "declare a integer; begin select instance_number into a from v$instance; dbms_output.put_line(a); end;";
		/// List&lt;CommandResult&gt; result = Plugin.ExecuteScript(IConnection connection, string script);
		/// if (result[0].Exception != null)
		///   // Handle exception
		/// else
		///   // Handle result
		/// </code>
		/// <param name="connection">The IConnection instance on which the script should be executed.</param>
		/// <param name="connectionType">The IDbConnection instance on which the script should be executed.</param>
		/// <param name="script">The script to execute using the connection. The script cannot perform
		/// fetch operations on a referenced cursor.</param>
		/// <param name="parameters">An array of parameters that needs to be specified if the script
		/// contains bind variables.</param>
		/// <returns>Returns a list of CommandResult objects. Usually this list will only contain one object,
		/// but it may contain multiple command results if the script contains a complete script, with
		/// for example multiple SELECT and INSERT statements.</returns>
		public static List<CommandResult> ExecuteScript(IConnection connection, ConnectionType connectionType,
			string script, params object[] parameters)
		{
			// The database connection is borrowed from the IConnection and must be released even
			// when the script throws, which is why the call sits in try/finally.
			IDbConnection dbConn = connection.Db(connectionType);
			try
			{
				return ExecuteScript(connection, dbConn, script, parameters);
			}
			finally
			{
				connection.Release(dbConn);
			}
		}

		/// <summary>
		/// This method executes a script and returns the result in the form of a list of CommandResult objects.
		/// Though this method does not perform a SELECT on a data table, but rather performs a PL/SQL style
		/// script, and returns the result. This method is useful when a test script is run in the background
		/// whereas the user is not to be notified by rendering the data in a data grid based on the resultant
		/// data table.
		/// </summary>
		/// <code>
		/// IConnection connection = Plugin.CurrentConnection;
		/// string script = "declare a integer; begin select instance_number into a from v$instance; dbms_output.put_line(a); end;";
		/// List&lt;CommandResult&gt; result = Plugin.ExecuteScript(script, connection);
		/// if (result[0].Exception != null)
		///   // Handle exception
		/// else
		///   // Handle result
		/// </code>
		/// <param name="script">The script to execute using the connection. The script cannot perform
		/// fetch operations on a referenced cursor.</param>
		/// <param name="connection">The IConnection instance on which the script should be executed.</param>
		/// <param name="parameters">An array of parameters that needs to be specified if the script
		/// contains bind variables.</param>
		/// <returns>Returns a list of CommandResult objects. Usually this list will only contain one object,
		/// but it may contain multiple command results if the script contains a complete script, with
		/// for example multiple SELECT and INSERT statements.</returns>
		public static List<CommandResult> ExecuteScript(string script, IConnection connection, params object[] parameters)
		{
			// This overload always runs on the Foreground connection type.
			return ExecuteScript(connection, ConnectionType.Foreground, script, parameters);
		}

		/// <summary>
		/// Executes a script in the background. The ExecuteScript() will invoke the query immediately, even if a query
		/// is already in progress; however, ExecuteScriptBackground() adds queries to a queue, which are
		/// executed after the already running query completes. Any running queries can be cancelled by calling
		/// Cancel on the connection object; this will also remove the background query from the queue.
		/// </summary>
		/// <example>
		/// To determine whether the script executed successfully, add a NotificationSubscriber to the Plugin using the
		/// AddNotificationSubscriber method.
		/// 
		///	using Quest.Toad.Notification;
		///	
		///	public class PluginExec : INotifiableConnectionSubscriber
		///	{
		///		public void Connected(IConnection connection, ConnectionType connectionType)
		///		{
		///		}
		///		
		///		public void Disconnected(IConnection connection, ConnectionType connectionType)
		///		{
		///		}
		///		
		///		public void ExecuteResult(IConnection connection, ConnectionType connectionType, System.Collections.Generic.List&lt;CommandResult&gt; commandResult)
		///		{
		///			Plugin.SendOutput(this, OutputEventArgs.OutputCategory.Message, "Executed.");
		///		}
		/// }
		/// </example>
		/// <param name="connection">The IConnection instance on which the script should be executed.</param>
		/// <param name="connectionType">The ConnectionType (either Foreground or Background) on which the script should be executed.</param>
		/// <param name="script">The script to execute using the connection. The script cannot perform
		/// fetch operations on a referenced cursor.</param>
		public static void ExecuteScriptBackground(IConnection connection, ConnectionType connectionType, string script)
		{
			PluginImplementation.ExecuteScriptBackgroundFetch(connection, connectionType, script);
		}

		/// <summary>
		/// Executes a script in the background. The ExecuteScript() will invoke the query immediately, even if a query
		/// is already in progress; however, ExecuteScriptBackground() adds queries to a queue, which are
		/// executed after the already running query completes. Any running queries can be cancelled by calling
		/// Cancel on the connection object; this will also remove the background query from the queue.
		/// </summary>
		/// <example>
		/// To determine whether the script executed successfully, add a NotificationSubscriber to the Plugin using the
		/// AddNotificationSubscriber method.
		/// 
		///	using Quest.Toad.Notification;
		///	
		///	public class PluginExec : INotifiableConnectionSubscriber
		///	{
		///		public void Connected(IConnection connection, ConnectionType connectionType)
		///		{
		///		}
		///		
		///		public void Disconnected(IConnection connection, ConnectionType connectionType)
		///		{
		///		}
		///		
		///		public void ExecuteResult(IConnection connection, ConnectionType connectionType, System.Collections.Generic.List&lt;CommandResult&gt; commandResult)
		///		{
		///			Plugin.SendOutput(this, OutputEventArgs.OutputCategory.Message, "Executed.");
		///		}
		/// }
		/// </example>
		/// <param name="connection">The IConnection instance on which the script should be executed.</param>
		/// <param name="script">The script to execute using the connection. The script cannot perform
		/// fetch operations on a referenced cursor.</param>
		public static void ExecuteScriptBackground(IConnection connection, string script)
		{
			// This overload uses the Long connection type rather than Foreground, so queued
			// scripts do not go through the foreground connection.
			ExecuteScriptBackground(connection, ConnectionType.Long, script);
		}

		/// <summary>
		/// Gets the current active control recursively from the given container control. It will continue to dig
		/// deeper until the active control has been found.
		/// </summary>
		/// <param name="parent">The parent control that represents the starting point</param>
		/// <returns>Returns the current active control.</returns>
		public static Control GetActiveControl(ContainerControl parent)
		{
			Control current = parent;

			// && binds tighter than ||, so the loop continues while the current container has an
			// active control, or while the current control is a TabControl. A TabControl is
			// followed through its SelectedTab, because its selected page is not reached through
			// ActiveControl. A null parent returns null, and a TabControl with no selected tab
			// ends the loop with null.
			while (parent != null && parent.ActiveControl != null || current is TabControl)
			{
				TabControl tabControl = current as TabControl;
				if (tabControl != null)
					current = tabControl.SelectedTab;
				else
					current = parent.ActiveControl;

				parent = current as ContainerControl;
			}
			return current;
		}

		/// <summary>
		/// Gets the path of the data directory for the Toad application. The directory usually
		/// includes the user name logged in, since this directory cannot contain mixed settings
		/// for multiple users.
		/// </summary>
		public static string ApplicationDataDirectory
		{
			get { return (string) PluginImplementation.ApplicationDataDirectoryFetch(null); }
		}

		/// <summary>
		/// Gets the file path of the Toad application.
		/// </summary>
		public static string ApplicationDirectory
		{
			get { return (string) PluginImplementation.ApplicationDirectoryFetch(null); }
		}

		/// <summary>
		/// Gets the full application title.
		/// </summary>
		public static string ApplicationTitle
		{
			get { return (string) PluginImplementation.ApplicationTitleFetch(null); }
		}

		/// <summary>
		/// Removes the accelerator key placement from a string containing an accelerator.
		/// </summary>
		/// <similar>System.Drawing.Design.MenuCommand.Text</similar>
		/// <remarks>
		/// A character preceded by a '&amp;' is returned with that character underlined in menu commands. The '&amp;'
		/// character itself is removed from the text. A '&amp;' preceded by another '&amp;' is not a special character
		/// but a litteral '&amp;' and no character is underlined. Trailing &quot;...&quot; are removed.
		/// </remarks>
		/// <param name="str">string to translate</param>
		/// <returns>Returns the translated string.</returns>
		public static string StripAccelerator(string str)
		{
			// Example: "Save &As..." becomes "Save As" and "A&&B" becomes "A&B". Only the first
			// single '&' is stripped. Doubled ampersands are collapsed only after the regex has
			// run, so they are never mistaken for accelerators.
			string ret = replaceAmp.Replace(str, new MatchEvaluator(StripAmpDelegate));
			ret = ret.Replace("&&", "&");
			// A trailing "..." is removed only once, and only at the very end of the string.
			if (ret.EndsWith("..."))
				ret = ret.Remove(ret.Length - 3, 3);
			return ret;
		}

		/// <summary>
		/// Strips the ampersand
		/// </summary>
		/// <param name="match"></param>
		/// <returns></returns>
		private static string StripAmpDelegate(Match match)
		{
			// When group 1 did not take part in the match (the '&' is the first character), its
			// Value is empty and only the accelerator character is kept.
			return match.Groups[1].Value + match.Groups[2].Value;
		}

		/// <summary>
		/// Loads an assembly.
		/// </summary>
		/// <param name="file">Path and file name of the assembly to load.</param>
		/// <returns>Returns the loaded Assembly.</returns>
		public static Assembly LoadAssembly(string file)
		{
			// Runs the assembly's static constructors by default.
			return (Assembly) PluginImplementation.LoadAssemblyFetch(file, true);
		}

		/// <summary>
		/// Loads an assembly.
		/// </summary>
		/// <param name="file">Path and file name of the assembly to load.</param>
		/// <param name="initialize">True or false if static constructors of the
		/// assembly are to be executed.</param>
		/// <returns>Returns the loaded Assembly.</returns>
		public static Assembly LoadAssembly(string file, bool initialize)
		{
			return (Assembly) PluginImplementation.LoadAssemblyFetch(file, initialize);
		}

		/// <summary>
		/// Gets a value that indicates whether the caller must call Invoke to access the forms main control.
		/// This can happen during initialization for instance.
		/// </summary>
		public static bool InvokeRequired
		{
			get
			{
				IMainForm form = MainForm;
				if (form == null)
					return false;
				Form f = form.GetForm();
				// Created is checked first because there is nothing to marshal to before the
				// form's handle exists. In that case this reports false.
				return (f != null) && f.Created && f.InvokeRequired;
			}
		}

		/// <summary>
		/// Gets a value indicating whether the application is currently in design mode.
		/// </summary>
		public static bool InDesignMode
		{
			// Anything other than toad.exe counts as design mode, with the name compared
			// case-insensitively, unless UnitTesting has been set.
			get { return string.Compare(Path.GetFileName(Application.ExecutablePath), "toad.exe", true) != 0 && (!UnitTesting); }
		}

		/// <summary>
		/// Executes the specified asynchronously on the thread that the form's underlying handle was created on.
		/// </summary>
		/// <param name="del"></param>
		/// <param name="args"></param>
		/// <returns>Returns an implementation of the IAsyncResult interface. If the window handle has not
		/// yet been created, null is returned.</returns>
		public static IAsyncResult BeginInvoke(Delegate del, params object[] args)
		{
			// If MainForm or its form is unusable, the first open form that
			// is created and not being disposed is used instead.
			IMainForm mainForm = MainForm;
			Form f = mainForm == null ? null : mainForm.GetForm();
			if (f == null || (!f.Created) || f.Disposing || f.IsDisposed)
			{
				f = null;
				foreach (Form candidate in Application.OpenForms)
				{
					if (candidate.Created && (!candidate.Disposing) && (!candidate.IsDisposed))
					{
						f = candidate;
						break;
					}
				}
			}

			// Returns null without running the delegate when no usable form exists.
			if (f != null && f.Created)
				return f.BeginInvoke(del, args);
			else
				return null;
		}

		/// <summary>
		/// Executes the specified delegate on the thread that owns this form's underlying window handle.
		/// </summary>
		/// <example>
		/// self = this;
		/// Plugin.Invoke(new MethodInvoker(delegate { self.Enabled = false; }), null);
		/// </example>
		/// <param name="del"></param>
		/// <param name="args"></param>
		/// <returns>Returns the return value from performing the delegate; this could be null.</returns>
		public static object Invoke(Delegate del, params object[] args)
		{
			return PluginImplementation.Invoke(del, args);
		}

		/// <summary>
		/// Encrypts a string value.
		/// </summary>
		/// <param name="valueToEncrypt">The value to encrypt.</param>
		/// <returns>Returns the encrypted value.</returns>
		public static string Encrypt(string valueToEncrypt)
		{
			return (string) PluginImplementation.EncryptFetch(valueToEncrypt);
		}

		/// <summary>
		/// Encrypts a string value using a the given key.
		/// </summary>
		/// <param name="valueToEncrypt">The value to encrypt.</param>
		/// <param name="sKey">The key to use for encryption.</param>
		/// <returns>Returns the encrypted value.</returns>
		public static string Encrypt(string valueToEncrypt, string sKey)
		{
			return (string) PluginImplementation.EncryptFetch(valueToEncrypt, sKey);
		}

		/// <summary>
		/// Decrypts a string value.
		/// </summary>
		/// <param name="valueToDecrypt">The value to decrypt.</param>
		/// <returns>Returns the decrypted value.</returns>
		public static string Decrypt(string valueToDecrypt)
		{
			return (string) PluginImplementation.DecryptFetch(valueToDecrypt);
		}

		/// <summary>
		/// Decrypts a string value using the given key.
		/// </summary>
		/// <param name="valueToDecrypt">The value to decrypt.</param>
		/// <param name="key">The key to use for decryption.</param>
		/// <returns>Returns the decrypted value.</returns>
		public static string Decrypt(string valueToDecrypt, string key)
		{
			return (string) PluginImplementation.DecryptFetch(valueToDecrypt, key);
		}

		/// <summary>
		/// Throws a plugin exception.
		/// </summary>
		/// <param name="sender">The object throwing the exception.</param>
		/// <param name="exc">The exception is throwing.</param>
		public static void Exception(object sender, Exception exc)
		{
			PluginImplementation.ExceptionFetch(sender, exc);
		}

		/// <summary>
		/// Open the Toad help topic which is registered for the active editor context. Use the
		/// appropriate <link RegisterHelpTopic, "RegisterHelpTopic"> method to register a topic
		/// for your controls.
		/// </summary>
		/// <param name="topic">The topic to show.</param>
		public static void ShowHelpTopic(string topic)
		{
			PluginImplementation.ShowHelpTopicFetch(topic);
		}

		/// <summary>
		/// Open the Toad help topic which is registered for the active editor context. Use the
		/// appropriate <link RegisterHelpTopic, "RegisterHelpTopic"> method to register a topic
		/// for your controls. If the system cannot show the CHM topic inside Toad, it will
		/// default to showing it externally.</summary>
		/// <param name="topic">The topic to show.</param>
		/// <param name="helpFile">the Help File to be displayed</param>
		public static void ShowHelpTopic(string topic, string helpFile)
		{
			PluginImplementation.ShowHelpTopicFetch(topic, helpFile);
		}

		/// <summary>
		/// Open the Toad help topic which is registered for the active editor context. Use the
		/// appropriate <link RegisterHelpTopic, "RegisterHelpTopic"> method to register a topic
		/// for your controls.
		/// </summary>
		/// <param name="topic">The topic to show.</param>
		/// <param name="external">Indicates whether to launch the CHM file in an external window.
		/// If false, the system will attempt to display the CHM topic inside Toad, and it will
		/// default to showing it externally, if the first attempt fails.</param>
		public static void ShowTopic(string topic, bool external)
		{
			PluginImplementation.ShowHelpTopicFetch(topic, null, external);
		}

		/// <summary>
		/// Open the Toad help topic which is registered for the active editor context. Use the
		/// appropriate RegisterHelpTopic method to register a topic for your controls.
		/// </summary>
		/// <param name="topic">The topic to show.</param>
		/// <param name="helpFile">the Help File to be displayed</param>
		/// <param name="external">Indicates whether to launch the CHM file in an external window.
		/// If false, the system will attempt to display the CHM topic inside Toad, and it will
		/// default to showing it externally, if the first attempt fails.</param>
		public static void ShowTopic(string topic, string helpFile, bool external)
		{
			PluginImplementation.ShowHelpTopicFetch(topic, helpFile, external);
		}

		/// <summary>
		/// Creates a new Thread that will run in the back ground with permissions to
		/// manipulate the user interface if needed.
		/// 
		/// Creating a custom thread ensures that initialization is done correctly and
		/// that Toad can interrupt the thread if the application is shutdown.
		/// </summary>
		/// <param name="start">ParameterizedThreadStart delegate that represents the methods to be invoked when this thread begins executing.</param>
		/// <returns>Returns a new instance of Thread.</returns>
		public static Thread CreateThread(ThreadStart start)
		{
			return (Thread) PluginImplementation.CreateThreadFetch(start);
		}

		/// <summary>
		/// Creates a new Thread that will run in the back ground with permissions to
		/// manipulate the user interface if needed.
		/// 
		/// Creating a custom thread ensures that initialization is done correctly and
		/// that Toad can interrupt the thread if the application is shutdown.
		/// </summary>
		/// <param name="start">ParameterizedThreadStart delegate that represents the methods to be invoked when this thread begins executing.</param>
		/// <returns>Returns a new instance of Thread.</returns>
		public static Thread CreateThread(ParameterizedThreadStart start)
		{
			return (Thread) PluginImplementation.CreateThreadFetch(start);
		}

		/// <summary>
		/// Sends output to the output category on the output tab.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="category"></param>
		/// <param name="text"></param>
		public static void SendOutput(object sender, OutputEventArgs.OutputCategory category, string text)
		{
			PluginImplementation.SendOutputFetch(sender, null, category, text, null, null, null);
		}

		/// <summary>
		/// Sends output to a particular category. If the category is the Output tab, an image representing
		/// the output can be provided.
		/// </summary>
		/// <param name="sender">The sender of the message.</param>
		/// <param name="imageIndex">The index of the image from the NotificationImages ImageList. Specify -1 if no image required.</param>
		/// <param name="category">The category of the output.</param>
		/// <param name="text">The text itself.</param>
		public static void SendOutput(object sender, int imageIndex, OutputEventArgs.OutputCategory category,
			string text)
		{
			Image image = null;
			// A negative index means no image. An index past the end of the global image list
			// throws.
			if (imageIndex >= 0)
				image = GlobalComponent.Instance.ImageList.Images[imageIndex];

			PluginImplementation.SendOutputFetch(sender, image, category, text, null, null, null);
		}

		/// <summary>
		/// Sends output to a particular category. If the category is the Output tab, an image can be provided,
		/// and a link can be provided indicating a specific location, which can be responded to by a subscriber.
		/// </summary>
		/// <param name="sender">The sender of the message.</param>
		/// <param name="image">The image to use.</param>
		/// <param name="category">The category of the output.</param>
		/// <param name="text">The text itself.</param>
		/// <param name="linkLocation">The link if specified.</param>
		/// <param name="linkDelegate">The event handler.</param>
		/// <param name="tag">A custom tag object to be placed with the event arguments object.</param>
		public static void SendOutput(object sender, Image image, OutputEventArgs.OutputCategory category, string text,
			string linkLocation, OutputLinkHandler linkDelegate, object tag)
		{
			PluginImplementation.SendOutputFetch(sender, image, category, text, linkLocation, linkDelegate, tag);
		}

		/// <summary>
		/// Sends output to a particular category. If the category is the Output tab, an image can be provided,
		/// and a link can be provided indicating a specific location, which can be responded to by a subscriber.
		/// </summary>
		/// <param name="sender">The sender of the message.</param>
		/// <param name="imageIndex">The index of the image from the NotificationImages ImageList. Specify -1 if no image required.</param>
		/// <param name="category">The category of the output.</param>
		/// <param name="text">The text itself.</param>
		/// <param name="linkLocation">The link if specified.</param>
		/// <param name="linkDelegate">The event handler.</param>
		/// <param name="tag">A custom tag object to be placed with the event arguments object.</param>
		public static void SendOutput(object sender, int imageIndex, OutputEventArgs.OutputCategory category,
			string text, string linkLocation, OutputLinkHandler linkDelegate, object tag)
		{
			Image image = null;
			if (imageIndex >= 0)
				image = GlobalComponent.Instance.ImageList.Images[imageIndex];

			PluginImplementation.SendOutputFetch(sender, image, category, text, linkLocation, linkDelegate, tag);
		}

		private static void EmulateDelegate(object sender, OutputLinkArgs args)
		{
			// The tag must be an EncapsulateTag. Any other tag makes this cast throw
			// InvalidCastException.
			EncapsulateTag tag = (EncapsulateTag)args.Tag;
			tag.Handler(sender, new OutputEventArgs(null, null, args.Text, args.LinkLocation, tag.Tag, null, null));
		}

		/// <summary>
		/// Sends output
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="image"></param>
		/// <param name="category"></param>
		/// <param name="text"></param>
		public static void SendOutput(object sender, Image image, OutputEventArgs.OutputCategory category, string text)
		{
			PluginImplementation.SendOutputFetch(sender, image, category, text, null, null, null);
		}

		/// <summary>
		/// Gets the TRLs from the current expansion state of the object palette,
		/// giving an initial TRL of an object list.
		/// </summary>
		/// <param name="objectListTrl">The TRl of the original object list.</param>
		/// <returns></returns>
		public static TrlCollection GetObjectListTrls(ITrl objectListTrl)
		{
			return (TrlCollection) PluginImplementation.GetObjectListTrlsFetch(objectListTrl);
		}

		/// <summary>
		/// Set to true if running under a unit test - otherwise false
		/// </summary>
		public static bool UnitTesting { get; set; }
	}
}
