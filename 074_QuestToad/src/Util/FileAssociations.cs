/*
 * Lists the file types the application can open, combining facilities registered under
 * Module/FileAssociation with the user's custom extension entries from the settings. Enumeration
 * yields one FileAssociation per facility and then one per custom entry, each custom entry bound
 * to the first facility flagged Default. DialogFilterForClass turns those associations into an
 * open-file dialog filter string, and GetAssociation picks the association for a file name.
 * CreateEditor then creates the editor for an association, reusing an open document when its
 * action allows only one. A single shared instance serves as the enumerable source.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Microsoft.Win32;
using Quest.Toad.ActionManagement;
using Quest.Toad.Gui;

namespace Quest.Toad.Util
{
	public sealed class FileAssociations: IEnumerable
	{
		FileAssociations()
		{
		}

		public static FileAssociations Instance
		{
			get
			{
				return FileAssociations.instance;
			}
		}

		static readonly FileAssociations instance = new FileAssociations();
		const string facilityPath = "Module/FileAssociation";

		public static string DialogFilter
		{
			get
			{
				return FileAssociations.DialogFilterForClass(null);
			}
		}

		public static string DialogFilterForClass(string className)
		{
			string result;
			if (className == null)
			{
				// Without a class, one filter covers every class: a leading "Supported Files"
				// entry listing all patterns, one entry per facility class, and the catch-all
				// entry last.
				List<string> classOrder = new List<string>();
				Dictionary<string, string> descriptionByClass = new Dictionary<string, string>();
				Dictionary<string, List<string>> filtersByClass = new Dictionary<string, List<string>>();
				List<string> allFilters = new List<string>();
				Dictionary<string, int> defaultFilterCount = new Dictionary<string, int>();
				string catchAllEntry = null;
				bool defaultSeen = false;
				foreach (FileAssociation fileAssociation in FileAssociations.Instance)
				{
					// An extension of "*" is the catch-all; when several exist, the last one
					// enumerated wins.
					if (fileAssociation.Extension == "*")
					{
						string filter = fileAssociation.Filter;
						catchAllEntry = fileAssociation.Description + " (" + filter + ")|" + filter;
					}
					else
					{
						string facilityClass = fileAssociation.Facility.ClassName;
						// A class keeps the description of its first association, unless the first
						// Default association of the run replaces it.
						if (descriptionByClass.ContainsKey(facilityClass) == false || (fileAssociation.Facility.Default && defaultSeen == false))
						{
							descriptionByClass[facilityClass] = fileAssociation.Description;
						}
						if (fileAssociation.Facility.Default && defaultSeen == false)
						{
							defaultSeen = true;
							classOrder.Remove(facilityClass);
							classOrder.Insert(0, facilityClass);
						}
						else if (classOrder.Contains(facilityClass) == false)
						{
							classOrder.Add(facilityClass);
						}
						if (filtersByClass.ContainsKey(facilityClass) == false)
						{
							filtersByClass[facilityClass] = new List<string>();
						}
						// Default patterns stay ahead of the others within their class, in arrival
						// order: defaults A and B and a non-default C arriving as A, C, B give the
						// list A, B, C.
						if (fileAssociation.Facility.Default)
						{
							int insertAt = defaultFilterCount.ContainsKey(facilityClass) ? defaultFilterCount[facilityClass] : 0;
							filtersByClass[facilityClass].Insert(insertAt, fileAssociation.Filter);
							insertAt++;
							defaultFilterCount[facilityClass] = insertAt;
						}
						else
						{
							filtersByClass[facilityClass].Add(fileAssociation.Filter);
						}
						if (allFilters.Contains(fileAssociation.Filter) == false)
						{
							// Patterns containing "sql" go to the front of the combined list; when
							// several do, the last one seen comes first.
							if (fileAssociation.Filter.Contains("sql"))
							{
								allFilters.Insert(0, fileAssociation.Filter);
							}
							else
							{
								allFilters.Add(fileAssociation.Filter);
							}
						}
					}
				}
				List<string> classEntries = new List<string>();
				foreach (string entryClass in classOrder)
				{
					StringBuilder shownPatterns = new StringBuilder();
					StringBuilder filterPatterns = new StringBuilder();
					foreach (string filter in filtersByClass[entryClass])
					{
						if (shownPatterns.Length > 0)
						{
							shownPatterns.Append(";");
							filterPatterns.Append(";");
						}
						shownPatterns.Append(filter);
						filterPatterns.Append(filter);
					}
					// Each entry has the form "Description (patterns)|patterns", for example
					// "Scripts (*.sql;*.txt)|*.sql;*.txt", with the shown half and the filter half
					// carrying the same ';'-joined patterns.
					classEntries.Add(string.Format("{0} ({1})|{2}", descriptionByClass[entryClass], shownPatterns, filterPatterns));
				}
				StringBuilder filterBuilder = new StringBuilder();
				// Sorting the finished entry strings cancels the default-first order of classOrder, so
				// entries end up in alphabetical order of description.
				classEntries.Sort();
				bool firstExtension = true;
				// The localized prefix already ends with '|', so the joined patterns that follow
				// form the filter half of the first entry.
				filterBuilder.Append(Global.GetString(typeof(FileAssociations), "Supported Files (*.*)|", new object[0]));
				foreach (string filter in allFilters)
				{
					if (firstExtension)
					{
						firstExtension = false;
					}
					else
					{
						filterBuilder.Append(";");
					}
					filterBuilder.Append(filter);
				}
				foreach (string entry in classEntries)
				{
					filterBuilder.Append('|');
					filterBuilder.Append(entry);
				}
				if (catchAllEntry != null)
				{
					filterBuilder.Append("|");
					filterBuilder.Append(catchAllEntry);
				}
				result = filterBuilder.ToString();
			}
			else
			{
				ArrayList entries = new ArrayList();
				string defaultEntries = null;
				string catchAllEntry = null;
				foreach (FileAssociation fileAssociation in FileAssociations.Instance)
				{
					// With a class name, only that class's associations count, and the names are
					// compared without regard to case.
					if (string.Compare(className, fileAssociation.Facility.ClassName, true) == 0)
					{
						string filter = fileAssociation.Filter;
						string value = fileAssociation.Description + " (" + filter + ")|" + filter;
						if (fileAssociation.Extension == "*")
						{
							catchAllEntry = value;
						}
						else if (fileAssociation.Facility.Default)
						{
							if (defaultEntries != null)
							{
								defaultEntries += "|";
								defaultEntries += value;
							}
							else
							{
								defaultEntries = value;
							}
						}
						else
						{
							entries.Add(value);
						}
					}
				}
				// Non-default entries are sorted; the default entries, joined by '|', go in front
				// and the catch-all goes last.
				entries.Sort();
				if (defaultEntries != null)
				{
					entries.Insert(0, defaultEntries);
				}
				if (catchAllEntry != null)
				{
					entries.Add(catchAllEntry);
				}
				StringBuilder filterBuilder = new StringBuilder();
				bool firstFilter = true;
				foreach (string entry in entries)
				{
					if (firstFilter)
					{
						firstFilter = false;
					}
					else
					{
						filterBuilder.Append('|');
					}
					filterBuilder.Append(entry);
				}
				result = filterBuilder.ToString();
			}
			return result;
		}

		/// <summary>
		/// Returns true if the user has write permission to the Classes Root.
		/// <para>In this case *\</para>
		/// We assume that if the user has permission to *\ they should have permission to other extensions as well.
		/// </summary>
		public static bool HasWritePermission
		{
			get
			{
				try
				{
                    // Tests access by creating and writing a throwaway subkey under the all-files
                    // class; the finally block closes and deletes it even if the write fails.
                    RegistryKey rkClasses = Registry.ClassesRoot.CreateSubKey(@"*\Quest.ToadStudio.TestKey");
					try
					{
						rkClasses.SetValue(null, "REMOVE THIS KEY");
					}
					finally
					{
						rkClasses.Close();
						Registry.ClassesRoot.DeleteSubKeyTree(@"*\Quest.ToadStudio.TestKey");
					}
				}
				catch (System.Security.SecurityException)
				{
					// Only access-denied failures mean no permission; other exceptions propagate
					// to the caller.
					return false;
				}
				catch (System.UnauthorizedAccessException)
				{
					return false;
				}
				return true;
			}
		}
		
		public static FileAssociation GetAssociation(string file)
		{
			// The lookup key is the extension without its dot, the whole name when there is no
			// extension, or "*" for an empty name; "a.SQL" gives "SQL".
			string text = Path.GetExtension(file);
			if (string.IsNullOrEmpty(text))
			{
				text = file;
			}
			else if (text.IndexOf(".") == 0)
			{
				text = text.Substring(1);
			}
			if (text.Length == 0)
			{
				text = "*";
			}
			FileAssociation result = null;
			foreach (FileAssociation fileAssociation in FileAssociations.instance)
			{
				// An association may list several extensions separated by commas; the first exact
				// match, ignoring case, returns at once, while a "*" entry is kept as a fallback,
				// the last one seen winning.
				foreach (string associationExtension in fileAssociation.Extension.Split(new char[]
				{
					','
				}))
				{
					if (string.Compare(associationExtension, text, true) == 0)
					{
						result = fileAssociation;
						return result;
					}
					if (associationExtension == "*")
					{
						result = fileAssociation;
					}
				}
			}
			if (result != null)
			{
				return result;
			}
			// Throws when nothing matches and there is no catch-all association.
			throw new Exception(Global.GetString(typeof(FileAssociations), "Unknown file type", new object[0]));
		}

		public static IEditControlOpen CreateEditor(FileAssociation association)
		{
			// The facility must create an IEditControlOpen, or the cast throws.
			IEditControlOpen editControlOpen = (IEditControlOpen)association.Facility.CreateInstance();
			ActionEntry actionByType = ActionManager.GetActionByType(editControlOpen.GetType());
			// For actions that allow only one document, an already open document with the action's
			// guid is returned, and the instance just created is disposed.
			if (actionByType != null && actionByType.AllowMultipleDocs == false)
			{
				DocumentForm documentForm = Global.MainForm.SelectDocumentByGuid(actionByType.Guid);
				if (documentForm != null)
				{
					IDisposable disposable = editControlOpen as IDisposable;
					if (disposable != null)
					{
						disposable.Dispose();
					}
					return documentForm;
				}
			}
			DocumentForm newDocumentForm = editControlOpen as DocumentForm;
			// A new document form without a guid takes the action's guid, which is what the
			// single-document lookup above searches by.
			if (newDocumentForm != null && newDocumentForm.Guid == Guid.Empty && actionByType != null)
			{
				newDocumentForm.Guid = actionByType.Guid;
			}
			return editControlOpen;
		}

		#region IEnumerable Members

		public IEnumerator GetEnumerator()
		{
			// Facilities and custom associations are requested again on each call, so every
			// enumeration starts from their current state.
			return new FileAssociations.AssociationEnumerator(FacilityFactory.GetFacilities(facilityPath), Global.Settings.CustomAssociations);
		}

		private class AssociationEnumerator : IEnumerator
		{
			public AssociationEnumerator(Facility[] facilities, SortedList customList)
			{
				this.facilities = facilities;
				this.customList = customList;
				this.Reset();
			}

			Facility[] facilities;
			Facility defaultFacility;
			int position;
			SortedList customList;

			#region IEnumerator Members

			public void Reset()
			{
				this.position = -1;
			}

			public object Current
			{
				get
				{
					// Positions past the facility array index into the custom list; with 3
					// facilities, position 4 reads custom entry 1.
					if (this.position >= this.facilities.Length)
					{
						string value = this.customList.GetByIndex(this.position - this.facilities.Length) as string;
						string key = this.customList.GetKey(this.position - this.facilities.Length) as string;
						return new FileAssociation(this.defaultFacility, key, value);
					}
					return new FileAssociation(this.facilities[this.position]);
				}
			}

			public bool MoveNext()
			{
				this.position++;
				// The default facility is picked up as the enumerator passes it, so the custom
				// entries, which all come after the facilities, see it; it stays null if no
				// facility is Default.
				if (this.defaultFacility == null && this.position < this.facilities.Length)
				{
					Facility facility = this.facilities[this.position];
					if (facility.Default)
					{
						this.defaultFacility = facility;
					}
				}
				// The total length is the number of facilities plus the number of custom entries.
				return this.position < this.facilities.Length + this.customList.Count;
			}

			#endregion
		}

		#endregion
	}
}
