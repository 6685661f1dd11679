using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using System.Xml;

using Quest.Toad.Db;
using Quest.Toad.Grouping;
using Quest.Toad.ConnectionManager;
using Quest.Toad.Trl;
using Quest.Toad.Gui.Confirmations;
using Quest.Toad.Util;
using Quest.Toad.Map;
using Quest.Toad.QueryBuilder;

namespace Quest.Toad.ImportExport
{
	/// <summary>
	/// This file checks to see if the user has the same connection in the template as they have in their saved connections
	/// </summary>
	public static class ValidateConnection
	{		
		/// <summary>
		/// Returns true if the connection type used in the template matches the given connection type.
		/// </summary>
		/// <param name="templatePath"></param>
		/// <returns></returns>
		public static bool ConnectionOk(string templatePath, string actConnStr, string connType, ref string message, bool showMessage)
		{
			Regex regexTrl = new Regex(@"[a-zA-Z0-9]+://*");
			bool equals = false;
			string typeFromTrl = string.Empty;
			string tempConn = string.Empty;

			try
			{
				if ((!string.IsNullOrEmpty(templatePath)) && File.Exists(templatePath))
				{
					XmlDocument doc = new XmlDocument();
					// With no resolver, Load does not fetch external DTDs or entities referenced
					// by the template.
					doc.XmlResolver = null;
					doc.Load(templatePath);
					// The whole serialized document is searched, so the first scheme-like text
					// anywhere in the file is taken as the template's type.
					tempConn = doc.OuterXml;
					typeFromTrl = regexTrl.Match(tempConn).Value;
					string[] stringSeparators = new string[] { ":" };
					string[] sConn = typeFromTrl.Split(stringSeparators, StringSplitOptions.None);
					typeFromTrl = sConn[0];
				}

				// Removing spaces lets a display type such as "Sybase IQ" compare against the
				// joined names checked below.
				if (connType.Contains(" "))
				{
					connType = connType.Replace(" ", "");
				}


				// Excel and Access connections accept ODBC templates, and the next block accepts
				// the reverse; these early returns leave message untouched.
				if (string.Compare(connType, "excel",true) == 0 || string.Compare(connType, "access", true) == 0)
				{
					if (string.Compare(typeFromTrl, "odbc", true) == 0)
					{
						return true;
					}							 
				}

				if (string.Compare(typeFromTrl, "excel", true) == 0 || string.Compare(typeFromTrl, "access", true) == 0)
				{
					if (string.Compare(connType, "odbc", true) == 0)
					{
						return true;
					}
				}

				// Each Sybase connection type is paired with the shorter scheme name that its
				// templates carry.
				if((string.Compare(connType, "SybaseIQ", true) == 0 && string.Compare(typeFromTrl, "IQ", true) == 0) ||
					(string.Compare(connType, "SybaseSQLAnywhere", true) == 0 && string.Compare(typeFromTrl, "SQLAnywhere", true) == 0) ||
					(string.Compare(connType, "SybaseASE", true) == 0 && string.Compare(typeFromTrl, "Sybase", true) == 0))
				{
					return true;
				}

				if(string.Compare(connType, "QuestDataServices", true) == 0 || string.Compare(connType, "IntelligenceCentral", true) == 0)
				{
					if(string.Compare(typeFromTrl, "cloud", true) == 0)
					{
						return true;
					}
				}

				if(string.Compare(connType, "LocalStorage", true) == 0 && string.Compare(typeFromTrl, "localdb", true) == 0)
				{
					return true;
				}				

				// Without a template file typeFromTrl is empty, so this only matches an empty
				// connType.
				equals = (String.Compare(connType, typeFromTrl, true) == 0);

				if (!equals)
				{
					// Chooses the article for the message: "ODBC" reads "an ODBC", while "cloud"
					// reads "a CLOUD".
					if (string.Compare(typeFromTrl, "Oracle", true) == 0 ||
						string.Compare(typeFromTrl, "Excel", true) == 0 ||
						string.Compare(typeFromTrl, "Access", true) == 0 ||
						string.Compare(typeFromTrl, "Odbc", true) == 0 ||
						string.Compare(typeFromTrl, "IQ", true) == 0)
					{
						typeFromTrl = "n " + typeFromTrl.ToUpper();
					}
					else
					{
						typeFromTrl = " " + typeFromTrl.ToUpper();
					}

					// message is filled only on a mismatch; callers see their own value after any
					// successful match.
					message = string.Format("This template uses a{0} connection and the parent automation connection is to {1}. \r\nPlease change the automation connection or change the attribute to not use parent connection.", typeFromTrl, connType.ToUpper());

					if (showMessage)
					{
						ConfirmationForm.Show(ConfirmationButtons.OK, SystemIcons.Error,
							Global.GetString(typeof(ValidateConnection), "Template Connection"), message);
					}
				}

			}
			catch
			{
			}
			// Any exception, such as a null connType at Contains, is swallowed and the method
			// returns false.
			return equals;
		}

