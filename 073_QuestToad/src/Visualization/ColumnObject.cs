/*
 * Wraps one column of a star schema as an editable settings object. The public constructor looks
 * the column up by name, classifies its data type, and recovers its role, range and grouping from
 * the schema's dimension and measurement lists. PropertyFilter then decides which properties pass,
 * based on the column's role, data type, range flag and grouping choice. GetDimensionSpecification
 * and GetDimensionGrouping turn the edited settings back into grouping objects. minimumValue and
 * maximumValue are shared by three typed views (double, DateTime and string), whose getters
 * overwrite the stored value with a default when it cannot be read as their type.
 */
using System;
using System.Runtime.Serialization;
using Quest.Toad.Db;
using Quest.Toad.Exceptions;
using Quest.Toad.GlobalizedProperties;
using Quest.Toad.LocalStorage;
using Quest.Toad.LocalStorage.Grouping;
using Quest.Toad.Util;

namespace Quest.Toad.Visualization
{
	[Serializable()]
	public class ColumnObject : GlobalizedObject, ISerializable, ICloneable
	{
		private string caption = null;
		private string columnName = null;
		private ColumnTypeEnum columnType;
		private ColumnDatatypeEnum columnDataType;
		private DateGroupingEnum dateGrouping;
		private StringGroupingEnum stringGrouping;
		private int subStringStart;
		private int subStringLength;
		
		private bool range;
		/// <summary>
		/// Untyped bounds shared by the Double, DateTime and String range properties; which view
		/// applies depends on columnDataType, and GetDimensionSpecification passes them on as
		/// stored.
		/// </summary>
		private object minimumValue, maximumValue;
		/// <summary>
		/// Taken from the dimension specification in the constructor; a string dimension with no
		/// grouping and a cardinality above 0.2 defaults to first-character grouping.
		/// </summary>
		private double cardinality;
		
		private NumericGroupingEnum numberGrouping;
		private double numberInterval;

		private MeasurementTypeEnum measurementType;
		private bool visible;
		
		private string visualizationFacility = null;
		private GlobalizedObject visualizationDisplayOptions = null;

		private string extraTitle = null;

		#region Public Properties
		/// <summary>
		/// Read-only: the schema constructor sets it from the schema's own spelling of the name,
		/// which can differ in case from the name passed in.
		/// </summary>
		[GlobalizedName("Column Name")]
		[GlobalizedCategory("General")]
		[GlobalizedDescription("The name of the column")]
		public string ColumnName
		{
			get
			{
				return this.columnName;
			}
		}

		[GlobalizedName("Datatype")]
		[GlobalizedDescription("The datatype of the column")]
		[GlobalizedCategory("General")]
		public ColumnDatatypeEnum ColumnDataType
		{
			get
			{
				return this.columnDataType;
			}
		}

		[PropertyChange(true)]
		[GlobalizedDescription("Caption to show")]
		[GlobalizedName("Caption")]
		[GlobalizedCategory("General")]
		public string Caption
		{
			get
			{
				return this.caption;
			}
			set
			{
				this.caption = value;
			}
		}

		[PropertyChange(true)]
		[GlobalizedDescription("The type of the column")]
		[GlobalizedName("Column Type")]
		[GlobalizedCategory("General")]
        [System.ComponentModel.Browsable(false)]
		public ColumnTypeEnum ColumnType
		{
			get
			{
				return columnType;
			}
			set
			{
				columnType = value;
			}
		}

		[PropertyChange(true)]
		[GlobalizedName("Measurement Type")]
		[GlobalizedCategory("General")]
		[GlobalizedDescription("Measurements to include for the column")]
		public MeasurementTypeEnum MeasurementType
		{
			get
			{
				return this.measurementType;
			}
			set
			{
				this.measurementType = value;
			}
		}

		[GlobalizedCategory("General")]
		[GlobalizedDescription("Should this dimension be visible or just filtered on")]
		[PropertyChange(true)]
		[GlobalizedName("Visibility")]
		public bool Visible
		{
			get
			{
				return this.visible;
			}
			set
			{
				this.visible = value;
			}
		}

		[GlobalizedName("Grouping")]
		[PropertyChange(true)]
		[GlobalizedDescription("How to group dates")]
		[GlobalizedCategory("Grouping")]
		public DateGroupingEnum DateGrouping
		{
			get
			{
				return this.dateGrouping;
			}
			set
			{
				this.dateGrouping = value;
			}
		}

