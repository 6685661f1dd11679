/*
 * Provides a dialog for choosing a command-line version control template and editing its parameter
 * values in a two-column tree list. Choosing a subtype by path first searches the installed
 * templates. If nothing matches, it also searches entries from a remote catalog. A catalog entry
 * that has no definition yet is downloaded and saved to the per-user template folder, then parsed
 * before its parameters are listed. Parameter values are kept in one Hashtable that outlives
 * subtype changes, so rows are filled from it whenever the list is rebuilt. Subtype lists are
 * cached in static fields shared by every instance.
 */
using System;
using System.IO;
using System.Net;
using System.Xml;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using Quest.VersionControl.Common;

namespace Quest.VersionControl.CommandTemplate {
	public sealed class CommandTemplatePropertiesForm : Quest.VersionControl.Controls.VersionControlDialogForm {
		private System.ComponentModel.IContainer components;
		private Quest.VersionControl.Controls.ButtonPanelControl label1;
		private DevExpress.XtraTreeList.TreeList treeList;
		private DevExpress.XtraTreeList.Columns.TreeListColumn nameColumn;
		private DevExpress.XtraTreeList.Columns.TreeListColumn valueColumn;

		protected override void Dispose(bool disposing) {
			if (disposing && (this.components != null)) {
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent() {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CommandTemplatePropertiesForm));
			this.label1 = new Quest.VersionControl.Controls.ButtonPanelControl();
			this.treeList = new DevExpress.XtraTreeList.TreeList();
			this.nameColumn = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.valueColumn = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			((System.ComponentModel.ISupportInitialize)(this.treeList)).BeginInit();
			this.SuspendLayout();
			this.label1.ButtonDistance = 8;
			this.label1.ButtonMargin = 4;
			this.label1.ButtonOkExtendedSizeOn = false;
			this.label1.ButtonType = Quest.VersionControl.Controls.ButtonPanelType.OkCancelHelp;
			this.label1.DefaultResult = System.Windows.Forms.DialogResult.OK;
			resources.ApplyResources(this.label1, "label1");
			this.label1.DrawSeparator = true;
			this.label1.Expanded = false;
			this.label1.Name = "label1";
			resources.ApplyResources(this.treeList, "treeList");
			this.treeList.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.nameColumn,
            this.valueColumn});
			this.treeList.Name = "treeList";
			this.treeList.OptionsSelection.EnableAppearanceFocusedCell = false;
			this.treeList.OptionsView.ShowIndicator = false;
			this.treeList.OptionsView.ShowRoot = false;
			resources.ApplyResources(this.nameColumn, "nameColumn");
			this.nameColumn.FieldName = "Name";
			this.nameColumn.Name = "nameColumn";
			this.nameColumn.OptionsColumn.ReadOnly = true;
			resources.ApplyResources(this.valueColumn, "valueColumn");
			this.valueColumn.FieldName = "Value";
			this.valueColumn.Name = "valueColumn";
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.treeList);
			this.Controls.Add(this.label1);
			this.Name = "CommandTemplatePropertiesForm";
			((System.ComponentModel.ISupportInitialize)(this.treeList)).EndInit();
			this.ResumeLayout(false);

		}

		/// <summary>
		/// Maps parameter name to value. updateParameterList reads from it to fill rows, and
		/// saveChanges writes edited rows back into it.
		/// </summary>
		private Hashtable values = new Hashtable();
		private Item subtype;
		/// <summary>
		/// Once withInternetList has been built, GetSubtypeList returns it even for callers that
		/// pass false.
		/// </summary>
		private static List<Item> noInternetList;
		private static List<Item> withInternetList;

		public CommandTemplatePropertiesForm(string subtypeId) {
			InitializeComponent();
			Util.SetHelpTopic(this, "toad.chm", @"Version_Control\Command_Based_VC_Properties.htm");
			this.SubtypeId = subtypeId;
		}

		/// <summary>
		/// Downloads the definition only when the selected item has none. It then rebuilds one row
		/// per definition parameter, and a parameter with no stored value gets a null value cell.
		/// </summary>
		private void updateParameterList() {
			CommandTemplateDefinition definition = this.subtype.Definition;
			if (definition == null) {
				// not local at all, so we need to get it, exceptions can be expected.
				Util.StartProcessing();
				try {
					string directory = Path.Combine(Util.ApplicationDataDirectory, @"Templates\VersionControl");
					if (!Directory.Exists(directory)) {
						if (!Directory.Exists(Path.GetDirectoryName(directory)))
							Directory.CreateDirectory(Path.GetDirectoryName(directory));
						Directory.CreateDirectory(directory);
					}
					// The file name comes from the item's Path, which for a catalog entry is its
					// FileName attribute.
					string filename = Path.Combine(directory, Path.GetFileName(this.subtype.Path));
					// The link is followed by Name, a dash and Version, so Name "X" with Version
					// "2" appends "X-2".
					WebRequest request = WebRequest.Create(Util.ResolveLink("versioncontroldownload")
						+ this.subtype.Elem.GetAttribute("Name") + "-" + this.subtype.Elem.GetAttribute("Version"));
					WebResponse response = request.GetResponse();
					// Any other content type raises a WebException, which reaches whoever set
					// SubtypeId, DefinitionPath or Parameters.
					if (response.ContentType == "x-application/toad-version-control") {
						XmlDocument docToSave = new XmlDocument();
						docToSave.XmlResolver = null;
						docToSave.Load(response.GetResponseStream());
						docToSave.Save(filename);
						// The item is updated in place with the definition, the saved local file
						// path and image index -1, the same index local items get. Later lookups
						// therefore skip the download.
						definition = this.subtype.Definition = new CommandTemplateDefinition(docToSave.DocumentElement);
						this.subtype.Path = filename;
						this.subtype.ImageIndex = -1;
					}
					else {
						throw new WebException("Unknown content type of response");
					}
				}
				finally {
					Util.EndProcessing();
				}
			}

			this.treeList.ClearNodes();
			foreach (string parameter in definition.Parameters) {
				treeList.AppendNode(new object[] {
					parameter,
					this.values[parameter]
				}, null);
			}
		}

		/// <summary>
		/// PostEditor commits an edit still open in a cell; without it the last typed value would
		/// not reach the table.
		/// </summary>
		private void saveChanges() {
			this.treeList.PostEditor();
			foreach (DevExpress.XtraTreeList.Nodes.TreeListNode node in treeList.Nodes) {
				values[node[nameColumn]] = node[valueColumn];
			}
		}

		public string DefinitionPath {
			get {
				return this.subtype.Path;
			}
			// Searches the local list first and falls back to the catalog list only if no local
			// path matches. If nothing matches, the current subtype stays and nothing is thrown.
			// When several items share the path, each match reloads the rows and the last one
			// wins.
			set {
				bool local = false;
				foreach (Item item in GetSubtypeList(false)) {
					if (item.Path == value) {
						local = true;
						this.subtype = item;
						updateParameterList();
					}
				}
				if (!local) {
					foreach (Item item in GetSubtypeList(true)) {
						if (item.Path == value) {
							this.subtype = item;
							updateParameterList();
						}
					}
				}
			}
		}

		public string SubtypeId {
			get {
				if (this.subtype == null) {
					return null;
				}
				return this.subtype.Path;
			}
			set {
				// Assigning the current path does nothing. Otherwise subtype is cleared first, so
				// a failed lookup leaves it null when the exception is thrown.
				if (this.subtype == null || this.subtype.Path != value) {
					this.subtype = null;
					foreach (Item item in GetSubtypeList(false)) {
						if (item.Path == value) {
							this.subtype = item;
							updateParameterList();
						}
					}
					if (this.subtype == null) {
						foreach (Item item in GetSubtypeList(true)) {
							if (item.Path == value) {
								this.subtype = item;
								updateParameterList();
							}
						}
					}
					if (this.subtype == null) {
						throw new VersionControlException(Util.GetString(typeof(CommandTemplatePropertiesForm), "Unable to find \"{0}\" in Command Line Provider subtype list", value));
					}
				}
			}
		}

		public Hashtable Parameters {
			// Clearing first means the result holds only the current definition's parameters, read
			// from the rows. The caller gets a shallow copy.
			get {
				values.Clear();
				saveChanges();
				return (Hashtable)values.Clone();
			}
			set {
				// Entries are merged over existing values rather than replacing them, and null
				// only refreshes the rows.
				if (value != null) {
					foreach (DictionaryEntry entry in value) {
						this.values[entry.Key] = entry.Value;
					}
				}
				updateParameterList();
			}
		}

		/// <summary>
		/// Returns a copy of a cached list, or builds one. Templates from the application folder
		/// come first, then those from the per-user folder, keeping only XML files whose root has a
		/// Name attribute. When allowInternet is true, catalog entries are added after them.
		/// </summary>
		internal static Item[] GetSubtypeList(bool allowInternet) {
			if (withInternetList != null) {
				return withInternetList.ToArray();
			}
			if (!allowInternet && noInternetList != null) {
				return noInternetList.ToArray();
			}
			List<Item> list = new List<Item>();
			foreach (string s in Directory.GetFiles(Path.Combine(Util.ApplicationDirectory, @"Templates\VersionControl"), "*.xml")) {
				XmlDocument doc = new XmlDocument();
				doc.Load(s);
				if (doc.DocumentElement.HasAttribute("Name")) {
					list.Add(new Item(s, new CommandTemplateDefinition(doc.DocumentElement)));
				}
			}
			if (Directory.Exists(Path.Combine(Util.ApplicationDataDirectory, @"Templates\VersionControl"))) {
				foreach (string s in Directory.GetFiles(Path.Combine(Util.ApplicationDataDirectory, @"Templates\VersionControl"), "*.xml")) {
					XmlDocument doc = new XmlDocument();
					doc.Load(s);
					if (doc.DocumentElement.HasAttribute("Name")) {
						list.Add(new Item(s, new CommandTemplateDefinition(doc.DocumentElement)));
					}
				}
			}
			if (allowInternet) {
				try {
					WebRequest request = WebRequest.Create(Util.ResolveLink("toad://versioncontrol/"));
					WebResponse response = request.GetResponse();
					if (response.ContentType == "text/xml") {
						XmlDocument doc = new XmlDocument();
						doc.XmlResolver = null;
						doc.Load(response.GetResponseStream());
						foreach (XmlElement element in doc.SelectNodes("/VCClients/VersionControl")) {
							// A catalog entry is skipped when a loaded definition already has the
							// same Name and Version.
							bool alreadyExists = false;
							foreach (Item listItem in list) {
								if (listItem.Definition != null &&
									listItem.Definition.Name == element.GetAttribute("Name") &&
									listItem.Definition.Version == element.GetAttribute("Version")) {
									alreadyExists = true;
									break;
								}
							}
							if (!alreadyExists) {
								list.Add(new Item(element.GetAttribute("FileName"), element));
							}
						}
					}
				}
				catch { }
				withInternetList = list;
			}
			else {
				noInternetList = list;
			}
			return list.ToArray();
		}

		/// <summary>
		/// Local items carry a Definition. Catalog items carry Elem and have a null Definition
		/// until updateParameterList downloads them.
		/// </summary>
		internal sealed class Item : ImageListBoxItem {
			public string Path;
			public CommandTemplateDefinition Definition;
			public XmlElement Elem;

			/// <summary>
			/// The caption is the definition Name, followed by the author in parentheses unless the
			/// author is "Fabrikam Tools". The image index is -1.
			/// </summary>
			public Item(string path, CommandTemplateDefinition definition)
				: base(definition.Author != "Fabrikam Tools"
						? Util.GetString(
							typeof(CommandTemplatePropertiesForm),
							"{0} ({1})",
							definition.Name,
							definition.Author)
						: definition.Name, -1) {
				this.Path = path;
				this.Definition = definition;
			}

			/// <summary>
			/// The caption is Name and Version, for example "Tool 2", with " (author)" appended for
			/// other authors. The image index is 0, which marks the entry as not yet downloaded.
			/// </summary>
			public Item(string path, XmlElement elem)
				: base(null, 0) {
				this.Path = path;
				this.Value = Util.GetString(
					typeof(CommandTemplatePropertiesForm),
					"{0} {1}",
					elem.GetAttribute("Name"),
					elem.GetAttribute("Version")
				);
				string author = elem.GetAttribute("Author");
				if (author != null && author != "Fabrikam Tools") {
					this.Value = Util.GetString(
						typeof(CommandTemplatePropertiesForm),
						"{0} ({1})",
						this.Value,
						author
					);
				}
				this.Elem = elem;
			}
		}
	}
}
