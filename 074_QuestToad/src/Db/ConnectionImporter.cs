/*
 * Serves as the base for per-provider importers of legacy connections, with
 * ImportLegacyConnections driving the whole run. It asks every named facility's provider for an
 * importer, built with a fresh mediator of that provider's type, and calls Read on it.
 * PruneConnectionList is then called on each importer, and those left with nothing are dropped.
 * The user confirms in a selection dialog, after which Import runs on each importer that still has
 * items. Subclasses fill foundMediators through ConnectMediators, and ImportCount reports its
 * size.
 */
using System.Collections.Generic;
using Quest.Toad.Util;
using Quest.Toad.ConnectionManager;
using Quest.Toad.Gui.Confirmations;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System;

namespace Quest.Toad.Db {

	public abstract class ConnectionImporter {
		protected ConnectMediator connectMediator;
		protected StreamReader connectionStream;
		protected ConnectMediator lastMediator;
		protected List<ConnectMediator> foundMediators;

		public ConnectionImporter(ConnectMediator connectMediator) {
			this.connectMediator = connectMediator;
		}

		public abstract void Read();
		public abstract void PruneConnectionList();
		public abstract void Import();

		public static void ImportLegacyConnections( bool manuallyExecuted) {
			List<ConnectionImporter> importers = new List<ConnectionImporter>();
			Facility[] facilities = Provider.GetProviders();
			foreach( Facility facility in facilities) {
				if (!string.IsNullOrEmpty(facility.Name)) {
					Provider provider = facility.CreateInstance() as Provider;
					if( provider != null) {
						ConnectionImporter importer = provider.CreateImporter(ConnectMediator.CreateInstance(provider.ConnectMediatorType));
						if( importer != null) {
							importer.Read();
							importers.Add( importer);
						}
					}
				}
			}
			// i advances only when the importer is kept, because Remove shifts later items down
			// into slot i.
			for( int i = 0; i < importers.Count; ) {
				ConnectionImporter importer = importers[i];
				importer.PruneConnectionList();
				// ImportCount is 0 both for an empty list and when no list was ever created.
				if( importer.ImportCount <= 0) {
					importers.Remove( importer);
				} else {
					i++;
				}
			}
			if (importers.Count <= 0) {
				// An automatic run with nothing to import returns silently, and only a manual run
				// shows the message.
				if (manuallyExecuted) {
					ConfirmationForm.Show(SystemIcons.Information, Global.GetString(typeof(ConnectionImporter), "No legacy connections were found."));
				}
				return;
			}
			if (importers.Count > 0) {
				// Initial run of importer. A dialog will be placed up for manually executed or when importers have items to import.
				// The first part is to check for connections to import.
				if( UserApproval( importers)) {
					// Create each connection found in the import files.
					foreach( ConnectionImporter importer in importers) {
						if( importer.ImportCount > 0) {
							importer.Import();
						}
					}
				}
			}
		}

		public static bool UserApproval( List<ConnectionImporter> importers) {
			// Under unit testing no dialog opens and the result is false, so nothing is imported.
			if( Global.UnitTesting) {
				return false;
			}
			ConnectionImportSelectionForm dialog = new ConnectionImportSelectionForm(importers);
			DialogResult dr = dialog.ShowDialog(Global.MainForm);
			return dr == DialogResult.OK;
		}
		public StreamReader ConnectionFile {
			get {
				return connectionStream;
			}
			set {
				connectionStream = value;
			}
		}
		/// <summary>
		/// There is no setter here, so only this class or a subclass can assign lastMediator.
		/// </summary>
		public ConnectMediator LastMeditor {
			get {
				return lastMediator;
			}
		}
		public int ImportCount {
			get {
				if( foundMediators == null) {
					return 0;
				}
				return foundMediators.Count;
			}
		}

		/// <summary>
		/// Creates the list on first use so subclasses can add to it without a null check, whereas
		/// ImportCount never creates it.
		/// </summary>
		public List<ConnectMediator> ConnectMediators {
			get {
				if( foundMediators == null) {
					foundMediators = new List<ConnectMediator>();
				}
				return foundMediators;
			}
		}
	}
}