		[PropertyChange(true)]
		[GlobalizedDescription("How to group strings")]
		[GlobalizedName("Grouping")]
		[GlobalizedCategory("Grouping")]
		public StringGroupingEnum StringGrouping
		{
			get
			{
				return this.stringGrouping;
			}
			set
			{
				this.stringGrouping = value;
			}
		}

		[GlobalizedDescription("Substring start (0 based)")]
		[GlobalizedName("Substring Start")]
		[GlobalizedCategory("Grouping")]
		[PropertyChange(true)]
		public int SubStringStart
		{
			get
			{
				return this.subStringStart;
			}
			set
			{
				this.subStringStart = value;
			}
		}

		[GlobalizedName("Substring Length")]
		[PropertyChange(true)]
		[GlobalizedDescription("Substring length")]
		[GlobalizedCategory("Grouping")]
		public int SubStringLength
		{
			get
			{
				return this.subStringLength;
			}
			set
			{
				// Rejects zero and negatives and keeps the old value; the deserialization
				// constructor also goes through this setter, so a stored length of 0 throws there
				// too.
				if (value <= 0)
					throw new InformationException(Global.GetString(this.GetType(), "Length must be a positive number"));
				this.subStringLength = value;
			}
		}

		[GlobalizedCategory("Grouping")]
		[PropertyChange(true)]
		[GlobalizedDescription("How to group strings")]
		[GlobalizedName("Grouping")]
		public NumericGroupingEnum NumberGrouping
		{
			get
			{
				return this.numberGrouping;
			}
			set
			{
				this.numberGrouping = value;
			}
		}

		[GlobalizedName("Numerical Interval")]
		[GlobalizedCategory("Grouping")]
		[PropertyChange(true)]
		[GlobalizedDescription("Numerical interval")]
		public double NumberInterval
		{
			get
			{
				return this.numberInterval;
			}
			set
			{
				// Must stay positive because it becomes the interval of NumberIntervalGrouping;
				// for example, 0 or -5 throws InformationException and leaves the old value.
				if (value <= 0)
					throw new InformationException(Global.GetString(this.GetType(), "Interval must be a positive number"));
				this.numberInterval = value;
			}
		}
		#endregion

