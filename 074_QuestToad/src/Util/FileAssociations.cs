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
	/// <summary>
	/// Singleton list of file associations, built from facilities plus the user's custom
	/// associations, and the source of open-dialog filter strings.
	/// </summary>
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

		/// <summary>
		/// With null, builds the filter for all classes: first "Supported Files" with every
		/// pattern, with patterns containing "sql" moved to the front, then one entry per class
		/// sorted by text, then the catch-all entry last.
		/// </summary>
		public static string DialogFilterForClass(string className)
		{
			string result;
			if (className == null)
			{
				List<string> list = new List<string>();
				Dictionary<string, string> dictionary = new Dictionary<string, string>();
				Dictionary<string, List<string>> dictionary2 = new Dictionary<string, List<string>>();
				List<string> list2 = new List<string>();
				Dictionary<string, int> dictionary3 = new Dictionary<string, int>();
				string str = null;
				bool defaultSeen = false;
				foreach (FileAssociation fileAssociation in FileAssociations.Instance)
				{
					if (fileAssociation.Extension == "*")
					{
						string text = fileAssociation.Filter;
						str = fileAssociation.Description + " (" + text + ")|" + text;
					}
					else
					{
						string className2 = fileAssociation.Facility.ClassName;
						// The first Default facility met decides the description of its class and
						// puts that class first; later Default facilities do not change this.
						if (dictionary.ContainsKey(className2) == false || (fileAssociation.Facility.Default && defaultSeen == false))
						{
							dictionary[className2] = fileAssociation.Description;
						}
						if (fileAssociation.Facility.Default && defaultSeen == false)
						{
							defaultSeen = true;
							list.Remove(className2);
							list.Insert(0, className2);
						}
						else if (list.Contains(className2) == false)
						{
							list.Add(className2);
						}
						if (dictionary2.ContainsKey(className2) == false)
						{
							dictionary2[className2] = new List<string>();
						}
						if (fileAssociation.Facility.Default)
						{
							// Default filters are inserted in the order they arrive ahead of
							// non-default ones. For example, defaults A and B and a plain C give
							// A;B;C.
							int num = dictionary3.ContainsKey(className2) ? dictionary3[className2] : 0;
							dictionary2[className2].Insert(num, fileAssociation.Filter);
							num++;
							dictionary3[className2] = num;
						}
						else
						{
							dictionary2[className2].Add(fileAssociation.Filter);
						}
						if (list2.Contains(fileAssociation.Filter) == false)
						{
							if (fileAssociation.Filter.Contains("sql"))
							{
								list2.Insert(0, fileAssociation.Filter);
							}
							else
							{
								list2.Add(fileAssociation.Filter);
							}
						}
					}
				}
				List<string> list3 = new List<string>();
				foreach (string text2 in list)
				{
					StringBuilder stringBuilder = new StringBuilder();
					StringBuilder stringBuilder2 = new StringBuilder();
					foreach (string text3 in dictionary2[text2])
					{
						if (stringBuilder.Length > 0)
						{
							stringBuilder.Append(";");
							stringBuilder2.Append(";");
						}
						stringBuilder.Append(text3);
						stringBuilder2.Append(text3);
					}
					list3.Add(string.Format("{0} ({1})|{2}", dictionary[text2], stringBuilder, stringBuilder2));
				}
				StringBuilder stringBuilder3 = new StringBuilder();
				// Sorting the finished entry strings cancels the default-first order of list, so
				// entries end up in alphabetical order of description.
				list3.Sort();
				bool firstExtension = true;
				stringBuilder3.Append(Global.GetString(typeof(FileAssociations), "Supported Files (*.*)|", new object[0]));
				foreach (string text4 in list2)
				{
					if (firstExtension)
					{
						firstExtension = false;
					}
					else
					{
						stringBuilder3.Append(";");
					}
					stringBuilder3.Append(text4);
				}
				foreach (string text5 in list3)
				{
					stringBuilder3.Append('|');
					stringBuilder3.Append(text5);
				}
				if (str != null)
				{
					stringBuilder3.Append("|");
					stringBuilder3.Append(str);
				}
				result = stringBuilder3.ToString();
			}
			else
			{
				ArrayList arrayList = new ArrayList();
				string text6 = null;
				string text7 = null;
				foreach (FileAssociation fileAssociation2 in FileAssociations.Instance)
				{
					// With a class name, the default entries are joined first, then the others
					// sorted, then the catch-all last. The match ignores case.
					if (string.Compare(className, fileAssociation2.Facility.ClassName, true) == 0)
					{
						string text = fileAssociation2.Filter;
						string value = fileAssociation2.Description + " (" + text + ")|" + text;
						if (fileAssociation2.Extension == "*")
						{
							text7 = value;
						}
						else if (fileAssociation2.Facility.Default)
						{
							if (text6 != null)
							{
								text6 += "|";
								text6 += value;
							}
							else
							{
								text6 = value;
							}
						}
						else
						{
							arrayList.Add(value);
						}
					}
				}
				arrayList.Sort();
				if (text6 != null)
				{
					arrayList.Insert(0, text6);
				}
				if (text7 != null)
				{
					arrayList.Add(text7);
				}
				StringBuilder stringBuilder4 = new StringBuilder();
				bool firstFilter = true;
				foreach (string text8 in arrayList)
				{
					if (firstFilter)
					{
						firstFilter = false;
					}
					else
					{
						stringBuilder4.Append('|');
					}
					stringBuilder4.Append(text8);
				}
				result = stringBuilder4.ToString();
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
                    // Writes and deletes a test key under "*" to probe write access. Any other
                    // exception passes to the caller.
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
					return false;
				}
				catch (System.UnauthorizedAccessException)
				{
					return false;
				}
				return true;
			}
		}
		
		/// <summary>
		/// A name with no extension is matched whole; an empty result becomes "*". An exact match
		/// in the comma-separated extensions wins at once, otherwise the last "*" association seen
		/// is used; with neither, it throws.
		/// </summary>
		public static FileAssociation GetAssociation(string file)
		{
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
				foreach (string text2 in fileAssociation.Extension.Split(new char[]
				{
					','
				}))
				{
					if (string.Compare(text2, text, true) == 0)
					{
						result = fileAssociation;
						return result;
					}
					if (text2 == "*")
					{
						result = fileAssociation;
					}
				}
			}
			if (result != null)
			{
				return result;
			}
			throw new Exception(Global.GetString(typeof(FileAssociations), "Unknown file type", new object[0]));
		}

		public static IEditControlOpen CreateEditor(FileAssociation association)
		{
			IEditControlOpen editControlOpen = (IEditControlOpen)association.Facility.CreateInstance();
			ActionEntry actionByType = ActionManager.GetActionByType(editControlOpen.GetType());
			// For single-document editors, an open document with the action's Guid is reused and
			// the new instance is disposed.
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
			DocumentForm documentForm2 = editControlOpen as DocumentForm;
			if (documentForm2 != null && documentForm2.Guid == Guid.Empty && actionByType != null)
			{
				documentForm2.Guid = actionByType.Guid;
			}
			return editControlOpen;
		}

		#region IEnumerable Members

		public IEnumerator GetEnumerator()
		{
			return new FileAssociations.AssociationEnumerator(FacilityFactory.GetFacilities(facilityPath), Global.Settings.CustomAssociations);
		}

		/// <summary>
		/// Yields facilities first, then custom entries. The custom entries use the first Default
		/// facility, which is found only while the facilities are being stepped through.
		/// </summary>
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
				if (this.defaultFacility == null && this.position < this.facilities.Length)
				{
					Facility facility = this.facilities[this.position];
					if (facility.Default)
					{
						this.defaultFacility = facility;
					}
				}
				// Reaching the custom entries relies on MoveNext having passed every facility
				// first, so a custom entry is built with a null facility when none is Default.
				return this.position < this.facilities.Length + this.customList.Count;
			}

			#endregion
		}

		#endregion
	}
}