		/// <summary>
		/// Returns only the connection string from the trltext.
		/// </summary>
		/// <param name="trltext"></param>
		/// <returns></returns>
		public static string FindConnectionStr(string trltext)
		{
			string connectionStr = trltext;
			try
			{
				Regex regexConnStr = new Regex(@"[a-zA-Z0-9]+://[^/]*",RegexOptions.CultureInvariant);
				connectionStr = regexConnStr.Match(trltext).Value;
			}
			catch
			{
			}
			return connectionStr;
		}

		/// <summary>
		/// Takes a trl and returns only the connection name part of it (user@host).
		/// </summary>
		/// <param name="trl"></param>
		/// <returns></returns>
		public static string ResolveConnectionName(string trl)
		{
			// The caller's untouched input is returned if no "//" remains after decoding, because
			// indexing part 1 then throws and is caught.
			string Connectname = trl;
			try
			{
				Regex regexConnStr = new Regex(@"[a-zA-Z0-9]+://[^/]*");
				trl = regexConnStr.Match(trl).Value;

				trl = TrlParser.Decode(trl);
				var sqlStringParts = trl.Split(new string[] { "//" }, StringSplitOptions.None);
				Connectname = sqlStringParts[1];
			}
			catch
			{
			}
			return Connectname;
		}

		/// <summary>
		/// Replaces the connection in the template with the current connection.
		/// </summary>
		/// <param name="xmlTemplate"></param>
		/// <param name="connTrl"></param>
		/// <returns></returns>
		public static string ReplaceConnection(string xmlTemplate, string connTrl)
		{
			string fixedText = xmlTemplate;
			// Every occurrence of the template prefix is swapped. When connTrl has no scheme,
			// currentConnect is empty and the prefix is removed.
			string templateConnect = FindConnectionStr(fixedText);
			string currentConnect = FindConnectionStr(connTrl);
			if (!string.IsNullOrEmpty(templateConnect))
			{
				fixedText = fixedText.Replace(templateConnect, currentConnect);
			}

			return fixedText;
		}

		public static ConnectionChoice ShowConnectionDialog(string trl)
		{
			ConnectionChoice choice = ConnectionChoice.UseCurrentConnection;
			ConnectMediator earlierQuestdbConnectMediator = Provider.GetConnectMediator(trl);
			string type = null;
			if (earlierQuestdbConnectMediator != null)
			{
				type=earlierQuestdbConnectMediator.ProviderType;
			} else {
				// When several provider types are reported, the last one is used.
				foreach(string t in Provider.GetProviderType(trl)){
					type = t;
				}
			}
			Type connectMediatorType = Provider.GetConnectMediatorType(type);
			ConnectMediator connectMediator = ConnectMediator.CreateInstance(connectMediatorType);
			
			string Connectname = ResolveConnectionName(trl);
			
			
			string[] stringSeparators = new string[] { "@" };
			string[] nameParts = Connectname.Split(stringSeparators, StringSplitOptions.None);
			// The part before "@" is the user name. For types other than Odbc, Excel and Access, a
			// name with no "@" makes nameParts[1] throw out of this method.
			connectMediator.UserName = nameParts[0];
			bool normalConn = true;

			// Odbc, Excel and Access connections cannot be prefilled from user and host, so the
			// user is told to create one manually.
			switch (connectMediator.ProviderType)
			{
				case "Odbc":
				case "Excel":
				case "Access":
					normalConn = false;
					break;
				case "DB2":
					connectMediator.Database = nameParts[1];
					break;
				default:
					connectMediator.HostName = nameParts[1];
					break;
			}

			if (normalConn)
			{
				// Create a simple tree holder for the new connection info that will be created
				Node hostNode = new ConnHostNode(connectMediator);
				// The host node is added before the dialog opens so the new connection has a place
				// in the hierarchy. It is removed again if the dialog is cancelled.
				Global.ConnHierarchy.SignalAdded(hostNode);

				if (ConnectionForm.ShowConnectionDialog(connectMediator, false, true) == null)
				{
					Global.ConnHierarchy.Remove(hostNode);
					choice = ConnectionChoice.Cancel;
				}
			}
			else
			{
				choice = ConnectionChoice.Cancel;

				ConfirmationForm.Show(Confirmations.ImportCommitAfterHalt,
					ConfirmationButtons.OK,
					SystemIcons.Question,
					Global.GetString(typeof(ValidateConnection), "Error"),
					Global.GetString(typeof(ValidateConnection), "{0} cannot connect using the connection information in your template. Please create a connection for {1} using the connection manager.", MapValidation.ApplicationShortName, Connectname));
			}

			return choice;
		}


		private static string GetTrl(string filename)
		{
			Regex regexTrl = new Regex(@"[a-zA-Z0-9]+://[^/]*/");
			XmlDocument doc = new XmlDocument();
			doc.XmlResolver = null;
			// Load throws for a missing file or invalid XML; CheckTemplateConnection turns that
			// into Cancel.
			doc.Load(filename);
			string xmlAndTemplateContents = doc.OuterXml;

			string templateConn = regexTrl.Match(xmlAndTemplateContents).Value;
			return templateConn;
		}