		#region range
		[GlobalizedName("Filter Range")]
		[PropertyChange(true)]
		[GlobalizedDescription("Filter Range")]
		[GlobalizedCategory("Range")]
		public bool Range
		{
			get
			{
				return this.range;
			}
			set
			{
				this.range = value;
			}
		}
		[PropertyChange(true)]
		[GlobalizedDescription("Minimum Value (Inclusive)")]
		[GlobalizedName("Minimum Value")]
		[GlobalizedCategory("Range")]
		public double MinimumDouble
		{
			// Reads the shared bound through its string form, so a stored 5 or "5" both give 5.0.
			// When the bound is null or unparsable, e.g. "abc", it is replaced by 0 in the field
			// itself, which changes what GetDimensionSpecification later hands out.
			get
			{
				double value;
				if (minimumValue != null &&
					double.TryParse(minimumValue.ToString(), out value))
					return value;
				else
				{
					this.minimumValue = 0d;
					return (double)minimumValue;
				}
			}
			set
			{
				this.minimumValue = value;
			}
		}
		[GlobalizedName("Maximum Value")]
		[PropertyChange(true)]
		[GlobalizedDescription("Maximum Value (Exclusive)")]
		[GlobalizedCategory("Range")]
		public double MaximumDouble
		{
			get
			{
				double value;
				// Same scheme as MinimumDouble, with 1000000 written back into the field as the
				// fallback.
				if (maximumValue != null && double.TryParse(maximumValue.ToString(), out value))
					return value;
				else
				{
					this.maximumValue = 1000000d;
					return (double)maximumValue;
				}
			}
			set
			{
				this.maximumValue = value;
			}
		}
		[GlobalizedCategory("Range")]
		[GlobalizedName("Minimum Value")]
		[PropertyChange(true)]
		[GlobalizedDescription("Minimum Value (Inclusive)")]
		public DateTime MinimumDateTime
		{
			get
			{
				DateTime value;
				// Parses the stored bound's text as a date; a null or unparsable bound is replaced
				// in the field by the fixed default date built below, so merely reading this
				// property can change MinimumValue.
				if (this.minimumValue != null && DateTime.TryParse(this.minimumValue.ToString(), out value))
					return value;
				else
				{
					this.minimumValue = new DateTime(1970, 1, 1);
					return (DateTime)this.minimumValue;
				}
			}
			set
			{
				minimumValue = value;
			}
		}
		[PropertyChange(true)]
		[GlobalizedCategory("Range")]
		[GlobalizedDescription("Maximum Value (Exclusive)")]
		[GlobalizedName("Maximum Value")]
		public DateTime MaximumDateTime
		{
			get
			{
				DateTime value;
				// Same scheme as MinimumDateTime, with its own fixed fallback date written back
				// into the field.
				if (this.maximumValue != null && DateTime.TryParse(this.maximumValue.ToString(), out value))
					return value;
				else
				{
					this.maximumValue = new DateTime(2030, 1, 1);
					return (DateTime)this.maximumValue;
				}
			}
			set
			{
				this.maximumValue = value;
			}
		}
		[GlobalizedCategory("Range")]
		[GlobalizedName("Minimum Value")]
		[GlobalizedDescription("Minimum Value (Inclusive)")]
		[PropertyChange(true)]
		public string MinimumString
		{
			get
			{
				// Only a null bound is replaced, by "A"; any other stored object is shown through
				// ToString, so a double 5 reads as "5".
				if (this.minimumValue == null)
					this.minimumValue = "A";
				return this.minimumValue.ToString();
			}
			set
			{
				// A null value resets the bound to "A" instead of clearing it, so this view never
				// leaves the field null.
				if (value != null)
					this.minimumValue = value;
				else
					this.minimumValue = "A";
			}
		}
		[GlobalizedDescription("Maximum Value (Exclusive)")]
		[GlobalizedCategory("Range")]
		[GlobalizedName("Maximum Value")]
		[PropertyChange(true)]
		public string MaximumString
		{
			get
			{
				// Mirrors MinimumString, with "Z" as the value substituted for null.
				if (this.maximumValue == null)
					this.maximumValue = "Z";
				return this.maximumValue.ToString();
			}
			set
			{
				if (value != null)
					this.maximumValue = value;
				else
					this.maximumValue = "Z";
			}
		}
        [System.ComponentModel.Browsable(false)]
		public double Cardinality
		{
			get
			{
				return this.cardinality;
			}
			set
			{
				this.cardinality = value;
			}
		}
        /// <summary>
        /// Raw access to the shared bound, without the typed parsing or default substitution of the
        /// views above.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
		public object MinimumValue
		{
			get
			{
				return this.minimumValue;
			}
			set
			{
				this.minimumValue = value;
			}
		}
        [System.ComponentModel.Browsable(false)]
		public object MaximumValue
		{
			get
			{
				return this.maximumValue;
			}
			set
			{
				this.maximumValue = value;
			}
		}
		#endregion
        [System.ComponentModel.Browsable(false)]
		public string VisualizationFacility
		{
			get
			{
				return this.visualizationFacility;
			}
			set
			{
				this.visualizationFacility = value;
			}
		}
        [System.ComponentModel.Browsable(false)]
		public GlobalizedObject VisualizationDisplayOptions
		{
			get
			{
				return this.visualizationDisplayOptions;
			}
			set
			{
				this.visualizationDisplayOptions = value;
			}
		}
		[System.ComponentModel.Browsable(false)]
		public string ExtraTitle
		{
			get
			{
				return this.extraTitle;
			}
			set
			{
				this.extraTitle = value;
			}
		}

		public DimensionSpecification GetDimensionSpecification(bool forRebuild)
		{
			DimensionSpecification result = new DimensionSpecification();
			result.Grouping = this.GetDimensionGrouping(forRebuild);
			result.Visible = this.visible;
			// Bounds are handed on only when range filtering is on; otherwise they are not set on
			// the result, even if the fields hold values.
			if (this.range)
			{
				result.MinimumValue = this.minimumValue;
				result.MaximumValue = this.maximumValue;
			}
			return result;
		}

