/*
 * Finds the workbooks open in running Excel instances and collects each workbook's worksheet names
 * and named ranges. LoadExcelAssemblies first picks the newest Excel interop assembly that loads.
 * Every Excel call after that is made late-bound, through reflection on types from that assembly.
 * GetExcelInstances walks the COM running object table and turns each entry into an Excel
 * Application object. It hands each one to GetWorkbooksAndWorksheets, which fills one shared
 * SortedList keyed by workbook name. Property and method calls are retried with en-US culture when
 * the first attempt throws.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using Quest.Toad.Processing;

namespace Quest.Toad.ImportExport.Writers {
	//---------------------------------------------------------------------------
	internal class ExcelInstanceEngine {
		/// <summary>
		/// Strong names that LoadExcelAssemblies tries, newest first; the 10.0 entry carries a
		/// different public key token from the other three.
		/// </summary>
		public const string ExcelAssembly2010 = "Microsoft.Office.Interop.Excel, Version=14.0.0.0, Culture=neutral, PublicKeyToken=71e9bce111e9429c";
		public const string ExcelAssembly2007 = "Microsoft.Office.Interop.Excel, Version=12.0.0.0, Culture=neutral, PublicKeyToken=71e9bce111e9429c";
		public const string ExcelAssembly2003 = "Microsoft.Office.Interop.Excel, Version=11.0.0.0, Culture=neutral, PublicKeyToken=71e9bce111e9429c";
		public const string ExcelAssembly2002 = "Microsoft.Office.Interop.Excel, Version=10.0.4504.0, Culture=neutral, PublicKeyToken=31bf3856ad364e35";

		/// <summary>
		/// Culture used for the retry in TryCultureGetProperty and TryCultureMethod.
		/// </summary>
		private static CultureInfo CultureInfoUSEN = new CultureInfo("en-US");

		/// <summary>
		/// Supplies the bind context that BuildMonikerList reads the running object table from and
		/// that GetDisplayName needs.
		/// </summary>
		[DllImport("ole32.dll")]
		private static extern int CreateBindCtx(uint dwReserved, out IBindCtx ppBindCtx);

		//---------------------------------------------------------------------------
		/// <summary>
		/// Returns all running instances of Excel.
		/// </summary>
		internal static SortedList GetExcelInstances() {
			// Returns null only when no interop assembly loads; otherwise it returns a SortedList,
			// possibly empty, that maps workbook name to ExcelInfoNode in name order.
			SortedList workbookList = new SortedList();
			Assembly excelPIA = null;
			Version excelVersion = null;
			LoadExcelAssemblies(ref excelPIA, ref excelVersion);

			if (excelPIA == null) {
				return null;
			}

			IBindCtx context;
			List<IMoniker> allObjects = new List<IMoniker>();

			CreateBindCtx(0, out context);
			try {
				Type applicationType = excelPIA.GetType("Microsoft.Office.Interop.Excel.Application");
				Type workbookType = excelPIA.GetType("Microsoft.Office.Interop.Excel.Workbook");
	
				// Snapshot of the monikers registered at this moment; objects registered later are
				// not seen.
				allObjects = BuildMonikerList(context);

				string name;
				Type type;

				foreach (IMoniker moniker in allObjects) {
					// A failure for one moniker is printed and the loop goes on, so an entry that
					// is not Excel or cannot be bound does not stop the scan.
					try {
						moniker.GetDisplayName(context, null, out name);
						type = null;
						// Names starting with "!{" carry a class id in braces that may resolve to
						// a COM type; any other name leaves type null and is bound below as a
						// workbook.
						if (name.StartsWith("!{")) {
							Console.WriteLine("--------------------");
							Console.WriteLine("   Path: {0}", name);
							if (name.StartsWith("!{")) {
								int termination = name.IndexOf("}");
								// With "}" at index 38 after a 36-character GUID, Substring(1, 38)
								// takes exactly the braced GUID, from index 1 through 38.
								type = Type.GetTypeFromCLSID(new Guid(name.Substring(1, termination)));
							} else if (name.StartsWith("{")) {
								int termination = name.IndexOf("}");
								type = Type.GetTypeFromCLSID(new Guid(name.Substring(0, termination)));
							} else if (name.StartsWith("!")) {
								type = Type.GetTypeFromProgID(name);
							}
						}

						object targetObject = null;
						// A null type or the Workbook type binds to a workbook, whose Application
						// property yields the owning Excel instance; when neither branch applies,
						// targetObject stays null and the next call does nothing.
						if (type == null || type == workbookType) {
							object fileMoniker = Marshal.BindToMoniker(name);

							targetObject = workbookType.InvokeMember("Application", BindingFlags.GetProperty, null, fileMoniker, null);
						} else if (type == excelPIA.GetType("Microsoft.Office.Interop.Excel.ApplicationClass")) {
							targetObject = Marshal.BindToMoniker(name);
						}
						GetWorkbooksAndWorksheets(excelPIA, targetObject, workbookList);
					} catch (Exception ex) {
						Console.WriteLine(ex.Message);
					}
				}
				//If we haven't gotten anything, try to get the active object 
				if (workbookList.Count == 0) {
					// Fallback when the table yielded no workbook; if no Excel.Application is
					// registered, the call throws and the outer catch prints the error, leaving
					// the list empty.
					object app = Marshal.GetActiveObject("Excel.Application");
					if (app != null) {
						GetWorkbooksAndWorksheets(excelPIA, app, workbookList);
					}
				}
			} catch (Exception ex) {
				Console.WriteLine(ex.Message);
			} finally {
				allObjects.Clear();
				// The bind context is released even when enumeration fails.
				Marshal.ReleaseComObject(context);
			}
			return workbookList;
		}

		//---------------------------------------------------------------------------
		internal static object TryCultureGetProperty(Type type, string property, object target, params object[] args) {

			// Tries the call with the default culture first; on any exception it repeats the call
			// once with en-US, and a second failure propagates to the caller.
			object ret = null;
			try {
				ret = type.InvokeMember(property, BindingFlags.GetProperty, null, target, args);
			} catch {
				ret = type.InvokeMember(property, BindingFlags.GetProperty, null, target, args, CultureInfoUSEN);
			}

			return ret;
		}

		//---------------------------------------------------------------------------
		internal static object TryCultureMethod(Type type, string method, object target, params object[] args) {

			// Same retry scheme as TryCultureGetProperty, but it invokes a method instead of
			// reading a property.
			object ret = null;
			try {
				ret = type.InvokeMember(method, BindingFlags.InvokeMethod, null, target, args);
			} catch {
				ret = type.InvokeMember(method, BindingFlags.InvokeMethod, null, target, args, CultureInfoUSEN);
			}

			return ret;
		}

		//---------------------------------------------------------------------------
		private static List<IMoniker> BuildMonikerList(IBindCtx ppBindCtx) {
			// Pulls monikers one at a time. Next returns 0 only when it filled the one-slot
			// buffer, so any other value ends the loop, and a null fetched pointer is allowed
			// because just one element is requested.
			List<IMoniker> allObjects = new List<IMoniker>();
			IEnumMoniker enumerator;
			IRunningObjectTable table;
			ppBindCtx.GetRunningObjectTable(out table);
			table.EnumRunning(out enumerator);

			try {
				enumerator.Reset();
				IMoniker[] monikerBuffer = new IMoniker[1];
				IntPtr fetched = IntPtr.Zero;
				
				while (true) {
					int r = enumerator.Next(1, monikerBuffer, fetched);
					if (r != 0) {
						break;
					}
					// AddRange copies the buffer's single reference, so reusing the buffer on the
					// next call keeps earlier entries.
					allObjects.AddRange(monikerBuffer);
				}
			} finally {
				Marshal.ReleaseComObject(enumerator);
			}

			return allObjects;
		}

		//---------------------------------------------------------------------------
		private static SortedList GetWorkbooksAndWorksheets(Assembly excelPIA, object app, SortedList workbookList) {

			// Does nothing when either argument is null, as when a moniker bound to neither a
			// workbook nor an application; it adds to the list it was given and returns that same
			// list.
			if (excelPIA != null && app != null) {

				Type applicationType = excelPIA.GetType("Microsoft.Office.Interop.Excel.Application");
				Type workbooksType = excelPIA.GetType("Microsoft.Office.Interop.Excel.Workbooks");
				Type workbookType = excelPIA.GetType("Microsoft.Office.Interop.Excel.Workbook");

				object workbooks = TryCultureGetProperty(applicationType, "Workbooks", app, null);
				try {
					int count = (int)TryCultureGetProperty(workbooksType, "Count", workbooks, null);
					// Excel collections count from 1, so i runs 1 through Count inclusive; a Count
					// of 3 reads Item(1), Item(2) and Item(3).
					for (int i = 1; i <= count; i++) {
						object currentWorkbook = null;  
						try {
							currentWorkbook = TryCultureGetProperty(workbooksType, "Item", workbooks, new object[] {i});
							string name = (string)TryCultureGetProperty(workbookType, "Name", currentWorkbook, null);

							// The first workbook seen under a name wins; a same-named workbook met
							// later is skipped, which also keeps SortedList.Add from throwing on a
							// duplicate key.
							if (!string.IsNullOrEmpty(name) && !workbookList.Contains(name)) {
								ExcelInfoNode excelInfoNode = new ExcelInfoNode(name);
								excelInfoNode.Worksheets.AddRange(getWorkSheets(excelPIA, currentWorkbook));
								excelInfoNode.NamedRanges.AddRange(getNamedRanges(excelPIA, currentWorkbook));
								workbookList.Add(name, excelInfoNode);
							}
							currentWorkbook = null;
						} catch (Exception e) {
							// A failing workbook is skipped and the loop continues; the exception
							// propagates only when its Message is null.
							if (e.Message == null) {
				                throw;
				            }
						} finally {
							currentWorkbook = null;
						}
					}
				} finally {
					workbooks = null;
				}
			}
			return workbookList;
		}

		//---------------------------------------------------------------------------
		private static List<string> getWorkSheets(Assembly excelPIA, object workbook) {
			// Collects worksheet names in collection order, skipping empty and repeated names; a
			// null Worksheets collection gives an empty list.
			List<string> workSheets = new List<string>();
			object worksheets = null;
			object wSheet = null;
			try {
				Type workbookType = excelPIA.GetType("Microsoft.Office.Interop.Excel.Workbook");
				Type worksheetTypeCollection = excelPIA.GetType("Microsoft.Office.Interop.Excel.Sheets");
				Type worksheetType = excelPIA.GetType("Microsoft.Office.Interop.Excel.Worksheet");

				worksheets = TryCultureGetProperty(workbookType, "Worksheets", workbook, null);

				if (worksheets != null) {
					int workSheetCount = (int)TryCultureGetProperty(worksheetTypeCollection, "Count", worksheets, null);

					for (int i = 1; i <= workSheetCount; i++) {
						wSheet = TryCultureGetProperty(worksheetTypeCollection, "Item", worksheets, new object[] { i });
	
						try {
							if (wSheet != null) {
								string wSheetName = (string)TryCultureGetProperty(worksheetType, "Name", wSheet, null);
								if (!string.IsNullOrEmpty(wSheetName) && !workSheets.Contains(wSheetName)) {
									workSheets.Add(wSheetName);
								}
							}
						} finally {
							wSheet = null;
						}
					}
				}
				
			} finally {
				wSheet = null;
				worksheets = null;
			}
			return workSheets;
		}

		//---------------------------------------------------------------------------
		private static List<NamedRange> getNamedRanges(Assembly excelPIA, object workbook) {
			// Builds one NamedRange per distinct name in the workbook's Names collection, with its
			// RefersTo formula parsed by the NamedRange constructor.
			List<NamedRange> namedRanges = new List<NamedRange>();
			object names = null;
			object named = null;
			try {
				Type workbookType = excelPIA.GetType("Microsoft.Office.Interop.Excel.Workbook");
				Type namedTypeCollection = excelPIA.GetType("Microsoft.Office.Interop.Excel.Names");
				Type namedType = excelPIA.GetType("Microsoft.Office.Interop.Excel.Name");

				names = TryCultureGetProperty(workbookType, "Names", workbook, null);

				int nameCount = (int)TryCultureGetProperty(namedTypeCollection, "Count", names, null);

				for (int i = 1; i <= nameCount; i++) {
					// Item is called as a method, with the index in first position and the two
					// remaining arguments passed as Type.Missing.
					named = TryCultureMethod(namedTypeCollection, "Item", names, new object[] { i, Type.Missing, Type.Missing });
	
					try {
						string namedRangeName = (string)TryCultureGetProperty(namedType, "Name", named, null);
						// The probe object has a null formula, so nothing is parsed, and Contains
						// still matches because equality compares Name only.
						if (!string.IsNullOrEmpty(namedRangeName) && !namedRanges.Contains(new NamedRange(namedRangeName, null))) {
							string nameFormula = (string)TryCultureGetProperty(namedType, "RefersTo", named, null);
							namedRanges.Add(new NamedRange(namedRangeName, nameFormula));
						}
					} finally {
						named = null;
					}
				}
			} finally {
				names = null;
				named = null;
			}
			return namedRanges;
		}

		/// <summary>
		/// The outputted excelVersion is the minimum value of the latest version.  Not all versions of Excel will support 
		/// this version value.  Excel typically maintains compatibility with previous versions.  So, a newer version of Excel
		/// might be able to  write a file that had a minimum compatible version of Excel 2000.  
		/// </summary>
		internal static void LoadExcelAssemblies(ref Assembly excelPIA, ref Version excelVersion) {
			// Each load is tried only while excelPIA is still null, newest first, and a failed
			// load is ignored. excelVersion is set only together with a successful load, so if all
			// four fail, both ref arguments keep what the caller passed in.
			using (new Busy()) {
				try {
					excelPIA = AppDomain.CurrentDomain.Load(ExcelAssembly2010);
					excelVersion = new Version(14, 0, 0);
				} catch {
				}
				try {
					if (excelPIA == null) {
						excelPIA = AppDomain.CurrentDomain.Load(ExcelAssembly2007);
						excelVersion = new Version(12, 0, 0);
					}
				} catch {
				}
				try {
					if (excelPIA == null) {
						excelPIA = AppDomain.CurrentDomain.Load(ExcelAssembly2003);
						excelVersion = new Version(11, 0, 0);
					}
				} catch {
				}
				try {
					if (excelPIA == null) {
						excelPIA = AppDomain.CurrentDomain.Load(ExcelAssembly2002);
						excelVersion = new Version(10, 0, 4504);
					}
				} catch {
				}
			}
		}
	}
}