		private static bool SameConnectionAsCurrent(string templateConnTrl)
		{
			Regex regexTrl = new Regex(@"[a-zA-Z0-9]+://[^/]*");

			bool answer = false;
			string currTrl = string.Empty;

			// Re-matching without the trailing slash lets the template prefix line up with the
			// current connection's TypeTrlPath prefix.
			string templateConn = regexTrl.Match(templateConnTrl).Value;
			if(Global.CurrentConnection != null)
			{
				currTrl = regexTrl.Match(Global.CurrentConnection.TypeTrlPath).Value;
			}
			// CompareTo is case-sensitive here, and an absent current connection never counts as
			// the same.
			if(!string.IsNullOrEmpty(templateConnTrl) && !string.IsNullOrEmpty(currTrl) && templateConn.CompareTo(currTrl) == 0)
			{
				answer = true;
			}
			return answer;
		}


		public static ConnectionChoice CheckTemplateConnection(string filename)
		{
			ConnectionChoice choice = ConnectionChoice.UseCurrentConnection;

			try
			{
				string templateConn = GetTrl(filename);

				if(SameConnectionAsCurrent(templateConn))
				{
					choice = ConnectionChoice.UseCurrentConnection;
				}
				else
				{
					choice = AskToUseCurrentOrTemplateConn(templateConn);
				}
			}
			catch
			{
				// Inform the user that the connection in the template could not be processed.
				ConfirmationForm.Show(
					ConfirmationButtons.OK,
					SystemIcons.Question,
					Global.GetString(typeof(ValidateConnection), "Error"),
					Global.GetString(typeof(ValidateConnection), "An error occured while processing the connection in the template."));
				// Any failure in reading, comparing or connecting ends in Cancel after the error
				// message.
				choice = ConnectionChoice.Cancel;
			}

			return choice;
		}

		private static ConnectionChoice AskToUseCurrentOrTemplateConn(string trl)
		{
			// Requires at least two slashes after the colon, so "odbc:/" does not match and the
			// type becomes empty.
			Regex regexConnType = new Regex(@"[a-zA-Z0-9]+://*/");
			string typeFromTrl = string.Empty;

			ConnectionChoice connectChoice = ConnectionChoice.CreateNewConnectionFromTemplate;
			DialogResult useCurrentConnChoice = DialogResult.No;

			bool sameType;

			typeFromTrl = regexConnType.Match(trl).Value;
			string[] stringSeparators = new string[] { ":" };
			string[] sConn = typeFromTrl.Split(stringSeparators, StringSplitOptions.None);
			typeFromTrl = sConn[0];
			// With no current connection the types are treated as different.
			sameType = Global.CurrentConnection != null && (string.Compare(typeFromTrl, Global.CurrentConnection.Type, true) == 0);

			if(sameType)
			{
				useCurrentConnChoice = ConfirmationForm.Show(ConfirmationButtons.YesNo,
				   SystemIcons.Question,
				   Global.GetString(typeof(ValidateConnection), "Use the Current Connection?"),
				   Global.GetString(typeof(ValidateConnection), "By default, Toad stores connection information when you save a template. " +
					 "You can use either the current connection or the saved connection from the template. " +
					   "Click Yes to use the current connection, or click No to use the connection in the template."));
			}
			else
			{
				// Inform user that they are going to change the current connection type.
				ConfirmationForm.Show(
					ConfirmationButtons.OK,
					SystemIcons.Question,
					Global.GetString(typeof(ValidateConnection), "Changing Connection"),
					Global.GetString(typeof(ValidateConnection), "The template uses a different connection type than the current connection." +
						" Changing connections to the one saved in the template."));
			}

			// A type mismatch leaves No here, so the template connection is always tried; only a
			// Yes answer keeps the current one.
			if(useCurrentConnChoice == DialogResult.No)
			{
				try
				{
					// A connection found through the template TRL replaces the current one only
					// when it is already connected. Otherwise the result stays
					// CreateNewConnectionFromTemplate.
					ITrl tmpTrl = TrlScheme.CreateTrl(trl, true);
					if(tmpTrl.Connection == null)
					{
						connectChoice = ConnectionChoice.Cancel;
					}
					else if(tmpTrl.Connection != Global.CurrentConnection && tmpTrl.Connection.Connected)
					{
						Global.CurrentConnection = (Connection)tmpTrl.Connection;
					}
				}
				catch
				{
					// If the TRL cannot produce a connection, the user is offered a prefilled
					// connection dialog instead.
					connectChoice = ShowConnectionDialog(trl);
				}
			}
			else
			{
				connectChoice = ConnectionChoice.UseCurrentConnection;
			}

			return connectChoice;
		}


	}
}