		/// <summary>
		/// Maps the grouping enum that matches columnDataType to a new grouping object; None,
		/// unlisted enum values and data types other than DateTime, Numerical and String give null.
		/// </summary>
		public IDimensionGrouping GetDimensionGrouping(bool forRebuild)
		{
			switch (this.columnDataType)
			{
				case ColumnDatatypeEnum.DateTime:
					switch (this.dateGrouping)
					{
						case DateGroupingEnum.Day:
							return new DateTimeDayGrouping();
						case DateGroupingEnum.Hour:
							return new DateTimeHourGrouping();
						case DateGroupingEnum.Minute:
							return new DateTimeMinuteGrouping();
						case DateGroupingEnum.Month:
							return new DateTimeMonthGrouping();
						case DateGroupingEnum.Second:
							return new DateTimeSecondGrouping();
						case DateGroupingEnum.Week:
							return new DateTimeWeekGrouping();
						case DateGroupingEnum.Year:
							return new DateTimeYearGrouping();
						default:
							return null;
					}
				case ColumnDatatypeEnum.Numerical:
					switch (this.numberGrouping)
					{
						default:
							return null;
						case NumericGroupingEnum.Integer:
							return new IntegerGrouping();
						case NumericGroupingEnum.Interval:
							// Uses the current interval, which is 1000 after the schema
							// constructor unless the schema carried a NumberIntervalGrouping.
							return new NumberIntervalGrouping(this.numberInterval);
					}
				case ColumnDatatypeEnum.String:
					switch (this.stringGrouping)
					{
						default:
							return null;
						case StringGroupingEnum.FirstCharacter:
							// With forRebuild set, first-character grouping is dropped: a String
							// column with FirstCharacter yields FirstCharacterGrouping for false
							// but null for true, while Substring is unaffected.
							if (forRebuild)
								return null;
							return new FirstCharacterGrouping();
						case StringGroupingEnum.Substring:
							return new SubstringGrouping(this.subStringStart, this.subStringLength);
					}
			}
			return null;
		}

		/// <summary>
		/// Decides from the property descriptor's name whether a property passes. The name checks
		/// come first, so ColumnName, Caption and ColumnDataType pass for every column, and
		/// ColumnType passes for any data type except Unsupported.
		/// </summary>
		protected override bool PropertyFilter(System.ComponentModel.PropertyDescriptor oProp)
		{
			switch (oProp.Name)
			{
				case "ColumnName":
				case "Caption":
				case "ColumnDataType":
					return true;
				case "ColumnType":
					return (this.columnDataType != ColumnDatatypeEnum.Unsupported);
			}
			// For the remaining properties the column's role decides: NotIncluded passes none of
			// them, Dimension passes the visibility, range and grouping properties of its data
			// type, and Measurement passes only the measurement names.
			switch (this.columnType)
			{
				case ColumnTypeEnum.NotIncluded:
					return false;
				case ColumnTypeEnum.Dimension:
					switch (this.columnDataType)
					{
						case ColumnDatatypeEnum.Numerical:
							switch (oProp.Name)
							{
								case "Visible":
								case "Range":
								case "NumberGrouping":
									return true;
								case "NumberInterval":
									// Interval shows only once interval grouping is chosen, and
									// the bounds only once Range is on, so changing those
									// properties changes which others pass.
									return (this.numberGrouping == NumericGroupingEnum.Interval);
								case "MinimumDouble":
								case "MaximumDouble":
									return this.range;
							}
							break;
						case ColumnDatatypeEnum.DateTime:
							switch (oProp.Name)
							{
								case "Visible":
								case "Range":
								case "DateGrouping":
									return true;
								case "MinimumDateTime":
								case "MaximumDateTime":
									return this.range;
							}
							break;
						case ColumnDatatypeEnum.String:
							switch (oProp.Name)
							{
								case "Visible":
								case "Range":
								case "StringGrouping":
									return true;
								case "SubStringStart":
								case "SubStringLength":
									return (this.stringGrouping == StringGroupingEnum.Substring);
								case "MinimumString":
								case "MaximumString":
									return this.range;
							}
							break;
					}
					break;
				case ColumnTypeEnum.Measurement:
					switch (oProp.Name)
					{
						case "MeasurementType":
							// MeasurementType is offered only for numerical measurements; the
							// distinct variant is offered only for the other data types.
							return (this.columnDataType == ColumnDatatypeEnum.Numerical);
						case "MeasurementTypeDistinct":
							return (this.columnDataType != ColumnDatatypeEnum.Numerical);
						case "MeasurementFormat":
							return true;
					}
					break;
			}
			// Anything not matched above fails the filter, including the Browsable(false)
			// properties and the grouping or range properties of another data type.
			return false;
		}

