using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Text;
using System.Windows.Forms;

using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.BandedGrid;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

using Quest.Toad.Util;
using Quest.Toad.Util.Iterators;
using Quest.FastData;
using Quest.Toad.Db;

namespace Quest.Toad.Grid {
	/// <summary>
	/// Provide implementation of creation of
	/// some predefined repositories.
	/// </summary>
	public class RepositoryGenerator : IDisposable {

		#region Constants

		/// <summary>
		/// Formal name of numeric editor.
		/// </summary>
		public const string NumberEditorType = " NumberEditor";


		/// <summary>
		/// Formal name of excluding column editor.
		/// </summary>
		public const string ExcludeEditorType = " ExcludeEditor";

		/// <summary>
		/// Formal name of DateTime editor.
		/// </summary>
		public const string DateEditorType = " DateEditor";
		/// <summary>
		/// Formal name of integer editor.
		/// </summary>
		public const string IntegerEditorType = " IntegerEditor";
		/// <summary>
		/// Formal name of text editor.
		/// </summary>
		public const string TextEditorType = " TextEditor";
		/// <summary>
		/// Formal name of GUID editor.
		/// </summary>
		public const string GuidEditorType = " GuidEditor";
		/// <summary>
		/// Formal name of string editor.
		/// </summary>
		public const string StringEditorType = " StringEditor";
		/// <summary>
		/// Formal name of expanded string editor.
		/// </summary>
		public const string StringExpandedEditorType = " StringExpandedEditor";
		/// <summary>
		/// Formal name of XML editor.
		/// </summary>
		public const string XmlEditorType = " XmlEditor";
		/// <summary>
		/// Formal name of expanded XML editor.
		/// </summary>
		public const string XmlExpandedEditorType = " XmlExpandedEditor";
		/// <summary>
		/// Formal name of blob editor.
		/// </summary>
		public const string BlobEditorType = " BlobEditor";
		/// <summary>
		/// Formal name of time span editor.
		/// </summary>
		public const string TimeSpanEditorType = " TimeSpanEditor";
		/// <summary>
		/// Formal name of check editor.
		/// </summary>
		public const string CheckEditorItem = " CheckEditor";

		/// <summary>
		/// Represents the default null text.
		/// </summary>
		public const string CellNullTextDefault = "{null}";

		#endregion

		#region Fields

		/// <summary>
		/// The target.
		/// </summary>
		readonly IRepositoryHolder target;

		/// <summary>
		/// Accept expanded edit.
		/// </summary>
		private bool acceptExpandedEdit;
		/// <summary>
		/// Value of expanded edit.
		/// </summary>
		private string valueExpandedEdit;

		#endregion

		#region Private Fields

		private Dictionary<Type, RepositoryItem> customEditors = null;

		private string cellNullText = CellNullTextDefault;

		#endregion
		#region Constructor

		/// <summary>
		/// Creates enw repository item generator.
		/// </summary>
		/// <param name="target"></param>
		public RepositoryGenerator(IRepositoryHolder target) {
			this.target = target;
		}

		#endregion // Constructor


		public bool ForceEditable(RepositoryItem item) {
			if (item != null && item.Tag as string == ExcludeEditorType) return true;
			return false;
		}


		/// <summary>
		/// Generates editors based on specified column.
		/// </summary>
		/// <param name="dataColumn"></param>
		/// <returns></returns>
		public RepositoryItem RepositoryItem(FastColumn dataColumn) {
			bool suppress = dataColumn.ExtendedProperties.Contains("ExcludeAdapter");
			RepositoryItem result = null;
			if(target.Connection != null) {
				// A registered custom editor for the .NET type wins over every native-type or
				// format lookup.
				result = CustomEditor(dataColumn.DataType);
				if((result == null) && !suppress && dataColumn.ExtendedProperties.ContainsKey("NativeDataType")) {
					// The lookup tries the connection-qualified key "connectionType:nativeType"
					// first, then the bare native type, so a format registered for one server type
					// overrides a generic one.
					result = GetEditorForNativeType(string.Format("{0}:{1}", target.Connection.Type, (string)dataColumn.ExtendedProperties["NativeDataType"]),
						target.Repositories, dataColumn);
					if(result == null) {
						result = GetEditorForNativeType((string)dataColumn.ExtendedProperties["NativeDataType"],
							target.Repositories, dataColumn);
					}

					//
					// Use or create connection specific repository item
					//
					if(result == null) {
						// With no custom format for the native type, the connection builds its own
						// editor for the column.
						result = ((Connection)target.Connection).GetRepositoryItem(dataColumn, target.Repositories);
					} else {
						// A format-based editor still passes through the connection so it can
						// apply its own adjustments.
						((Connection)target.Connection).CustomRepositoryItem(result);
					}
				}
				if(result != null) {
					RepositoryItemCheckEdit checkEditor = result as RepositoryItemCheckEdit;
					RepositoryItemImageComboBox imageEditor = null;
					if(checkEditor != null) {
						checkEditor.GlyphAlignment = DevExpress.Utils.HorzAlignment.Center;
						checkEditor.Caption = string.Empty;
					} else if((imageEditor = result as RepositoryItemImageComboBox) != null) {
						imageEditor.GlyphAlignment = HorzAlignment.Center;
					}

					// A bare RepositoryItem base instance is treated as "no editor", so the grid
					// falls back to its own default editor for the column.
					if (result.GetType() == typeof(RepositoryItem)) return null;

					// Registered custom editors are shared with their owner, so their null text is
					// left as the owner set it.
					if(!IsCustomEditor(result)) {
						result.NullText = CellNullText;
					}
					return result;
				}
			}

			// Excluded columns get the exclude editor only when neither a custom nor a connection
			// editor was found, and the connection path is skipped entirely for them.
			if(suppress) {
				return ExcludeEditor();
			}

			if(dataColumn.ExtendedProperties.ContainsKey("NativeDataType")) {
				string serverType = string.Empty;
				// Without a target connection the current global connection supplies the server
				// type; with neither, the key becomes ":nativeType".
				if (target.Connection != null) {
					serverType = target.Connection.Type;
				} else if (Global.CurrentConnection != null) {
					serverType = Global.CurrentConnection.Type;
				}
				result = GetEditorForNativeType(String.Format("{0}:{1}", serverType, (string)dataColumn.ExtendedProperties["NativeDataType"]), target.Repositories, dataColumn);
				if (result == null) {
					result = GetEditorForNativeType((string)dataColumn.ExtendedProperties["NativeDataType"],
						target.Repositories, dataColumn);

				}
				if(result != null) {
					// Use or create native specific type editor
					result.NullText = CellNullText;
					return result;
				}
			}
			// XML handling applies only to string columns that carry the "XML" extended property.
			result = RepositoryItemPredefined(dataColumn.DataType, dataColumn.DataType == typeof(string) && dataColumn.ExtendedProperties.Contains("XML"));
			if(result != null) {
				result.NullText = CellNullText;
			}
			return result;
		}

