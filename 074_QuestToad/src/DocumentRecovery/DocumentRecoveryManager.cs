/*
 * Periodically writes auto-recovery copies of modified open documents into a "Document Recovery"
 * folder under the application data directory, and records each copy in a manifest. One shared
 * instance owns a WinForms timer. CheckDocumentsForRecovery loads the manifest from recovered
 * documents and then starts the timer through UpdateSettings. Each tick saves every modified
 * document that implements IDocumentRecovery. DeleteRecoveryFile removes a single copy, and
 * ShutDown removes every recorded copy and the manifest itself.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Drawing;
using System.Collections.Generic;

using Quest.Toad.Gui;
using Quest.Toad.Gui.Confirmations;
using Quest.Toad.Notification;
using Quest.Toad.Util;
using Quest.Toad.Diagramming;

namespace Quest.Toad.DocumentRecovery {

	public sealed class DocumentRecoveryManager : ISettingsEventSink {

		public static readonly string EditorDocExt = ".sql";

		public static readonly string QueryBuilderDocExt = ".tsm";

		public static readonly string ErDiagramDocExt = ".ter";

		private static readonly string documentsRecoveryFolder = Path.Combine(Global.ApplicationDataDirectory, "Document Recovery");

		private static DocumentRecoveryManager instance;

		private Timer timer;

		private RecoveryManifest manifest;

		/// <summary>
		/// Singleton
		/// </summary>
		private DocumentRecoveryManager() {
			// The timer is created stopped; its interval is set and it is started only in
			// UpdateSettings.
			timer = new Timer();
			timer.Tick += TimerEventHandler;
			// Subscribes as an ISettingsEventSink, so settings changes are routed to
			// SettingsChanged.
			NotificationManager.AddSubscriber(this);
		}

		public static DocumentRecoveryManager Instance() {
			if (instance == null) {
				instance = new DocumentRecoveryManager();
			}
			return instance;
		}

		public RecoveryManifest Manifest {
			get {
				// Created lazily only when CheckDocumentsForRecovery has not already assigned a
				// manifest.
				if (manifest == null) {
					manifest = new RecoveryManifest();
				}
				return manifest;
			}
		}

		public static string DocumentsRecoveryFolder {
			get { return documentsRecoveryFolder; }
		}

		public void SaveRecoveryFile(DocumentForm documentForm) {
			if (Global.Settings.DocumentsAutoRecovery && documentForm.IsModified) {
				IDocumentRecovery iRecovery = documentForm as IDocumentRecovery;
				if (iRecovery != null) {
					try {
						if (!Directory.Exists(DocumentsRecoveryFolder)) {
							Directory.CreateDirectory(DocumentsRecoveryFolder);
						}
						// The name is generated once per document and then reused, so later saves
						// overwrite the same recovery file.
						if (string.IsNullOrEmpty(iRecovery.AutoRecoveryFileName)) {
							iRecovery.AutoRecoveryFileName = Path.Combine(DocumentsRecoveryFolder, GetTemporaryFileName(documentForm));
						}
						iRecovery.SaveAutoRecoveryFile(iRecovery.AutoRecoveryFileName);
						// Records the pairing of the document's own file name with its recovery
						// file.
						this.Manifest.SaveDocumentManifest(iRecovery.FileName, iRecovery.AutoRecoveryFileName);
						// Reads the field directly, which is safe here because the Manifest getter
						// on the previous line guaranteed it is non-null.
						WriteOutput(String.Format("Document [{0}] saved for autorecovery to [{1}], [{2}].", iRecovery.FileName, Path.GetFileName(iRecovery.AutoRecoveryFileName), Path.GetFileName(this.manifest.ManifestFileName)));
					} catch (Exception ex) {
						// Failures are shown in a dialog rather than rethrown, so a failing save
						// does not stop the timer-driven cycle.
						NotificationManager.PreProcessException(ex);
						string message = Global.GetString(
							typeof(DocumentRecoveryManager),
							"Document [{0}] cannot be saved for Document Recovery.",
							iRecovery.FileName);
						ConfirmationForm.Show(
							Confirmations.DocumentRecoveryError,
							ConfirmationButtons.OK,
							SystemIcons.Error,
							Global.GetString(
								typeof(DocumentRecoveryManager),
									"Toad Document Recovery"),
							message,
							null,
							ex.Message + Environment.NewLine + "Stack trace:" + Environment.NewLine + ex.StackTrace);
					}
				}
			}
		}

		public void DeleteRecoveryFile(DocumentForm documentForm) {
			if (Global.Settings.DocumentsAutoRecovery) {
				IDocumentRecovery iRecovery = documentForm as IDocumentRecovery;
				if (iRecovery != null) {
					try {
						// If no copy was ever written, nothing is deleted and the manifest is left
						// untouched.
						if (File.Exists(iRecovery.AutoRecoveryFileName)) {
							File.Delete(iRecovery.AutoRecoveryFileName);
							this.Manifest.DeleteDocumentManifest(iRecovery.AutoRecoveryFileName);
							WriteOutput(String.Format("Removed autorecovery file [{0}] for document [{1}], [{2}].", Path.GetFileName(iRecovery.AutoRecoveryFileName), iRecovery.FileName, Path.GetFileName(this.manifest.ManifestFileName)));
						}
					} catch (Exception ex) {
						NotificationManager.PreProcessException(ex);
						string message = Global.GetString(
							typeof(DocumentRecoveryManager),
							"Document Recovery error: Document [{0}].",
							iRecovery.FileName);
						ConfirmationForm.Show(
							Confirmations.DocumentRecoveryError,
							ConfirmationButtons.OK,
							SystemIcons.Error,
							Global.GetString(
								typeof(DocumentRecoveryManager),
									"Toad Document Recovery"),
							message,
							null,
							ex.Message + Environment.NewLine + "Stack trace:" + Environment.NewLine + ex.StackTrace);
					}
				}
			}
		}

		public void CheckDocumentsForRecovery() {
			try {
				this.manifest = DocumentRecovery.RecoverDocuments();
			} finally {
				// Runs in finally so the timer still starts even if recovery throws.
				this.UpdateSettings();
			}
		}

		public void ShutDown() {
			this.timer.Stop();
			try {
				if (Directory.Exists(DocumentsRecoveryFolder)) {
					// The manifest is null when neither a recovery check nor any save has
					// happened, so there is nothing recorded to delete.
					if (this.manifest != null && this.manifest.RecoveryInfo != null) {
						foreach (RecoveryInfo rec in this.manifest.RecoveryInfo) {
							File.Delete(rec.RecoveryFileName);
						}
						this.manifest.DeleteManifest();
					}
					string[] files = DocumentRecovery.GetAllManifests();
					// The folder is removed only when no manifest files remain in it.
					if (files.Length == 0) {
						Directory.Delete(DocumentsRecoveryFolder, true);
					}
				}
			} catch (Exception ex) {
				NotificationManager.PreProcessException(ex);
			}
		}

		private void UpdateSettings() {
			if (Global.Settings.DocumentsAutoRecovery) {
				// Only 1 to 60 minutes is accepted; for example, 90 is reset to 5.
				if (Global.Settings.DocumentsRecoverySaveInterval < 1 || Global.Settings.DocumentsRecoverySaveInterval > 60) {
					Global.Settings.DocumentsRecoverySaveInterval = 5;
					WriteOutput("Document recovery auto save interval out of range, reverting back to default 5 min.");
				}
				// With the default, 5 * 60 * 1000 = 300000 ms.
				int interval = Global.Settings.DocumentsRecoverySaveInterval * 60 * 1000; //minutes to milliseconds
				this.timer.Interval = interval;
				this.timer.Start();
			}
		}

		/// <summary>
		/// Calls SaveRecoveryFile for open modified documents where IDocumentRecovery has been implemented.
		/// </summary>
		private void SaveOpenDocuments() {
			if (Global.Settings.DocumentsAutoRecovery && Global.MainForm != null) {
				foreach (DocumentForm doc in Global.MainForm.Documents) {
					if (doc is IDocumentRecovery && doc.IsModified) {
						this.SaveRecoveryFile(doc);
					}
				}
			}
		}

		private static string GetTemporaryFileName(DocumentForm form) {
			// Path.GetTempFileName creates an empty file in the temp directory; only its base name
			// is kept here, to get a unique name.
			string fileName = Path.GetFileNameWithoutExtension(Path.GetTempFileName());
			if (form is Editor.EditorForm) {
				fileName += EditorDocExt;
			} else if (form is QueryBuilder.QueryBuilder) {
				fileName += QueryBuilderDocExt;
			} else if (form is DiagramForm) {
				fileName += ErDiagramDocExt;
			}
			return fileName;
		}

		public void WriteOutput(String message) {
		}

		private void TimerEventHandler(object myObject, EventArgs myEventArgs) {
			this.SaveOpenDocuments();
		}

		#region ISettingsEventSink members

		/// <summary>
		/// Called each time settings change; it either re-reads the interval and restarts the
		/// timer, or shuts recovery down.
		/// </summary>
		public void SettingsChanged(object sender, EventArgs args) {
			if (Global.Settings.DocumentsAutoRecovery) {
				this.UpdateSettings();
			} else {
				// Turning auto-recovery off stops the timer and deletes the existing recovery
				// copies and the manifest.
				this.ShutDown();
			}
			this.WriteOutput(string.Format("Documents auto recovery is {0}, recovery interval is {1} minute(s).", Global.Settings.DocumentsAutoRecovery ? "on" : "off", Global.Settings.DocumentsRecoverySaveInterval));
		}

		public void RevertSettings(object sender, EventArgs args) {
		}
		#endregion
	}
}