		/// <summary>
		/// Returns the first schema column whose name matches columnName ignoring case, or null
		/// when none does.
		/// </summary>
		public Quest.FastData.FastColumn GetFastColumn(ResultStarSchema starSchema)
		{
			foreach (Quest.FastData.FastColumn col in starSchema.Columns)
			{
				if (String.Compare(col.ColumnName, this.columnName, true) == 0)
					return col;
			}
			return null;
		}

		/// <summary>
		/// Builds the settings from the schema; an unknown name throws IndexOutOfRangeException
		/// before any defaults are set.
		/// </summary>
		public ColumnObject(ResultStarSchema starSchema, string name)
		{
			Quest.FastData.FastColumn col = null;
			foreach (Quest.FastData.FastColumn c in starSchema.Columns)
			{
				if (String.Compare(c.ColumnName, name, true) == 0)
				{
					// The order of the tests matters: numeric first, then date, then byte arrays
					// as Unsupported, with every other type treated as a string.
					if (Connection.IsNumericType(c.DataType, null))
						this.columnDataType = ColumnDatatypeEnum.Numerical;
					else if (Connection.IsDateTime(c.DataType, null))
						this.columnDataType = ColumnDatatypeEnum.DateTime;
					else if (c.DataType == typeof(byte[]))
						this.columnDataType = ColumnDatatypeEnum.Unsupported;
					else
						this.columnDataType = ColumnDatatypeEnum.String;

					this.caption = c.Caption;
					this.columnName = c.ColumnName;
					col = c;
					break;
				}
			}
			if (col == null)
				throw new IndexOutOfRangeException(string.Format("Tried to access unknown column object {0} from star schema", name));

			// Defaults used when the schema carries no grouping; a substring length of 3 and an
			// interval of 1000 satisfy the positive checks of their setters.
			subStringStart = 0;
			subStringLength = 3;
			numberInterval = 1000;
			this.stringGrouping = StringGroupingEnum.None;
			this.dateGrouping = DateGroupingEnum.None;
			this.numberGrouping = NumericGroupingEnum.None;
			this.measurementType = MeasurementTypeEnum.Sum;
			int i = 0;
			// A name found among the dimensions makes the column a Dimension and ends the
			// constructor there, so the measurement search below runs only for other columns.
			for (; i < starSchema.Dimensions.Length; i++)
			{
				if (String.Compare(starSchema.Dimensions[i].ColumnName, name, true) == 0)
				{
					this.columnType = ColumnTypeEnum.Dimension;
					// The specification is taken at the same index i as the dimension, so
					// DimensionSpecifications must line up with Dimensions.
					DimensionSpecification spec = (starSchema.DimensionSpecifications != null) ? starSchema.DimensionSpecifications[i] : null;
					if (spec != null)
					{
						// Either bound alone switches range filtering on; for example, a minimum
						// of 10 with no maximum sets range with maximumValue null, which
						// MaximumDouble later reads as 1000000.
						if (spec.MinimumValue != null || spec.MaximumValue != null)
						{
							this.range = true;
							this.minimumValue = spec.MinimumValue;
							this.maximumValue = spec.MaximumValue;
						}
						this.visible = true;
						this.cardinality = spec.Cardinality;
						IDimensionGrouping grouping = spec.Grouping;
						// Each branch recognises the grouping's concrete type and returns at once,
						// skipping the cardinality rule below. An unrecognised date grouping falls
						// back to Month, an unrecognised numerical one to None, and an
						// unrecognised string one leaves None.
						if (grouping != null)
						{
							switch (this.columnDataType)
							{
								case ColumnDatatypeEnum.DateTime:
									DateTimeDayGrouping d = grouping as DateTimeDayGrouping;
									if (d != null)
									{
										this.dateGrouping = DateGroupingEnum.Day;
										return;
									}
									if (grouping is DateTimeHourGrouping)
									{
										this.dateGrouping = DateGroupingEnum.Hour;
										return;
									}
									if (grouping is DateTimeMinuteGrouping)
									{
										this.dateGrouping = DateGroupingEnum.Minute;
										return;
									}
									if (grouping is DateTimeMonthGrouping)
									{
										this.dateGrouping = DateGroupingEnum.Month;
										return;
									}
									if (grouping is DateTimeSecondGrouping)
									{
										this.dateGrouping = DateGroupingEnum.Second;
										return;
									}
									if (grouping is DateTimeYearGrouping)
									{
										this.dateGrouping = DateGroupingEnum.Year;
										return;
									}
									else if (grouping is DateTimeWeekGrouping)
									{
										this.dateGrouping = DateGroupingEnum.Week;
										return;
									}
									this.dateGrouping = DateGroupingEnum.Month;
									return;
								case ColumnDatatypeEnum.Numerical:
									if (grouping is IntegerGrouping)
									{
										this.numberGrouping = NumericGroupingEnum.Integer;
										return;
									}
									NumberIntervalGrouping numberIntervalGrouping = grouping as NumberIntervalGrouping;
									if (numberIntervalGrouping != null)
									{
										this.numberGrouping = NumericGroupingEnum.Interval;
										// The interval is copied so that GetDimensionGrouping
										// builds an equal interval grouping again.
										this.numberInterval = numberIntervalGrouping.Interval;
										return;
									}
									this.numberGrouping = NumericGroupingEnum.None;
									return;
								case ColumnDatatypeEnum.String:
									if (grouping is FirstCharacterGrouping)
									{
										this.stringGrouping = StringGroupingEnum.FirstCharacter;
										return;
									}
									SubstringGrouping substringGrouping = grouping as SubstringGrouping;
									if (substringGrouping != null)
									{
										this.stringGrouping = StringGroupingEnum.Substring;
										this.subStringStart = substringGrouping.Start;
										// Copied into the field directly, bypassing the
										// positive-length check of SubStringLength.
										this.subStringLength = substringGrouping.Length;
										return;
									}
									return;
							}
						}

						// Reached only when the specification has no grouping, or for Unsupported
						// data. A String column with cardinality 0.3 then gets first-character
						// grouping, while 0.2 or less keeps None.
						if (this.columnDataType == ColumnDatatypeEnum.String &&
							spec.Cardinality > 0.2)
							this.stringGrouping = StringGroupingEnum.FirstCharacter;
					}
					else
					{
						// Without a specification, the dimension is visible with cardinality 1 and
						// no range.
						this.visible = true;
						this.cardinality = 1;
					}
					return;
				}
			}

			// Non-dimension columns are visible; columnType keeps its enum default unless the name
			// is also found among the measurements.
			this.visible = true;
			i = 0;
			for (; i < starSchema.Measurements.Length; i++)
			{
				if (String.Compare(starSchema.Measurements[i].ColumnName, name, true) == 0)
				{
					this.columnType = ColumnTypeEnum.Measurement;
					// The schema's measurement types are copied when it lists them.
					if (starSchema.MeasurementTypes == null)
						break;
					// Measurement types are read at the same index as Measurements; when the
					// schema has none, the Sum default set above stays.
					this.measurementType = starSchema.MeasurementTypes[i];
					break;
				}
			}
			// Matching a distinct measurement returns early, but no field is changed either way.
			for (i = 0; i < starSchema.DistinctMeasurements.Length; i++)
			{
				if (String.Compare(starSchema.DistinctMeasurements[i].ColumnName, name, true) == 0)
				{
					return;
				}
			}
		}