		/// <summary>
		/// Repository item for different types.
		/// </summary>
		/// <param name="columnType">Type of column.</param>
		/// <param name="bStringAsXml">If type is string and bnStringAsXml is true
		/// repository item will be for xml data strings.</param>
		/// <param name="sNativeTypeName">Native DBMS-specific type name.</param>
		/// <param name="bUseExclude">If needed to exclude from columns the exclude repository item will be created. (To be used for Parent Columns)</param>
		/// <param name="bIsSpecialServerType">ODP.NET specific for now.</param>
		/// <returns></returns>
		public RepositoryItem RepositoryItem(Type columnType, bool bStringAsXml = false,
				string sNativeTypeName = null, bool bUseExclude = false, bool bIsSpecialServerType = false) {
			RepositoryItem result = CustomEditor(columnType);
			if (target.Connection != null) {
				// The native type name here is used as given, without a connection prefix, and
				// only when a connection exists.
				if (result == null && !bUseExclude && null != sNativeTypeName) {
					result = GetEditorForNativeType(sNativeTypeName, target.Repositories, null, columnType, bIsSpecialServerType);
					if (result == null) {
						result = ((Connection)target.Connection).GetRepositoryItem(columnType, target.Repositories, bIsSpecialServerType);
					} else {
						((Connection)target.Connection).CustomRepositoryItem(result);
					}
				} 
			}
			if(result != null) {
				RepositoryItemCheckEdit checkEditor = result as RepositoryItemCheckEdit;
				RepositoryItemImageComboBox imageEditor = null;
				if(checkEditor != null) {
					checkEditor.GlyphAlignment = DevExpress.Utils.HorzAlignment.Center;
					checkEditor.Caption = string.Empty;

				} else if((imageEditor = result as RepositoryItemImageComboBox) != null) {
					imageEditor.GlyphAlignment = HorzAlignment.Center;
				}
				if (result.GetType() == typeof(RepositoryItem)) return null;
				if(!IsCustomEditor(result)) {
					result.NullText = CellNullText;
				}
				return result;
			}
			// Exclusion is only returned when no custom or connection editor came back first.
			if(bUseExclude) {
				return ExcludeEditor();
			}
			result = RepositoryItemPredefined(columnType, bStringAsXml);
			if(result != null) {
				result.NullText = CellNullText;
			}
			return result;
		}

		/// <summary>
		/// Order matters: integer types are tested before general numeric types, and anything
		/// unrecognised falls back to a plain text editor.
		/// </summary>
		private RepositoryItem RepositoryItemPredefined(Type columnType, bool stringAsXml) {
			if(Connection.IsIntegerType(columnType, target.Connection)) {
				return IntegerEditor();
			} else if(Connection.IsNumericType(columnType, target.Connection)) {
				return NumberEditor();
			} else if(columnType == typeof(bool)) {
				return CheckEditor();
			} else if(columnType == typeof(DateTime)) {
				return DateEditor();
			} else if(columnType == typeof(TimeSpan)) {
				return TimeSpanEditor();
			} else if(columnType == typeof(Byte[])) {
				return BlobEditor();
			} else if(columnType == typeof(string)) {
				if(stringAsXml) {
					return XmlEditor();
				} else {
					return StringEditor();
				}
			} else if(columnType == typeof(Guid)) {
				return GuidEditor();
			} else {
				return TextEditor();
			}
		}

		#region Editors

		/// <summary>
		/// Editors are found by their Tag string, so each tag must be unique across the repository
		/// for the cached editor to be reused; the first match wins.
		/// </summary>
		private RepositoryItem FindEditor(string tag) {
			foreach(RepositoryItem item in target.Repositories.Items) {
				if(item.Tag as string == tag) {
					return item;
				}
			}
			return null;
		}

