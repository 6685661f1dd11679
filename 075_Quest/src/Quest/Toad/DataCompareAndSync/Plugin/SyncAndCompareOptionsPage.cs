/*
 * Builds a property-grid options page for comparison settings and per-server sync settings. The
 * constructor adds one row controller for comparison and type options, then one sync row
 * controller per ServerType whose server info shows sync options and whose provider is licensed.
 * Each controller starts with the current values from the shared Options.Instance. SaveConfig
 * copies the controllers' values back into Options.Instance, rechecking the license per server
 * type. Restoring defaults replaces only the comparison and type options with fresh instances.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;

using DevExpress.XtraEditors;

using Quest.Toad.Settings;
using Quest.Toad.Help;

using Quest.Toad.Util;
using Quest.Toad.Plugin;

using Quest.DataCompare.UI;
using Quest.DataCompare.UI.GeneralUI;
using Quest.DataCompare.UI.OptionPages;
using Quest.DataCompare.PL;
using Quest.DataCompare.PL.DataCompareOptions;
using Quest.DataCompare.PL.Enumerators;
using Quest.DataCompare.UI.OptionPages.GeneralOptions;
using Quest.DataCompare.UI.OptionPages.Controls.PropertyGrid;

namespace Quest.Toad.DataCompareAndSync.Plugin
{
	public sealed class SyncAndCompareOptionsPage : BaseGeneralOptionsPage, IHelpContext
	{
		private sealed class DefaultPropertyGridBehaviourHolder : PropertyGridBehaviourHolder
		{
			/// <summary>
			/// Fixed grid layout: the panel height is always 80 and the row header width always
			/// 120; the setters discard any value.
			/// </summary>
			public override int PanelHeigth { [DebuggerStepThrough] get { return 80; } [DebuggerStepThrough] set { } }
			public override int RowHeaderWidth { [DebuggerStepThrough] get { return 120; } [DebuggerStepThrough] set { } }
		}

		private readonly CompareOptionsPropertyGridRowController m_compareOptionsController;
		/// <summary>
		/// Holds only the server types that got a sync row in the constructor, so SaveConfig never
		/// touches the others.
		/// </summary>
		private readonly Dictionary<ServerType, SynchOptionsPropertyGridRowController> m_syncOptionsControllers =
			new Dictionary<ServerType, SynchOptionsPropertyGridRowController>();

		public SyncAndCompareOptionsPage()
		{
			InitializeComponent();

			// Shifts the restore-defaults button 5 pixels to the right and keeps its vertical
			// position.
			PropertyGrid.RestoreDefaultsLocation = new Point(PropertyGrid.RestoreDefaultsLocation.X + 5, PropertyGrid.RestoreDefaultsLocation.Y);

			Options.SetUserFolderByApp(Quest.Toad.Plugin.Plugin.ApplicationDataDirectory);

			m_compareOptionsController = PropertyGrid.AddRowController<CompareOptionsPropertyGridRowController>();
			m_compareOptionsController.RestoreDefaultsClicked += m_compareOptionsController_RestoreDefaultsClicked;
			m_compareOptionsController.CompareOptions = Options.Instance.ComparisonOptions;
			m_compareOptionsController.TypesCompareOptions = Options.Instance.CompareTypesOptions;

			foreach (ServerType serverType in Enum.GetValues(typeof (ServerType)))
			{
				var serverInfo = Quest.DataCompare.PL.Factory.GetServerInfo(serverType);
				// A server type gets a row only if both checks pass; an unlicensed provider's sync
				// options stay off the page.
				if (serverInfo.ShowSyncOptions && Global.LicensedProviders.Contains(serverInfo.ToadProviderName))
				{
					var syncOptionsController = PropertyGrid.AddRowController<SynchOptionsPropertyGridRowController>();
					syncOptionsController.Options = Options.Instance.SyncOptions[serverType];
					syncOptionsController.SetParameters(serverType);
					m_syncOptionsControllers.Add(serverType, syncOptionsController);
				}
			}
		}

		private void m_compareOptionsController_RestoreDefaultsClicked(object sender, EventArgs e)
		{
			// Sync option rows are left as they are; only comparison and type settings go back to
			// their defaults.
			m_compareOptionsController.CompareOptions = new ComparisionOptions();
			m_compareOptionsController.TypesCompareOptions = new CompareTypesOptions();
		}

		/// <summary>
		/// Each read returns a new holder, so no layout state is shared between reads.
		/// </summary>
		protected override PropertyGridBehaviourHolder BehaviourHolder { get { return new DefaultPropertyGridBehaviourHolder(); } }

		public override void SaveConfig()
		{
			// Only assigns into Options.Instance; this method itself does not write to storage.
			Options.Instance.ComparisonOptions = m_compareOptionsController.CompareOptions;
			Options.Instance.CompareTypesOptions = m_compareOptionsController.TypesCompareOptions;

			foreach (var o in m_syncOptionsControllers)
			{
				var serverInfo = Quest.DataCompare.PL.Factory.GetServerInfo(o.Key);
				// Controllers exist only for licensed providers, so a server type is skipped here
				// only if the licensed list changed after construction.
				if (Global.LicensedProviders.Contains(serverInfo.ToadProviderName))
				{
					Options.Instance.SyncOptions[o.Key] = o.Value.Options;
				}
			}
		}

		public override string Caption
		{
			// The page always has an empty caption, and assignments are ignored.
			get { return string.Empty; }
			set { }
		}

		#region IHelpContext Members

		/// <summary>
		/// Invoke context help.
		/// </summary>
		public override bool InvokeContextHelp()
		{
			return false;
		}

		/// <summary>
		/// Provide a string that specifies the HELP key word for the current control.
		/// </summary>
		/// <returns>A known HELP keyword.</returns>
		public string HelpContext()
		{
			// The help keyword is the number 200 as text.
			return 200.ToString();
		}

		/// <summary>
		/// Provide a string that specifies the HELP file to use.
		/// </summary>
		/// <returns></returns>
		public string HelpFile()
		{
			return Options.HelpFileName;
		}

		#endregion

		private void InitializeComponent()
		{
			base.AutoScaleMode = AutoScaleMode.Font;
		}
	}
}