		#region ISerializable Members
		/// <summary>
		/// Reads back the keys written by GetObjectData, so the key names and types on both sides
		/// must stay in step. Enums are read with GetInt32, and subStringLength goes through the
		/// property setter, so a stored length of zero or less throws here.
		/// </summary>
		public ColumnObject(SerializationInfo info, StreamingContext context)
		{
			this.caption = info.GetString("caption");
			this.columnName = info.GetString("columnName");
			this.columnType = (ColumnTypeEnum)info.GetInt32("columnType");
			this.columnDataType = (ColumnDatatypeEnum)info.GetInt32("columnDataType");
			this.dateGrouping = (DateGroupingEnum)info.GetInt32("dateGrouping");
			this.stringGrouping = (StringGroupingEnum)info.GetInt32("stringGrouping");
			this.subStringStart = info.GetInt32("subStringStart");
			this.SubStringLength = info.GetInt32("subStringLength");
			this.range = info.GetBoolean("range");
			this.minimumValue = info.GetValue("minimumValue", typeof(object));
			this.maximumValue = info.GetValue("maximumValue", typeof(object));
			this.numberGrouping = (NumericGroupingEnum)info.GetInt32("numberGrouping");
			this.numberInterval = info.GetDouble("numberInterval");
			this.measurementType = (MeasurementTypeEnum)info.GetInt32("measurementType");
			this.visible = info.GetBoolean("visible");
			this.cardinality = info.GetDouble("cardinality");

			this.extraTitle = info.GetString("extraTitle");
			this.visualizationFacility = info.GetString("visualizationFacility");
			this.visualizationDisplayOptions = (GlobalizedObject)info.GetValue("visualizationDisplayOptions", typeof(GlobalizedObject));
		}