		/// <summary>
		/// Gets predefined text editor.
		/// </summary>
		/// <returns></returns>
		public RepositoryItem TextEditor() {
			// The cast throws if another item already uses this tag with a different editor class.
			RepositoryItemTextEdit result = (RepositoryItemTextEdit)FindEditor(RepositoryGenerator.TextEditorType);
			if (result == null) {
				result = new RepositoryItemTextEdit();
				result.Tag = RepositoryGenerator.TextEditorType;

				// Subscribers see the new editor before it joins the repository, so they can still
				// change it.
				if (RepositoryGenerated != null) {
					RepositoryGenerated(this, new RepositoryGeneratedEventArgs(result));
				}
				target.Repositories.Items.Add(result);
			}

			return result;
		}

		/// <summary>
		/// Gets predefined guid editor.
		/// </summary>
		/// <returns></returns>
		public RepositoryItem GuidEditor() {
			RepositoryItemTextEdit ret = (RepositoryItemTextEdit)FindEditor(GuidEditorType);
			if (ret == null) {
				ret = new RepositoryItemTextEdit();
				ret.Tag = GuidEditorType;
				ret.ParseEditValue += repositoryItemGuidEdit_ParseEditValue;

				if (RepositoryGenerated != null) {
					RepositoryGenerated(this, new RepositoryGeneratedEventArgs(ret));
				}
				target.Repositories.Items.Add(ret);
			}

			return ret;
		}

		/// <summary>
		/// Converts user-entered string value to guid value.
		/// This enables guid repository item to perform validations
		/// by guid type.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void repositoryItemGuidEdit_ParseEditValue(object sender, ConvertEditValueEventArgs e) {
			if(!(e.Value is Guid)) {
				// A non-string value becomes null, and a malformed string makes the Guid
				// constructor throw.
				e.Value = ObjectToGuid(e.Value);
				e.Handled = true;
			}
		}

		/// <summary>
		/// Trys to parse valid guid from given string.
		/// </summary>
		/// <param name="val"></param>
		/// <returns></returns>
		private static object ObjectToGuid(object val) {
			string guidString = val as string;
			if(guidString != null) {
				return new Guid(guidString);
			}
			return null;
		}

		/// <summary>
		/// Predefined string editor.
		/// </summary>
		/// <returns></returns>
		public RepositoryItem StringEditor() {
			RepositoryItemButtonEdit ret = (RepositoryItemButtonEdit)FindEditor(StringEditorType);
			if (ret == null) {
				ret = new RepositoryItemButtonEdit();
				ret.Tag = StringEditorType;
				ret.Buttons.Clear();
				ret.Buttons.AddRange(new EditorButton[] {
					new EditorButton(ButtonPredefines.Glyph)});

				ret.ButtonClick += repositoryItemStringEdit_ButtonClick;
				ret.NullText = CellNullText;

				if (RepositoryGenerated != null) {
					RepositoryGenerated(this, new RepositoryGeneratedEventArgs(ret));
				}

				target.Repositories.Items.Add(ret);
			}

			return ret;
		}

