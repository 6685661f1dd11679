/*
 * Holds the user-adjustable options for data grids as a serializable settings object reached
 * through Instance: appearance, editing behaviour, and the formats and cultures used for dates,
 * times, numbers, integers and money. Each value kind pairs a format string with an
 * invariant-culture flag, and a matching culture property picks the current or invariant culture
 * from that flag. The Set...Format, Set...Mask and Set...Repository helpers push these pairs into
 * grid editor items, and the ...ToDisplay methods turn raw or SQL-typed values into text.
 * CustomDataTypeFormats adds per-type date and time formats whenever SQL Server support is
 * installed.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data.SqlTypes;
using System.Drawing;
using System.Globalization;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text;

using DevExpress.Data.Filtering;
using DevExpress.Utils;
using DevExpress.XtraEditors.Mask;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;

using Quest.FastData;
using Quest.Toad.Editor;
using Quest.Toad.Map;
using Quest.Toad.Settings;

namespace Quest.Toad.Grid
{
	[Serializable]
	public sealed class GridSettings : ModuleSettings
	{
		public const string SettingId = @"Grid";

		private string styleScheme = "Silver Office";
		private SerializableFont gridFont =
				new SerializableFont("Tahoma", 8, FontStyle.Regular);

		private bool allowFiltering = true;

		/// <summary>
		/// DefaultValue attributes mirror the field initializers, and property grids use them to
		/// decide which values show as changed and what Reset restores. Keep each attribute and its
		/// initializer in step.
		/// </summary>
		[DefaultValue("Silver Office")]
		public string StyleScheme
		{
			get
			{
				return styleScheme;
			}
			set
			{
				if (styleScheme == value) {
					return;
				}
				styleScheme = value;
			}
		}

		public SerializableFont GridFont
		{
			get
			{
				return gridFont;
			}
			set
			{
				gridFont = value;
			}
		}

		[DefaultValue(true)]
		public bool AllowFiltering
		{
			get
			{
				return allowFiltering;
			}
			set
			{
				if (allowFiltering == value) {
					return;
				}
				allowFiltering = value;
			}
		}

		private bool defaultReadOnly = true;
		[DefaultValue(true)]
		public bool DefaultReadOnly
		{
			get
			{
				// In application read-only mode, the getter forces the stored field to true. A
				// false set earlier is overwritten, and the property stays true even after
				// read-only mode ends, until it is set again.
				if (MapValidation.IsAppReadOnly()) {
					defaultReadOnly = true;
				}
				return defaultReadOnly;
			}
			set
			{
				defaultReadOnly = value;
			}
		}

		private bool allowSorting = true;

		[DefaultValue(true)]
		public bool AllowSorting
		{
			get
			{
				return allowSorting;
			}
			set
			{
				if (allowSorting == value) {
					return;
				}
				allowSorting = value;
			}
		}

		private bool allowFooter = false;
		[DefaultValue(false)]
		public bool AllowFooter
		{
			get
			{
				return allowFooter;
			}
			set
			{
				if (allowFooter == value) {
					return;
				}
				allowFooter = value;
			}
		}

		private bool allowGrouping = false;
		[DefaultValue(false)]
		public bool AllowGrouping
		{
			get
			{
				return allowGrouping;
			}
			set
			{
				if (allowGrouping == value) {
					return;
				}
				allowGrouping = value;
			}
		}

		private bool autoBestFit = true;
		[DefaultValue(true)]
		public bool AutoBestFit
		{
			get
			{
				return autoBestFit;
			}
			set
			{
				if (autoBestFit == value) {
					return;
				}
				autoBestFit = value;
			}
		}

		private int bestFitMaxRowCount = 50;

		[DefaultValue(50)]
		public int BestFitMaxRowCount
		{
			get
			{
				return bestFitMaxRowCount;
			}
			set
			{
				if (bestFitMaxRowCount == value) {
					return;
				}
				bestFitMaxRowCount = value;
			}
		}

		private bool batchGridUpdates = false;

		[DefaultValue(false)]
		public bool BatchGridUpdates
		{
			get
			{
				return batchGridUpdates;
			}
			set
			{
				batchGridUpdates = value;
			}
		}

		/// <summary>
		/// "G" is short date plus long time in the chosen culture; DateFormat "d" and TimeFormat
		/// "T" cover the date-only and time-only halves.
		/// </summary>
		private string dateTimeFormat = "G";

		[DefaultValue("G")]
		public string DateTimeFormat
		{
			get
			{
				return dateTimeFormat;
			}
			set
			{
				dateTimeFormat = value;
				// Also copied into the static FastTable.DateTimeFormat so that table's formatting
				// follows this setting. Only the full date-time format is copied; the date-only
				// and time-only formats are not.
				FastTable.DateTimeFormat = dateTimeFormat; // Sync with fast table.
			}
		}

		private string dateFormat = "d";

		[DefaultValue("d")]
		public string DateFormat
		{
			get
			{
				return dateFormat;
			}
			set
			{
				dateFormat = value;
			}
		}

		private string timeFormat = "T";

		[DefaultValue("T")]
		public string TimeFormat
		{
			get
			{
				return timeFormat;
			}
			set
			{
				timeFormat = value;
			}
		}

		private bool dateTimeInvariantCulture = false;
		[DefaultValue(false)]
		public bool DateTimeInvariantCulture
		{
			get
			{
				return dateTimeInvariantCulture;
			}
			set
			{
				dateTimeInvariantCulture = value;
			}
		}

		public CultureInfo DateTimeCulture
		{
			get
			{
				// False, the default, gives the user's current culture. True gives the invariant
				// culture, so a pattern like "d" renders the same on every machine.
				if (!dateTimeInvariantCulture) {
					return CultureInfo.CurrentCulture;
				}
				return CultureInfo.InvariantCulture;
			}
		}


		public string DateToString(DateTime date)
		{
			return date.ToString(dateTimeFormat, DateTimeCulture);
		}

		public DateTime StringToDate(string date)
		{
			// Parses loosely using only the culture. StringToDateExact instead requires the text
			// to match DateTimeFormat exactly and throws FormatException otherwise.
			return DateTime.Parse(date, DateTimeCulture);
		}

		public DateTime StringToDateExact(string date)
		{
			return DateTime.ParseExact(date, DateTimeFormat, DateTimeCulture);
		}

		public void SetDateTimeFormat(FormatInfo format)
		{
			// The FormatInfo receives the format family, the pattern, and the culture object used
			// as its format provider.
			format.FormatType = FormatType.DateTime;
			format.FormatString = dateTimeFormat;
			format.Format = DateTimeCulture;
		}

		public void SetDateTimeMask(MaskProperties mask)
		{
			mask.MaskType = MaskType.DateTime;
			mask.EditMask = dateTimeFormat;
			mask.Culture = DateTimeCulture;
		}

		/// <summary>
		/// The edit and display formats both get the full date-time pattern. Only text-edit items
		/// also receive an input mask, because the Mask comes from RepositoryItemTextEdit.
		/// </summary>
		public void SetDateTimeRepository(RepositoryItem item)
		{
			SetDateTimeFormat(item.EditFormat);
			SetDateTimeFormat(item.DisplayFormat);
			RepositoryItemTextEdit textEdit = item as RepositoryItemTextEdit;
			if (textEdit != null) {
				SetDateTimeMask(textEdit.Mask);
			}
		}

		public void SetDateFormat(FormatInfo format)
		{
			format.FormatType = FormatType.DateTime;
			format.FormatString = dateFormat;
			format.Format = DateTimeCulture;
		}

		public void SetDateMask(MaskProperties mask)
		{
			mask.MaskType = MaskType.DateTime;
			mask.EditMask = dateFormat;
			mask.Culture = DateTimeCulture;
		}

		public void SetDateRepository(RepositoryItem item)
		{
			SetDateFormat(item.EditFormat);
			SetDateFormat(item.DisplayFormat);
			RepositoryItemTextEdit textEdit = item as RepositoryItemTextEdit;
			if (textEdit != null) {
				SetDateMask(textEdit.Mask);
			}
		}

		public void SetTimeFormat(FormatInfo format)
		{
			format.FormatType = FormatType.DateTime;
			format.FormatString = timeFormat;
			format.Format = DateTimeCulture;
		}

		public void SetTimeMask(MaskProperties mask)
		{
			mask.MaskType = MaskType.DateTime;
			mask.EditMask = timeFormat;
			mask.Culture = DateTimeCulture;
		}

		public void SetTimeRepository(RepositoryItem item)
		{
			SetTimeFormat(item.EditFormat);
			SetTimeFormat(item.DisplayFormat);
			RepositoryItemTextEdit textEdit = item as RepositoryItemTextEdit;
			if (textEdit != null) {
				SetTimeMask(textEdit.Mask);
			}
		}

		/// <summary>
		/// An empty format means general formatting for the value's type. For example, 1234.5 shows
		/// as "1234.5" under the invariant culture.
		/// </summary>
		private string numberFormat = "";

		[DefaultValue("")]
		public string NumberFormat
		{
			get
			{
				return numberFormat;
			}
			set
			{
				numberFormat = value;
			}
		}

		private bool numberInvariantCulture = false;

		[DefaultValue(false)]
		public bool NumberInvariantCulture
		{
			get
			{
				return numberInvariantCulture;
			}
			set
			{
				numberInvariantCulture = value;
			}
		}

		/// <summary>
		/// Same rule as DateTimeCulture, driven by NumberInvariantCulture.
		/// </summary>
		public CultureInfo NumberCulture
		{
			get
			{
				if (!numberInvariantCulture) {
					return CultureInfo.CurrentCulture;
				}
				return CultureInfo.InvariantCulture;
			}
		}

		public string NumberToString(decimal number)
		{
			return number.ToString(numberFormat, NumberCulture);
		}
		public string NumberToString(double number)
		{
			return number.ToString(numberFormat, NumberCulture);
		}

		public string IntegerToString(long number)
		{
			return number.ToString(integerFormat, NumberCulture);
		}

		public decimal StringToNumber(string number)
		{
			// decimal.Parse with only a provider accepts the culture's group separators. For
			// example, "1,234.5" under the invariant culture gives 1234.5.
			return decimal.Parse(number, NumberCulture);
		}

		public double StringToDouble(string number)
		{
			return double.Parse(number, NumberCulture);
		}

		// This must always be parsed as integer and not with
		// the culture of the value to display. It is only formatted
		// as culture specific.
		public long StringToLong(string number)
		{
			return long.Parse(number, IntegerCulture);
		}

		public void SetNumberFormat(FormatInfo format)
		{
			format.FormatType = FormatType.Numeric;
			format.FormatString = numberFormat;
			format.Format = NumberCulture;
		}

		public void SetNumberMask(MaskProperties mask)
		{
		}

		public void SetMoneyMask(MaskProperties mask)
		{
		}

		public void SetNumberRepository(RepositoryItem item)
		{
			SetNumberFormat(item.EditFormat);
			SetNumberFormat(item.DisplayFormat);
			RepositoryItemTextEdit textEdit = item as RepositoryItemTextEdit;
			if (textEdit != null) {
				SetNumberMask(textEdit.Mask);
			}
		}

		public void SetMoneyRepository(RepositoryItem item)
		{
			SetMoneyFormat(item.EditFormat);
			SetMoneyFormat(item.DisplayFormat);
			RepositoryItemTextEdit textEdit = item as RepositoryItemTextEdit;
			if (textEdit != null) {
				SetMoneyMask(textEdit.Mask);
			}
		}


		/// <summary>
		/// "N2" shows two decimals with group separators. For example, 1234.5 displays as
		/// "1,234.50" under the invariant culture.
		/// </summary>
		private string moneyFormat = "N2";

		[DefaultValue("N2")]
		public string MoneyFormat
		{
			get
			{
				return moneyFormat;
			}
			set
			{
				moneyFormat = value;
			}
		}

		private bool moneyInvariantCulture = false;

		[DefaultValue(false)]
		public bool MoneyInvariantCulture
		{
			get
			{
				return moneyInvariantCulture;
			}
			set
			{
				moneyInvariantCulture = value;
			}
		}

		/// <summary>
		/// Same rule as DateTimeCulture, driven by MoneyInvariantCulture, so money can use a
		/// different culture from other numbers.
		/// </summary>
		public CultureInfo MoneyCulture
		{
			get
			{
				if (!moneyInvariantCulture) {
					return CultureInfo.CurrentCulture;
				}
				return CultureInfo.InvariantCulture;
			}
		}


		public void SetMoneyFormat(FormatInfo format)
		{
			format.FormatType = FormatType.Numeric;
			format.FormatString = moneyFormat;
			format.Format = MoneyCulture;
		}

		public string MoneyToDisplay(object obj)
		{
			if (obj != null) {
				// Values implementing INullable whose IsNull is true are treated like null and
				// give "{null}". Any other object that has a public Value property, such as
				// SqlMoney, is unwrapped to that property's value before formatting.
				INullable nullable = obj as INullable;
				if (nullable == null || !nullable.IsNull) {
					StringBuilder value = new StringBuilder(50);
					PropertyInfo prop = obj.GetType().GetProperty(@"Value");
					if (prop != null) {
						obj = prop.GetValue(obj, null);
					}
					// The configured pattern is spliced into a composite placeholder, so
					// MoneyFormat "N2" becomes "{0:N2}", formatted with MoneyCulture.
					value.AppendFormat(MoneyCulture, @"{0:" + MoneyFormat + "}", obj);
					return value.ToString();
				}
			}
			return "{null}";
		}



		/// <summary>
		/// "G0" prints all digits without group separators. For example, 1234567 shows as
		/// "1234567".
		/// </summary>
		private string integerFormat = "G0";

		[DefaultValue("G0")]
		public string IntegerFormat
		{
			get
			{
				return integerFormat;
			}
			set
			{
				integerFormat = value;
			}
		}

		private bool integerInvariantCulture = false;

		[DefaultValue(false)]
		public bool IntegerInvariantCulture
		{
			get
			{
				return integerInvariantCulture;
			}
			set
			{
				integerInvariantCulture = value;
			}
		}

		/// <summary>
		/// Same rule as DateTimeCulture, driven by IntegerInvariantCulture. StringToLong also
		/// parses with this culture.
		/// </summary>
		public CultureInfo IntegerCulture
		{
			get
			{
				if (!integerInvariantCulture) {
					return CultureInfo.CurrentCulture;
				}
				return CultureInfo.InvariantCulture;
			}
		}
		public void SetIntegerFormat(FormatInfo format)
		{
			format.FormatType = FormatType.Numeric;
			format.FormatString = integerFormat;
			format.Format = IntegerCulture;
		}

		public string IntegerToDisplay(object obj)
		{
			if (obj != null) {
				INullable nullable = obj as INullable;
				// Follows the same null, INullable and Value-unwrap steps as MoneyToDisplay, but
				// formats with IntegerFormat and IntegerCulture.
				if (nullable == null || !nullable.IsNull) {
					StringBuilder value = new StringBuilder(50);
					PropertyInfo prop = obj.GetType().GetProperty(@"Value");
					if (prop != null) {
						obj = prop.GetValue(obj, null);
					}
					value.AppendFormat(IntegerCulture, @"{0:" + IntegerFormat + "}", obj);
					return value.ToString();
				}
			}
			return "{null}";
		}

		public string DateTimeToDisplay(object obj)
		{
			return DateTimeToDisplay(obj, null);
		}

		public string DateTimeToDisplay(object obj, string format)
		{
			// A null or empty format falls back to DateTimeFormat, so the one-argument overload
			// always uses the configured pattern, while callers may pass their own.
			if (string.IsNullOrEmpty(format)) {
				format = DateTimeFormat;
			}
			if (obj != null) {
				INullable nullable = obj as INullable;
				if (nullable == null || !nullable.IsNull) {
					StringBuilder value = new StringBuilder(50);
					PropertyInfo prop = obj.GetType().GetProperty(@"Value");
					if (prop != null) {
						obj = prop.GetValue(obj, null);
					}
					value.AppendFormat(DateTimeCulture, @"{0:" + format + "}", obj);
					return value.ToString();
				}
			}
			return "{null}";
		}

		public string DateToDisplay(object obj)
		{
			return DateToDisplay(obj, null);
		}

		public string DateToDisplay(object obj, string format)
		{
			if (string.IsNullOrEmpty(format)) {
				// Defaults to DateFormat but still formats with DateTimeCulture, because date,
				// time and date-time display share one culture flag.
				format = DateFormat;
			}
			if (obj != null) {
				INullable nullable = obj as INullable;
				if (nullable == null || !nullable.IsNull) {
					StringBuilder value = new StringBuilder(50);
					PropertyInfo prop = obj.GetType().GetProperty(@"Value");
					if (prop != null) {
						obj = prop.GetValue(obj, null);
					}
					value.AppendFormat(DateTimeCulture, @"{0:" + format + "}", obj);
					return value.ToString();
				}
			}
			return "{null}";
		}

		public string TimeToDisplay(object obj)
		{
			return TimeToDisplay(obj, null);
		}

		public string TimeToDisplay(object obj, string format)
		{
			if (string.IsNullOrEmpty(format)) {
				// Defaults to TimeFormat; the rest follows DateTimeToDisplay.
				format = TimeFormat;
			}
			if (obj != null) {
				INullable nullable = obj as INullable;
				if (nullable == null || !nullable.IsNull) {
					StringBuilder value = new StringBuilder(50);
					PropertyInfo prop = obj.GetType().GetProperty(@"Value");
					if (prop != null) {
						obj = prop.GetValue(obj, null);
					}
					value.AppendFormat(DateTimeCulture, @"{0:" + format + "}", obj);
					return value.ToString();
				}
			}
			return "{null}";
		}

		public string NumberToDisplay(object obj)
		{
			if (obj != null) {
				INullable nullable = obj as INullable;
				if (nullable == null || !nullable.IsNull) {
					// Values implementing IFormattable, such as the built-in numeric types, are
					// formatted directly with NumberFormat and NumberCulture. Only other objects
					// go through the Value-property unwrap path.
					IFormattable formattable = obj as IFormattable;
					if (formattable != null) {
						return formattable.ToString(NumberFormat, NumberCulture);
					}
					StringBuilder value = new StringBuilder(50);
					PropertyInfo prop = obj.GetType().GetProperty(@"Value");
					if (prop != null) {
						obj = prop.GetValue(obj, null);
					}
					value.AppendFormat(NumberCulture, @"{0:" + NumberFormat + "}", obj);
					return value.ToString();
				}
			}
			return "{null}";
		}

		public void SetIntegerMask(MaskProperties mask)
		{
			mask.MaskType = MaskType.Numeric;

			// A case-insensitive "x" integer format gets a "D0" numeric edit mask rather than "x"
			// itself. Any other integer format is used directly as the mask.
			if (string.Compare(integerFormat, @"x", true) == 0) {
				// hexidecimal
				mask.EditMask = @"D0";
			} else {
				mask.EditMask = integerFormat;
			}
			mask.Culture = IntegerCulture;
		}

		/// <summary>
		/// Same pattern as the date-time repository helper: both formats are set, and the mask is
		/// added only for text-edit items.
		/// </summary>
		public void SetIntegerRepository(RepositoryItem item)
		{
			SetIntegerFormat(item.EditFormat);
			SetIntegerFormat(item.DisplayFormat);
			RepositoryItemTextEdit textEdit = item as RepositoryItemTextEdit;
			if (textEdit != null) {
				SetIntegerMask(textEdit.Mask);
			}
		}

		private bool allowIncrementalSearch = true;

		[DefaultValue(true)]
		public bool AllowIncrementalSearch
		{
			get
			{
				return allowIncrementalSearch;
			}
			set
			{
				allowIncrementalSearch = value;
			}
		}

		private bool autoSelectAllInEditor = false;

		[DefaultValue(false)]
		public bool AutoSelectAllInEditor
		{
			get
			{
				return autoSelectAllInEditor;
			}
			set
			{
				autoSelectAllInEditor = value;
			}
		}

		private bool showEditorOnSingleClick = true;

		[DefaultValue(true)]
		public bool ShowEditorOnSingleClick
		{
			get
			{
				return showEditorOnSingleClick;
			}
			set
			{
				showEditorOnSingleClick = value;
			}
		}

		private bool autoMoveRowFocus = true;

		[DefaultValue(true)]
		public bool AutoMoveRowFocus
		{
			get
			{
				return autoMoveRowFocus;
			}
			set
			{
				autoMoveRowFocus = value;
			}
		}

		private bool enterMoveNextColumn = true;

		[DefaultValue(true)]
		public bool EnterMoveNextColumn
		{
			get
			{
				return enterMoveNextColumn;
			}
			set
			{
				enterMoveNextColumn = value;
			}
		}

		private bool useTabKey = true;

		[DefaultValue(true)]
		public bool UseTabKey
		{
			get
			{
				return useTabKey;
			}
			set
			{
				useTabKey = value;
			}
		}

		private bool showNavigator = true;

		[DefaultValue(true)]
		public bool ShowNavigator
		{
			get
			{
				return showNavigator;
			}
			set
			{
				showNavigator = value;
			}
		}

		private bool showLineNumbers = false;
		[DefaultValue(false)]
		public bool ShowLineNumbers
		{
			get
			{
				return showLineNumbers;
			}
			set
			{
				showLineNumbers = value;
			}
		}

		private bool previewEnabled = false;
		[DefaultValue(false)]
		public bool PreviewEnabled
		{
			get
			{
				return previewEnabled;
			}
			set
			{
				previewEnabled = value;
			}
		}

		private AdapterContextCollection adapterContext = new AdapterContextCollection();
		public AdapterContextCollection AdapterContext
		{
			get
			{
				return adapterContext;
			}
			set
			{
				adapterContext = value;
			}
		}

		private bool scaleImage = false;
		[DefaultValue(false)]
		public bool ScaleImage
		{
			get { return scaleImage; }
			set { scaleImage = value; }
		}

		private bool showNotNullIndicator = true;
		[DefaultValue(true)]
		public bool ShowNotNullIndicator
		{
			get { return showNotNullIndicator; }
			set { showNotNullIndicator = value; }
		}

		private bool formatXml = false;
		[DefaultValue(false)]
		public bool FormatXml
		{
			get { return formatXml; }
			set { formatXml = value; }
		}

		private Size xmlSize = new Size(300, 200);
		public Size XmlSize
		{
			get { return xmlSize; }
			set { xmlSize = value; }
		}

		/// <summary>
		/// Format families for CustomFormat entries; the defaults added below use only DateTime.
		/// </summary>
		public enum CustomFormatType
		{
			DateTime,
			Money,
			Numeric,
			String
		}

		/// <summary>
		/// One per-data-type format entry. In the defaults, DataTypeName repeats the hashtable key
		/// it is stored under, and FormatString is the pattern used for the family given by
		/// FormatType.
		/// </summary>
		[Serializable]
		public struct CustomFormat
		{
			public string DataTypeName;
			public CustomFormatType FormatType;
			public string FormatString;

			public CustomFormat(string DataTypeName, CustomFormatType FormatType, string FormatString)
			{
				this.DataTypeName = DataTypeName;
				this.FormatType = FormatType;
				this.FormatString = FormatString;
			}
		}

		/// <summary>
		/// Created lazily on first read. Keys are strings such as "SqlServer:DATE", each mapped to
		/// a boxed CustomFormat.
		/// </summary>
		private Hashtable customDataTypeFormats;

		public Hashtable CustomDataTypeFormats
		{
			get
			{
				// Each read re-checks the table. When SQL Server support is installed, any of its
				// five date and time types missing from the table is added with a default. Entries
				// already present are kept, and removed ones reappear on the next read.
				if (customDataTypeFormats == null) {
					customDataTypeFormats = new Hashtable();
				}
				if (MapValidation.InstalledPlatforms.SQLServerInstalled) {
					if (!customDataTypeFormats.ContainsKey(@"SqlServer:DATE")) {
						AddCustomDataTypeFormat(@"SqlServer:DATE",
								new CustomFormat(@"SqlServer:DATE", CustomFormatType.DateTime, @"d"));
					}

					if (!customDataTypeFormats.ContainsKey(@"SqlServer:DATETIME2")) {
						// Built from the current culture's short date pattern when the entry is
						// first added. With "M/d/yyyy" this gives "M/d/yyyy HH:mm:ss.fffffff",
						// whose seven fractional digits match DATETIME2 precision.
						AddCustomDataTypeFormat(@"SqlServer:DATETIME2",
								new CustomFormat(@"SqlServer:DATETIME2", CustomFormatType.DateTime, string.Format(@"{0} HH:mm:ss.fffffff", CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern)));
					}

					if (!customDataTypeFormats.ContainsKey(@"SqlServer:DATETIMEOFFSET")) {
						// Same as DATETIME2 with "zzz" appended, which shows the offset, for
						// example "+02:00".
						AddCustomDataTypeFormat(@"SqlServer:DATETIMEOFFSET",
								new CustomFormat(@"SqlServer:DATETIMEOFFSET", CustomFormatType.DateTime, string.Format(@"{0} HH:mm:ss.fffffff zzz", CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern)));
					}

					if (!customDataTypeFormats.ContainsKey(@"SqlServer:TIME")) {
						AddCustomDataTypeFormat(@"SqlServer:TIME",
								new CustomFormat(@"SqlServer:TIME", CustomFormatType.DateTime, @"HH:mm:ss.fffffff"));
					}

					if (!customDataTypeFormats.ContainsKey(@"SqlServer:SMALLDATETIME")) {
						// Stops at minutes, since SMALLDATETIME has one-minute accuracy.
						AddCustomDataTypeFormat(@"SqlServer:SMALLDATETIME",
								new CustomFormat(@"SqlServer:SMALLDATETIME", CustomFormatType.DateTime, string.Format(@"{0} HH:mm", CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern)));
					}
				}

				return customDataTypeFormats;
			}
			set
			{
				// Setting replaces the whole table, yet the next read still adds the SQL Server
				// defaults to it. Setting null makes the next read create a fresh table.
				customDataTypeFormats = value;
			}
		}

		private void AddCustomDataTypeFormat(string type, CustomFormat format)
		{
			// Adds only when no value is stored for the key, so an existing format for that type
			// is never replaced.
			if (customDataTypeFormats[type] == null) {
				customDataTypeFormats.Add(type, format);
			}
		}

		/// <summary>
		/// Forwards to the base serialization constructor. Field initializers run before the base
		/// call, so any field the base does not restore keeps its default.
		/// </summary>
		public GridSettings(SerializationInfo sinfo, StreamingContext sc)
			: base(sinfo, sc)
		{
		}

		public GridSettings()
			: base()
		{
		}

		public static GridSettings Instance
		{
			get
			{
				// The shared object comes from ModuleSettings.GetInstance by type and is cast.
				// Whether it is created or cached is decided there.
				return (GridSettings)ModuleSettings.GetInstance(typeof(GridSettings));
			}
		}
	}
}