		/// <summary>
		/// Writes each field under a fixed key; a new field has to be added both here and in the
		/// deserialization constructor.
		/// </summary>
		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("caption", caption);
			info.AddValue("columnName", columnName);
			info.AddValue("columnType", columnType);
			info.AddValue("columnDataType", columnDataType);
			info.AddValue("dateGrouping", dateGrouping);
			info.AddValue("stringGrouping", stringGrouping);
			info.AddValue("subStringStart", subStringStart);
			info.AddValue("subStringLength", SubStringLength);
			info.AddValue("range", range);
			info.AddValue("minimumValue", minimumValue);
			info.AddValue("maximumValue", maximumValue);
			info.AddValue("numberGrouping", numberGrouping);
			info.AddValue("numberInterval", numberInterval);
			info.AddValue("measurementType", measurementType);
			info.AddValue("visible", visible);
			info.AddValue("cardinality", cardinality);

			info.AddValue("visualizationFacility", visualizationFacility);
			info.AddValue("visualizationDisplayOptions", visualizationDisplayOptions);
			info.AddValue("extraTitle", extraTitle);
		}
		#endregion

		/// <summary>
		/// Explicit ICloneable implementation that forwards to the typed Clone.
		/// </summary>
		object ICloneable.Clone()
		{
			return this.Clone();
		}
		/// <summary>
		/// Field-by-field constructor used by Clone; no setter checks run here.
		/// </summary>
		private ColumnObject(
			string caption, string columnName, ColumnTypeEnum columnType, ColumnDatatypeEnum columnDataType,
			DateGroupingEnum dateGrouping, StringGroupingEnum stringGrouping,
			int subStringStart, int subStringLength, bool range, object minimumValue, object maximumValue,
			NumericGroupingEnum numberGrouping, double numberInterval, MeasurementTypeEnum measurementType,
			bool visible, double cardinality, string visualizationFacility, GlobalizedObject visualizationDisplayOptions)
		{
			this.caption = caption;
			this.columnName = columnName;
			this.columnType = columnType;
			this.columnDataType = columnDataType;
			this.dateGrouping = dateGrouping;
			this.stringGrouping = stringGrouping;
			this.subStringStart = subStringStart;
			this.subStringLength = subStringLength;
			this.range = range;
			this.minimumValue = minimumValue;
			this.maximumValue = maximumValue;
			this.numberGrouping = numberGrouping;
			this.numberInterval = numberInterval;
			this.measurementType = measurementType;
			this.visible = visible;
			this.cardinality = cardinality;
			this.visualizationFacility = visualizationFacility;
			this.visualizationDisplayOptions = visualizationDisplayOptions;
		}
		/// <summary>
		/// Copies the field values into a new instance; reference values such as the bounds and
		/// visualizationDisplayOptions are shared with the original rather than duplicated.
		/// </summary>
		public ColumnObject Clone()
		{
			return new ColumnObject(
				caption, columnName, columnType, columnDataType, dateGrouping, stringGrouping,
				subStringStart, subStringLength, range, minimumValue, maximumValue, numberGrouping,
				numberInterval, measurementType, visible, cardinality, visualizationFacility,
				visualizationDisplayOptions);
		}
	}
}