		/// <summary>
		/// Notifies the target to replace current editor to extended
		/// string editor.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void repositoryItemStringEdit_ButtonClick(object sender, ButtonPressedEventArgs e) {
			// The button swaps the cell to the multi-line editor in place; the same shared editor
			// is reused each time.
			target.ReplaceCurrentEditor(StringExpandedEditor(), true);
		}

		/// <summary>
		/// Predefined expanded string editor.
		/// </summary>
		/// <returns></returns>
		public RepositoryItem StringExpandedEditor() {
			RepositoryItemMemoExEdit ret = (RepositoryItemMemoExEdit)FindEditor(StringExpandedEditorType);
			if (ret == null) {
				ret = new RepositoryItemMemoExEdit();
				ret.Tag = StringExpandedEditorType;
				ret.Buttons.Clear();
				ret.Buttons.AddRange(new EditorButton[] {
					new EditorButton(ButtonPredefines.DropDown)});

				ret.ScrollBars = ScrollBars.Both;
				ret.ShowIcon = false;
				// Closed swaps back to the one-line editor, so CloseUp must have stored the value
				// first for it to be written back.
				ret.Closed += repositoryItemStringExpandedEdit_Closed;
				ret.CloseUp += repositoryItemStringExpandedEdit_CloseUp;
				if (RepositoryGenerated != null) {
					RepositoryGenerated(this, new RepositoryGeneratedEventArgs(ret));
				}

				target.Repositories.Items.Add(ret);
			}

			return ret;
		}

		/// <summary>
		/// Predefined XML editor.
		/// </summary>
		/// <returns></returns>
		public RepositoryItem XmlEditor() {
			RepositoryItemButtonEdit ret = (RepositoryItemButtonEdit)FindEditor(XmlEditorType);
			if (ret == null) {
				ret = new RepositoryItemButtonEdit();
				ret.Tag = XmlEditorType;
				ret.Buttons.Clear();
				ret.Buttons.AddRange(new EditorButton[] {
					new EditorButton(ButtonPredefines.Glyph)
					});

				ret.ButtonClick += repositoryItemXmlEdit_ButtonClick;
				ret.NullText = CellNullText;

				if (RepositoryGenerated != null) {
					RepositoryGenerated(this, new RepositoryGeneratedEventArgs(ret));
				}

				target.Repositories.Items.Add(ret);
			}

			return ret;
		}


		/// <summary>
		/// Notifies the target to replace current editor to extended
		/// xml editor.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void repositoryItemXmlEdit_ButtonClick(object sender, ButtonPressedEventArgs e) {
			target.ReplaceCurrentEditor(XmlExpandedEditor(), true);
		}

		/// <summary>
		/// Predefined expanded XML editor.
		/// </summary>
		/// <returns></returns>
		public RepositoryItem XmlExpandedEditor() {
			RepositoryItemXmlEdit ret = (RepositoryItemXmlEdit)FindEditor(XmlExpandedEditorType);
			if (ret == null) {
				ret = new RepositoryItemXmlEdit();
				ret.Tag = XmlExpandedEditorType;
				ret.Buttons.Clear();
				ret.Buttons.AddRange(new EditorButton[] {
					new EditorButton(ButtonPredefines.DropDown)});

				ret.ScrollBars = ScrollBars.Both;
				ret.ShowIcon = false;
				ret.Closed += repositoryItemXmlExpandedEdit_Closed;
				// The XML popup shares the string close-up handler, so both expanded editors write
				// to the same pending value fields.
				ret.CloseUp += repositoryItemStringExpandedEdit_CloseUp;
				if (RepositoryGenerated != null) {
					RepositoryGenerated(this, new RepositoryGeneratedEventArgs(ret));
				}

				target.Repositories.Items.Add(ret);
			}

			return ret;
		}

		/// <summary>
		/// Notifies the target to replace current editor to basic
		/// string editor.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void repositoryItemStringExpandedEdit_Closed(object sender, ClosedEventArgs e) {
			target.ReplaceCurrentEditor(StringEditor(), false);
			// The pending value is applied only after the short editor is back in place, so it
			// lands in the restored editor.
			if(acceptExpandedEdit) {
				target.SetNewEditValue(valueExpandedEdit);
			}
		}

		/// <summary>
		/// Notifies the target to replace current editor to
		/// XML string editor.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void repositoryItemXmlExpandedEdit_Closed(object sender, ClosedEventArgs e) {
			target.ReplaceCurrentEditor(XmlEditor(), false);
			if(acceptExpandedEdit) {
				target.SetNewEditValue(valueExpandedEdit);
			}
		}

		/// <summary>
		/// Receives new value when one of expanded string and
		/// xml editors close up.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void repositoryItemStringExpandedEdit_CloseUp(object sender, CloseUpEventArgs e) {
			// A cancelled close-up, or a non-string value, leaves nothing to apply;
			// valueExpandedEdit becomes null.
			acceptExpandedEdit = e.AcceptValue;
			if(acceptExpandedEdit && e.Value is string) {
				valueExpandedEdit = (string)e.Value;
			} else {
				valueExpandedEdit = null;
			}
		}

		/// <summary>
		/// Predefined blob editor.
		/// </summary>
		/// <returns></returns>
		public RepositoryItem BlobEditor() {
			RepositoryItemPopupContainerEdit ret = (RepositoryItemPopupContainerEdit)FindEditor(BlobEditorType);
			if (ret == null) {
				ret = new RepositoryItemPopupContainerEdit();
				ret.Tag = RepositoryGenerator.BlobEditorType;
				ret.AutoHeight = false;
				ret.Buttons.Clear();
				ret.Buttons.AddRange(new EditorButton[] {
					new EditorButton(ButtonPredefines.DropDown)
				});

				// The popup stays open on outside clicks and has no close button; the user must
				// close it through the drop-down.
				ret.CloseOnOuterMouseClick = false;
				ret.NullText = CellNullText;
				ret.ShowPopupCloseButton = false;
				// Each blob editor owns one popup control holding one BlobEditControl, which the
				// query handlers below find by type.
				PopupContainerControl pop = new PopupContainerControl();
				BlobEditControl ctrl = new BlobEditControl();
				pop.Controls.Add(ctrl);
				ctrl.Dock = DockStyle.Fill;
				ret.PopupControl = pop;
				ret.QueryDisplayText += repositoryItemBlobEdit_QueryDisplayText;
				ret.QueryResultValue += repositoryItemBlobEdit_QueryResultValue;
				ret.QueryPopUp += repositoryItemBlobEdit_QueryPopUp;

				if (RepositoryGenerated != null) {
					RepositoryGenerated(this, new RepositoryGeneratedEventArgs(ret));
				}

				target.Repositories.Items.Add(ret);
			}

			return ret;
		}

		/// <summary>
		/// Retrieves blob value of popup editor.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private static void repositoryItemBlobEdit_QueryResultValue(object sender, QueryResultValueEventArgs e) {
			PopupContainerEdit rpoc = sender as PopupContainerEdit;
			if(rpoc != null) {
				// Only the first BlobEditControl in the popup is read; other child controls are
				// ignored.
				foreach(Control item in rpoc.Properties.PopupControl.Controls) {
					BlobEditControl bec = item as BlobEditControl;
					if(bec != null) {
						e.Value = bec.EditValue;
						break;
					}
				}
			}
		}

		/// <summary>
		/// Transfers blob value to popup editor before its show up.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private static void repositoryItemBlobEdit_QueryPopUp(object sender, CancelEventArgs e) {
			PopupContainerEdit rpoc = sender as PopupContainerEdit;
			if(rpoc != null) {
				foreach(Control item in rpoc.Properties.PopupControl.Controls) {
					BlobEditControl bec = item as BlobEditControl;
					if(bec != null) {
						bec.EditValue = rpoc.EditValue;
						break;
					}
				}
			}
		}

		/// <summary>
		/// Displays the blob value as hex text in the cell.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void repositoryItemBlobEdit_QueryDisplayText(object sender, QueryDisplayTextEventArgs e) {
			// Both a null reference and DBNull show the configured null text.
			if (e.EditValue == null || e.EditValue == DBNull.Value) {
				e.DisplayText = CellNullText;
				return;
			}
			byte[] binValue = e.EditValue as byte[];
			if (binValue != null) {
				e.DisplayText = Global.BinaryToHexString(binValue, true);
				return;
			}
			// Values that are neither null nor a byte array show a fixed placeholder instead of
			// their content.
			e.DisplayText = "(Binary)";
		}

		/// <summary>
		/// Predefined time span editor.
		/// </summary>
		/// <returns></returns>
		public RepositoryItem TimeSpanEditor() {
			RepositoryItemTextEdit ret = (RepositoryItemTextEdit)FindEditor(TimeSpanEditorType);
			if (ret == null) {
				ret = new RepositoryItemTextEdit();
				ret.Tag = TimeSpanEditorType;
				// The mask forces two-digit hours, minutes and seconds; the parse handler turns
				// the text back into a TimeSpan.
				ret.Mask.EditMask = "00:00:00";
				ret.ParseEditValue += repositoryItemTimeSimpleEdit_ParseEditValue;

				if (RepositoryGenerated != null) {
					RepositoryGenerated(this, new RepositoryGeneratedEventArgs(ret));
				}

				target.Repositories.Items.Add(ret);
			}

			return ret;
		}

		/// <summary>
		/// Converts user-entered string value to time span value.
		/// This enables time span repository item to perform validations
		/// by time span type.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private static void repositoryItemTimeSimpleEdit_ParseEditValue(object sender, ConvertEditValueEventArgs e) {
			if(!(e.Value is TimeSpan)) {
				e.Value = ObjectToTimeSpan(e.Value);
				e.Handled = true;
			}
		}

		/// <summary>
		/// Trys to parse valid time span from given string.
		/// </summary>
		/// <param name="val"></param>
		/// <returns></returns>
		private static object ObjectToTimeSpan(object val) {
			// A DateTime coming back from the mask keeps only its time of day, so the date part is
			// dropped rather than turned into days.
			if (val is DateTime) {
				return ((DateTime) val).TimeOfDay;
			}
			string value = val as string;
			if(value != null) {
				// An empty string clears the cell to DBNull rather than giving a zero time span.
				if (value.Length == 0) {
					return DBNull.Value;
				}
				// Splitting into at most three parts keeps any further colons in the seconds part,
				// where the integer conversion then fails and the whole value becomes DBNull.
				string[] strToParse = value.Split(new char[] { ':' }, 3);
				int days = 0;
				int hours = 0, minutes = 0, seconds = 0, milliseconds = 0;
				try {
					if (strToParse.Length > 0) {
						int dotPos = strToParse[0].IndexOf(".");
						if (dotPos > -1) {
							try {
								days = Convert.ToInt32(strToParse[0].Substring(0, dotPos));
							} catch {
								days = 0;
							}
							// A leading "d." prefix is read as days; "2.03:04:05.6" gives 2 days,
							// 3 hours, 4 minutes, 5 seconds and 600 milliseconds.
							strToParse[0] = strToParse[0].Substring(dotPos += 1);
						}
						hours = (Convert.ToInt32(strToParse[0]));
					}
					if (strToParse.Length > 1) {
						minutes = (Convert.ToInt32(strToParse[1]));
					}
					if (strToParse.Length > 2) {
						int dotPos = strToParse[2].IndexOf(".");
						if (dotPos > -1) {
							try {
								// The digits after the dot are a fraction of a second, kept to
								// millisecond precision, so ".5" means 500 ms.
								milliseconds = Convert.ToInt32(strToParse[2].Substring(dotPos + 1 ).PadRight(3, '0').Substring(0, 3));
							} catch {
								milliseconds = 0;
							}
							strToParse[2] = strToParse[2].Substring(0, dotPos);
						}
						seconds = Convert.ToInt32(strToParse[2]);
					}
					return new TimeSpan(days, hours, minutes, seconds, milliseconds);
				} catch {
					return DBNull.Value;
				}
			}
			return DBNull.Value;
		}

		/// <summary>
		/// Predefined calendar editor.
		/// </summary>
		/// <returns></returns>
		public RepositoryItem DateEditor() {
			RepositoryItemDateEdit ret = (RepositoryItemDateEdit)FindEditor(DateEditorType);
			if (ret == null) {
				ret = new RepositoryItemDateEdit();
				ret.Tag = DateEditorType;
				ret.Buttons.Clear();
				ret.Buttons.AddRange(new EditorButton[] {
					new EditorButton(ButtonPredefines.DropDown)
					});

				ret.DisplayFormat.FormatString = "G";
				ret.DisplayFormat.FormatType = FormatType.DateTime;
				ret.EditFormat.FormatString = "G";
				ret.EditFormat.FormatType = FormatType.DateTime;
				ret.Mask.EditMask = "G";
				// Shared grid settings are applied after the fixed "G" formats, so they may
				// override them.
				ret.VistaTimeProperties.Buttons.AddRange(new EditorButton[] { new EditorButton() });  
				GridSettings.Instance.SetDateTimeRepository(ret);

				if(RepositoryGenerated != null) {
					RepositoryGenerated(this, new RepositoryGeneratedEventArgs(ret));
				}

				target.Repositories.Items.Add(ret);
			}

			return ret;
		}

		/// <summary>
		/// Predefined boolean editor (checkbox).
		/// </summary>
		/// <returns></returns>
		public RepositoryItem CheckEditor() {
			RepositoryItemCheckEdit ret = (RepositoryItemCheckEdit)FindEditor(CheckEditorItem);
			if (ret == null) {
				ret = new RepositoryItemCheckEdit();
				ret.Tag = CheckEditorItem;
				ret.Caption = "";
				ret.GlyphAlignment = HorzAlignment.Center;

				if (RepositoryGenerated != null) {
					RepositoryGenerated(this, new RepositoryGeneratedEventArgs(ret));
				}
				target.Repositories.Items.Add(ret);
			}
			return ret;
		}

		/// <summary>
		/// Predefined number editor.
		/// </summary>
		/// <returns></returns>
		public RepositoryItem NumberEditor() {
			RepositoryItemTextEdit ret = (RepositoryItemTextEdit)FindEditor(NumberEditorType);
			if (ret == null) {
				ret = new RepositoryItemTextEdit();
				ret.Tag = NumberEditorType;
				ret.DisplayFormat.FormatType = FormatType.Numeric;
				ret.EditFormat.FormatType = FormatType.Numeric;
				ret.EditValueChangedFiringMode = EditValueChangedFiringMode.Buffered;
				ret.NullText = CellNullText;
				// The mask is cleared after the settings are applied, so numeric entry is never
				// masked even if the settings set one.
				GridSettings.Instance.SetNumberRepository(ret);
				ret.Mask.EditMask = string.Empty;

				if (RepositoryGenerated != null) {
					RepositoryGenerated(this, new RepositoryGeneratedEventArgs(ret));
				}

				target.Repositories.Items.Add(ret);
			}

			return ret;
		}

		/// <summary>
		/// Predefined integer editor.
		/// </summary>
		/// <returns></returns>
		public RepositoryItem IntegerEditor() {
			RepositoryItemCalcEdit ret = (RepositoryItemCalcEdit)FindEditor(RepositoryGenerator.IntegerEditorType);
			if (ret == null) {
				ret = new RepositoryItemCalcEdit();
				ret.Tag = RepositoryGenerator.IntegerEditorType;
				ret.Buttons.Clear();
				ret.Buttons.AddRange(new EditorButton[] {
					new EditorButton(ButtonPredefines.DropDown)					});
				ret.DisplayFormat.FormatType = FormatType.Numeric;
				ret.EditFormat.FormatType = FormatType.Numeric;
				ret.EditValueChangedFiringMode = EditValueChangedFiringMode.Buffered;
				ret.ShowCloseButton = true;
				ret.NullText = CellNullText;
				GridSettings.Instance.SetIntegerRepository(ret);

				if (RepositoryGenerated != null) {
					RepositoryGenerated(this, new RepositoryGeneratedEventArgs(ret));
				}
				target.Repositories.Items.Add(ret);
			}

			return ret;	
		}
		#endregion

		#region Exlude Editors
		/// <summary>
		/// Predefined exluded editor.
		/// </summary>
		/// <returns></returns>
		public RepositoryItem ExcludeEditor() {
			// The exclude editor never shows a popup; opening it only triggers a LOB read.
			RepositoryItemPopupContainerEdit ret = (RepositoryItemPopupContainerEdit)FindEditor(RepositoryGenerator.ExcludeEditorType);
			if (ret == null) {
				ret = new RepositoryItemPopupContainerEdit();
				ret.Tag = RepositoryGenerator.ExcludeEditorType;
				ret.AutoHeight = false;
				ret.Buttons.Clear();
				ret.Buttons.AddRange(new EditorButton[] {
					new EditorButton(ButtonPredefines.DropDown)
				});

				ret.QueryDisplayText += new QueryDisplayTextEventHandler(repositoryItemExcludedEdit_QueryDisplayText);
				ret.QueryResultValue += new QueryResultValueEventHandler(repositoryItemExcludedEdit_QueryResultValue);
				ret.QueryPopUp += new CancelEventHandler(repositoryItemExcludedEdit_QueryPopUp);
				ret.NullText = CellNullText;

				if (RepositoryGenerated != null) {
					RepositoryGenerated(this, new RepositoryGeneratedEventArgs(ret));
				}

				target.Repositories.Items.Add(ret);
			}

			return ret;
		}

		/// <summary>
		/// Displays exclude text in excluded cell.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		static private void repositoryItemExcludedEdit_QueryDisplayText(object sender, QueryDisplayTextEventArgs e) {
			e.DisplayText = Global.GetString(typeof(RepositoryGenerator), "(Excluded)");
		}

		/// <summary>
		/// This method is empty, because we dont need to return anything.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		static private void repositoryItemExcludedEdit_QueryResultValue(object sender, QueryResultValueEventArgs e) {
		}

		/// <summary>
		/// On excluded cell clicked notifies the target to read the lob columns.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void repositoryItemExcludedEdit_QueryPopUp(object sender, CancelEventArgs e) {
			// Deleted rows and a missing current row skip the read; the popup is cancelled in
			// every case.
			FastRow dataRow = target.GetCurrentRow();
			if(dataRow != null) {
				FastRowState st = dataRow.RowState;
				if(st != FastRowState.Deleted) {
					target.ReadLobs();
				}
			}
			e.Cancel = true;
		}
		#endregion

		/// <summary>
		/// Retrieves native editor.
		/// </summary>
		/// <param name="type"></param>
		/// <param name="persistentRepository"></param>
		/// <param name="column"></param>
		/// <returns></returns>
		private RepositoryItem GetEditorForNativeType(string type, PersistentRepository persistentRepository, FastColumn column) {
			return GetEditorForNativeType(type, persistentRepository, column, null, false);
		}

		/// <summary>
		/// Retrieves native editor.
		/// </summary>
		/// <param name="type"></param>
		/// <param name="persistentRepository"></param>
		/// <param name="column"></param>
		/// <param name="columnType">This value used when column == null</param>
		/// <param name="isSpecialServerType">Indicates obtaining special type from ODP.NET</param>
		/// <returns></returns>
		private RepositoryItem GetEditorForNativeType(string type, PersistentRepository persistentRepository, FastColumn column,
				Type columnType, bool isSpecialServerType) {
			try {
				// Only formats that have both a data type name and a format string are used;
				// otherwise the caller falls back to other lookups.
				if((GridSettings.Instance != null) && GridSettings.Instance.CustomDataTypeFormats.ContainsKey(type)) {
					GridSettings.CustomFormat format = (GridSettings.CustomFormat)GridSettings.Instance.CustomDataTypeFormats[type];
					if(!string.IsNullOrEmpty(format.DataTypeName) && !string.IsNullOrEmpty(format.FormatString)) {
						// The format key itself is the tag, so one editor per native-type key is
						// created and reused.
						RepositoryItem result = FindEditor(type);
						if(result == null) {
							if(target.Connection != null) {
								if(column == null) {
									result = ((Connection)target.Connection).GetRepositoryItem(columnType, persistentRepository, isSpecialServerType);
								} else {
									result = ((Connection)target.Connection).GetRepositoryItem(column, persistentRepository);
								}
							} else {
								// Without a connection a plain text editor carries the format.
								result = new RepositoryItemTextEdit();
							}
							if(result == null) {
								return null;
							}
							result.Tag = type;
							ApplyFormat(result, format);
							if(RepositoryGenerated != null) {
								RepositoryGenerated(this, new RepositoryGeneratedEventArgs(result));
							}
							// A null repository leaves the editor unstored, so it is rebuilt on
							// every call.
							if(persistentRepository != null) {
								persistentRepository.Items.Add(result);
							}
						}
						return result;
					}
				}
				return null;
			} catch {
				return null; // In case of CustomDataTypeFormats.ContainsKey(typeName) throws an Exception
			}
		}

		private static void ApplyFormat(RepositoryItem editor, GridSettings.CustomFormat format) {
			switch(format.FormatType) {
				case GridSettings.CustomFormatType.DateTime:
					editor.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
					editor.DisplayFormat.FormatString = format.FormatString;
					editor.EditFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
					editor.EditFormat.FormatString = format.FormatString;
					break;
				case GridSettings.CustomFormatType.Money:
					editor.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
					editor.DisplayFormat.FormatString = format.FormatString;
					editor.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
					editor.EditFormat.FormatString = format.FormatString;
					break;
				case GridSettings.CustomFormatType.Numeric:
					editor.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
					editor.DisplayFormat.FormatString = format.FormatString;
					editor.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
					editor.EditFormat.FormatString = format.FormatString;
					break;
				default:
					editor.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Custom;
					editor.DisplayFormat.FormatString = format.FormatString;
					editor.EditFormat.FormatType = DevExpress.Utils.FormatType.Custom;
					editor.EditFormat.FormatString = format.FormatString;
					break;
			}
		}

		/// <summary>
		/// Call after grid settings change to re-apply them to editors already cached in the
		/// repository.
		/// </summary>
		public void UpdateSettings() {
			// The items are iterated through an isolating wrapper, so the loop is not tied to the
			// live collection while settings are re-applied.
			foreach(RepositoryItem item in new Quest.Toad.Util.Iterators.IterIsolate(target.Repositories.Items)) {
				string tag = item.Tag as string;
				if(tag != null) {
					switch(tag) {
						case RepositoryGenerator.NumberEditorType:
							GridSettings.Instance.SetNumberRepository(item);
							// Number editors get their mask cleared again, because applying the
							// settings can set one.
							if(item is RepositoryItemCalcEdit) {
								((RepositoryItemCalcEdit)item).Mask.EditMask = string.Empty;
							} else if(item is RepositoryItemTextEdit) {
								((RepositoryItemTextEdit)item).Mask.EditMask = string.Empty;
							}
							break;
						case RepositoryGenerator.IntegerEditorType:
							GridSettings.Instance.SetIntegerRepository(item);
							break;
						case RepositoryGenerator.DateEditorType:
							GridSettings.Instance.SetDateTimeRepository(item);
							break;
						default:
							if(GridSettings.Instance.CustomDataTypeFormats.ContainsKey(tag)) {
								GridSettings.CustomFormat format = (GridSettings.CustomFormat)GridSettings.Instance.CustomDataTypeFormats[tag];
								if(!string.IsNullOrEmpty(format.DataTypeName) && !string.IsNullOrEmpty(format.FormatString)) {
									// This cast throws for format-tagged editors that are not text
									// editors, such as connection-built editors of another class.
									ApplyFormat((RepositoryItemTextEdit)item, format);
								}
							}
							break;
					}
				}
			}
		}

		#region RepositoryGenerated Document Event Functions

		/// <summary>
		/// Notifies of grid repository updates.
		/// </summary>
		public event RepositoryGeneratedEventHandler RepositoryGenerated;

		#endregion // RepositoryGenerated

		#region Custom Editor Functions


		/// <summary>
		/// Registers the given, re-useable <see cref="RepositoryItem"/> as the custom editor for a given .NET type.
		/// </summary>
		/// <param name="type">the .NET type</param>
		/// <param name="repositoryItem">the repository item</param>
		/// <param name="bForceReplace">specifies whether to replace the item if it already exists</param>
		public RepositoryItem RegisterCustomEditor(Type type, RepositoryItem repositoryItem, bool bForceReplace) {
			RepositoryItem ret = null;
			// ret is the editor already registered for the type, or null; when the flag is false
			// the old one is kept and the new one is ignored.
			if (CustomEditors.TryGetValue(type,out ret)) {
				if (bForceReplace) {
					CustomEditors[type] = repositoryItem;
				}
			} else {
				CustomEditors.Add(type, repositoryItem);
			}
			return ret;
		}
		/// <summary>
		/// Unregisters the custom editor with the given .NET type
		/// </summary>
		/// <param name="type">the .NET type</param>
		/// <returns></returns>
		public bool UnregisterCustomEditor(Type type) {
			bool bnRetVal = false;

			// Checking the field avoids creating the dictionary just to remove from it.
			if (customEditors != null) {
				bnRetVal = CustomEditors.Remove(type);
			}
			return bnRetVal;
		}

		/// <summary>
		/// Retrieves the "custom editors" collection
		/// </summary>
		protected Dictionary<Type, RepositoryItem> CustomEditors {
			get {
				if (customEditors == null) {
					customEditors = new Dictionary<Type, RepositoryItem>();
				}
				return customEditors;
			}
		}
		#endregion // Custom Editor Functions

		#region Public Properties
		/// <summary>
		/// Represents the value of null text.
		/// </summary>
		public string CellNullText {
			get {
				return cellNullText;
			}
			set {
				cellNullText = value;
			}
		}
		#endregion // Public Properties

		#region Helper Functions

		/// <summary>
		/// Retrieves an entry from the CustomEditors collection by .NET type
		/// </summary>
		/// <param name="type">The .NET type</param>
		/// <returns></returns>
		public RepositoryItem GetCustomEditor(Type type) {
			RepositoryItem result = null;

			if (customEditors != null) {
				// use TryGetValue which returns true/false rather than an exception to determine if it exists
				CustomEditors.TryGetValue(type, out result);
			}

			return result;
		}

		/// <summary>
		/// Check whether a given <see cref="RepositoryItem"/> is a registered custom editor
		/// </summary>
		/// <param name="repositoryItem">the <see cref="RepositoryItem"/> to check</param>
		/// <returns><c>True</c> if the <see cref="RepositoryItem"/> is a registered custom editor (equal by reference, not value), <c>False</c> 
		/// otherwise</returns>
		public bool IsCustomEditor(RepositoryItem repositoryItem) {
			// This goes through the property, so it creates the empty dictionary on first use; the
			// match is by reference.
			return CustomEditors.ContainsValue(repositoryItem);
		}


		/// <summary>
		/// Retrieves a registered custom editor
		/// </summary>
		/// <param name="type">The .NET type</param>
		/// <returns>A valid <see cref="RepositoryItem"/> if the the <paramref name="type"/> parameter represents
		/// a registered custom editor, <c>Null</c> otherwise.</returns>
		private RepositoryItem CustomEditor(Type type) {
			RepositoryItem result = GetCustomEditor(type);

			// The item is added to the repository on every lookup, with no check that it is
			// already there.
			if (result != null) {
				// now we need to add the item to the repository
				target.Repositories.Items.Add(result);
			}
			return result;
		}
		#endregion // Helper Fucntions
		public void Dispose() {
			// Only the event subscribers are dropped; the cached editors stay in the target's
			// repository.
			this.RepositoryGenerated = null;
		}

		#region Static code

		/// <summary>
		/// Generates ImageComboBoxItems for enum type passed
		/// </summary>
		/// <param name="typeOfEnumerator"></param>
		/// <param name="bnLocalizeCaption">
		/// If false will return raw enum value names.
		/// </param>
		/// <returns></returns>
		public static ICollection GenerateImageItemsForEnum(Type typeOfEnumerator, bool? bnLocalizeCaption) {
			Array items = Enum.GetValues(typeOfEnumerator);
			ImageComboBoxItem[] itemsToReturn = new ImageComboBoxItem[items.Length];
			for (int i = 0; i < itemsToReturn.Length; i++) {
				Enum enumValue = (Enum)items.GetValue(i);
				// Generate caption
				string caption = null;
				// A null flag leaves the caption null; true localizes it and false uses the raw
				// enum name.
				if (bnLocalizeCaption.HasValue) {
					caption = bnLocalizeCaption.Value ? enumValue.GlobalizedName() : enumValue.ToString();
				}
				// Try to get IconIndex if it's available
				int imageIndex = enumValue.IconIndex();
				// Any negative icon index is normalised to -1, meaning no image.
				imageIndex = imageIndex >= 0 ? imageIndex : -1;
				itemsToReturn[i] = new ImageComboBoxItem(caption, enumValue, imageIndex);
			}
			return itemsToReturn;
		}

		#endregion
	}
}
