/*
 * Static hook table linking plugins to the host. The host assigns a delegate to each Fetch field,
 * and the helper methods pack their arguments into an object array, call the hook and cast the
 * result back. GetString tolerates an unassigned hook by returning an empty string. SaveFile needs
 * its hook assigned first. CheckSignedRequired works without any hook, reading only assembly
 * attributes.
 */
using System;
using Quest.Toad.Loading;
using Quest.Toad.Gui;
using Quest.Toad.Db;
using Quest.Toad.Processing;
using Quest.Toad.Notification;
using Quest.Toad.Gui.Confirmations;
using System.Windows.Forms;
using System.Reflection;
using Quest.Toad.Settings;
using Quest.Toad.ActionManagement;
using Quest.Toad.Trl;

namespace Quest.Toad.Plugin {
	/// <summary>
	/// Object highest level of plugin implementation.
	/// </summary>
	public static class PluginImplementation {
		/// <summary>
		/// These two constants are the prefixes CheckSignedRequired looks for in an assembly's
		/// company attribute.
		/// </summary>
		public const string CompanyName = "LorleFen, Inc.";
		public const string CompanyNameTorritix = "Torritix Inc.";

		public delegate DialogResult ConfirmationShowInvoker(string text, params ConfParam[] parameters);
		/// <summary>
		/// Every hook shares this shape, object array in and object out, so each caller must know
		/// the argument order and cast the result.
		/// </summary>
		public delegate Object FetchObjectHandler(params Object[] pars);

		/// <summary>
		/// Each field stays null until the host assigns it.
		/// </summary>
		public static FetchObjectHandler MainFormFetch;
		public static FetchObjectHandler GetStringFetch;
		public static FetchObjectHandler SaveFileFetch;
		public static FetchObjectHandler CurrentConnectionFetch;
		public static FetchObjectHandler AddNotificationSubscriberFetch;
		public static FetchObjectHandler RemoveNotificationSubscriberFetch;
		public static FetchObjectHandler ApplicationDataDirectoryFetch;
		public static FetchObjectHandler ApplicationDirectoryFetch;
		public static FetchObjectHandler LoadAssemblyFetch;
		public static FetchObjectHandler ApplicationTitleFetch;
		public static FetchObjectHandler ModuleSettingsFetch;
		public static FetchObjectHandler SaveModuleSettingsFetch;
		public static FetchObjectHandler OpenScriptInEditorFetch;
		public static FetchObjectHandler FocusTrlInObjectPaletteFetch;
		public static FetchObjectHandler ShowTrlInObjectDetailsFetch;
		public static FetchObjectHandler ExecuteScriptFetch;
		public static FetchObjectHandler ExecuteScriptBackgroundFetch;
		public static FetchObjectHandler ConnectionsFetch;
		public static FetchObjectHandler AvailableConnectionsFetch;
		public static FetchObjectHandler OpenConnectionFetch;
		public static FetchObjectHandler EncryptFetch;
		public static FetchObjectHandler DecryptFetch;
		public static FetchObjectHandler ExceptionFetch;
		public static FetchObjectHandler ShowHelpTopicFetch;
		public static FetchObjectHandler InitSqlFetch;
		public static FetchObjectHandler CreateConnectionMediatorFetch;
		public static FetchObjectHandler SendOutputFetch;
		public static FetchObjectHandler GetObjectListTrlsFetch;
		public static FetchObjectHandler LicensedProvidersFetch;
		public static FetchObjectHandler CurrentDocumentEventFetch;
		public static FetchObjectHandler CreateThreadFetch;
		public static FetchObjectHandler Invoke;
		public static ConfirmationShowInvoker ConfirmationShow;

		/// <summary>
		/// The params array is passed as a single third element rather than spread out, so
		/// GetString(t, "x", 1, 2) hands the hook {t, "x", object[]{1, 2}}.
		/// </summary>
		public static string GetString(Type type, string str, params object[] pars) {
			return GetStringFetch != null ? (String)GetStringFetch(new Object[] {type, str, pars}) : String.Empty;
		}


		/// <summary>
		/// The hook must be assigned and must return a boxed Boolean, since the result is unboxed
		/// directly.
		/// </summary>
		public static bool SaveFile(DocumentForm form) {
			return (Boolean)SaveFileFetch(new Object[] {form});
		}


		/// <summary>
		/// Returns true as soon as any company attribute, inherited ones included, starts with
		/// either constant. It returns false when there is no such attribute.
		/// </summary>
		public static bool CheckSignedRequired(Assembly assembly) {
			foreach (Object obj0 in assembly.GetCustomAttributes(typeof(AssemblyCompanyAttribute), true)) {
				AssemblyCompanyAttribute ca = obj0 as AssemblyCompanyAttribute;
				if (null != ca && (ca.Company.StartsWith(CompanyName) || ca.Company.StartsWith(CompanyNameTorritix))) return true;
			}
			return false;
		}

	}
}
