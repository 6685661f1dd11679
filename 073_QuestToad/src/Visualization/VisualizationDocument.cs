/*
 * Holds the column layout for a visualization of a star-schema result and turns it into a query,
 * per-column value ranges and a printable chart. The constructor orders the columns: the first
 * DateTime dimension goes first, the other dimensions follow by ascending cardinality, and
 * measurements come after them. CreateDocumentAdapter chooses dimensions up to the facility's
 * limit and builds the query, returning the chosen columns by ref. The ColumnIndex, MinimumColumn
 * and MaximumColumn methods map those columns to table positions: dimensions come first, then one
 * slot per measurement flag in the order Max, StdDev, Variance, Min, Average, Count, Sum.
 * GetPrintable fills the table and hands it, with the stats from GetVisualizationColumns, to the
 * facility on the UI thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Quest.Toad.LocalStorage;
using System.Runtime.Serialization;
using Quest.Toad.Settings;
using SMO = Quest.Toad.Settings;
using DevExpress.XtraPrinting;
using System.Data;
using Quest.Toad.GlobalizedProperties;
using Quest.Toad.Db;
using Quest.Toad.Exceptions;
using Quest.FastData;
using Quest.Toad.Util;
using System.Windows.Forms;


namespace Quest.Toad.Visualization
{
	[Serializable]
	public class VisualizationDocument : ISerializable, ICloneable
	{
		ResultStarSchema starSchema;
		public ResultStarSchema StarSchema { get { return starSchema; } set { starSchema = value; } }

        List<ColumnObject> columns;
        /// <summary>
        /// Set through SerializedColumns during deserialization; the Columns getter turns it into
        /// the list on first read and clears it, so a pending array replaces whatever list was
        /// there.
        /// </summary>
        ColumnObject[] deserializedColumns;

        bool colmoved;

        public List<ColumnObject> Columns 
        { 
            get 
            {
                if (deserializedColumns != null)
                {
                    columns = new List<ColumnObject>(deserializedColumns);
                    deserializedColumns = null;
                }

                return columns; 
            } 
        }

        /// <summary>
        /// Reading this consumes the flag: a true result resets it, so a second read returns false
        /// until it is set again.
        /// </summary>
        public bool ColumnMoved
        {
            get
            {
                if (colmoved)
                {
                    colmoved = false;
                    return true;
                }
                return false;
            }
            set { colmoved = value; }
        }


        public ColumnObject[] SerializedColumns 
        {
            // Returns a new array copy of the list, built through Columns so any pending
            // deserialized array is applied first.
            get { return Columns.ToArray(); }
            set { deserializedColumns = value; }
        }

		/// <summary>
		/// Only the first visible dimension counts. If it has no facility yet, the getter stores
		/// the path of the first "Module/Visualize" facility whose name ends with "Best" on that
		/// column. If no name matches, it returns null and stores nothing. With no visible
		/// dimension the result is null.
		/// </summary>
		public string VisualizationFacility 
		{ 
			get 
			{
				foreach (ColumnObject col in Columns)
				{
					if (col.ColumnType == ColumnTypeEnum.Dimension && col.Visible)
					{
                        if (col.VisualizationFacility == null)
                        {
                            foreach (Facility f in FacilityFactory.GetFacilities("Module/Visualize"))
                            {
                                if (f.Name.EndsWith("Best"))
                                {
                                    return col.VisualizationFacility = f.Path;
                                }
                            }
                        }

                        return col.VisualizationFacility;
                    }
				}

				return null;
			}
		}

		bool usedByAutomation;

		public bool UsedByAutomation
		{
			get { return usedByAutomation; }
			set { usedByAutomation = value; }
		}

		/// <summary>
		/// Uses the same rule as VisualizationFacility, the first visible dimension in Columns
		/// order, so both refer to the same column.
		/// </summary>
		public ColumnObject VisualizedColumn
		{
			get
			{
				foreach (ColumnObject col in Columns)
				{
					if (col.ColumnType == ColumnTypeEnum.Dimension && col.Visible)
					{
						return col;
					}
				}

				return null;
			}
		}

		public GlobalizedObject VisualizationDisplayOptions
		{
			get
			{
				foreach (ColumnObject col in Columns)
				{
					if (col.ColumnType == ColumnTypeEnum.Dimension && col.Visible)
					{
						return col.VisualizationDisplayOptions;
					}
				}

				return null;
			}
		}

		/// <summary>
		/// Writes to the same column that VisualizationDisplayOptions reads; with no visible
		/// dimension it does nothing.
		/// </summary>
		public void ChangeVisualizationDisplayOptions(GlobalizedObject val)
		{
			foreach (ColumnObject col in Columns)
			{
				if (col.ColumnType == ColumnTypeEnum.Dimension && col.Visible)
				{
					col.VisualizationDisplayOptions = val;
					return;
				}
			}
		}

		/// <summary>
		/// Gives the offset of one aggregate among the result columns this measurement produces,
		/// counting only the flags it has, in the fixed order Max, StdDev, Variance, Min, Average,
		/// Count, Sum. For Max|Min|Sum, Min gives 1 and Sum gives 2. It returns -1 when colType is
		/// not among the column's flags.
		/// </summary>
		static int ColumnTypeIndex(ColumnObject col, MeasurementTypeEnum colType)
		{
			int index = 0;
			MeasurementTypeEnum t = col.MeasurementType;

			if ((t & MeasurementTypeEnum.Max) == MeasurementTypeEnum.Max)
			{
				if (colType == MeasurementTypeEnum.Max)
				{
					return index;
				}

				index++;
			}

			if ((t & MeasurementTypeEnum.StdDev) == MeasurementTypeEnum.StdDev)
			{
				if (colType == MeasurementTypeEnum.StdDev)
				{
					return index;
				}

				index++;
			}

			if ((t & MeasurementTypeEnum.Variance) == MeasurementTypeEnum.Variance)
			{
				if (colType == MeasurementTypeEnum.Variance)
				{
					return index;
				}

				index++;
			}

			if ((t & MeasurementTypeEnum.Min) == MeasurementTypeEnum.Min)
			{
				if (colType == MeasurementTypeEnum.Min)
				{
					return index;
				}

				index++;
			}

			if ((t & MeasurementTypeEnum.Average) == MeasurementTypeEnum.Average)
			{
				if (colType == MeasurementTypeEnum.Average)
				{
					return index;
				}

				index++;
			}

			if ((t & MeasurementTypeEnum.Count) == MeasurementTypeEnum.Count)
			{
				if (colType == MeasurementTypeEnum.Count)
				{
					return index;
				}
				index++;
			}

			if ((t & MeasurementTypeEnum.Sum) == MeasurementTypeEnum.Sum)
			{
				if (colType == MeasurementTypeEnum.Sum)
				{
					return index;
				}

				index++;
			}

			return -1;
		}

		/// <summary>
		/// Computes a column's first position in the query result. All dimensions in activeColumns
		/// are counted first, in their order, then each measurement adds one slot per flag it has.
		/// For [D1, M1(Max|Sum), D2, M2(Average)], D1=0, D2=1, M1=2 and M2=4. Matching is by
		/// reference, and a column not in the sequence gives -1.
		/// </summary>
		public int ColumnIndex(ColumnObject col, IEnumerable<ColumnObject> activeColumns)
		{
			int index = 0;

			foreach (ColumnObject c in activeColumns)
			{
				if (c.ColumnType == ColumnTypeEnum.Dimension)
				{
					if (ReferenceEquals(col, c))
					{
						return index;
					}

					index++;
				}
			}

			// This second pass starts where the dimension count ended, so measurement positions
			// come after every dimension regardless of how the two kinds are interleaved.
			foreach (ColumnObject c in activeColumns)
			{
				if (c.ColumnType == ColumnTypeEnum.Measurement)
				{
					if (ReferenceEquals(col, c))
					{
						return index;
					}

					MeasurementTypeEnum t = c.MeasurementType;

					if ((t & MeasurementTypeEnum.Max) == MeasurementTypeEnum.Max)
					{
						index++;
					}

					if ((t & MeasurementTypeEnum.StdDev) == MeasurementTypeEnum.StdDev)
					{
						index++;
					}

					if ((t & MeasurementTypeEnum.Variance) == MeasurementTypeEnum.Variance)
					{
						index++;
					}

					if ((t & MeasurementTypeEnum.Min) == MeasurementTypeEnum.Min)
					{
						index++;
					}

					if ((t & MeasurementTypeEnum.Average) == MeasurementTypeEnum.Average)
					{
						index++;
					}

					if ((t & MeasurementTypeEnum.Count) == MeasurementTypeEnum.Count)
					{
						index++;
					}

					if ((t & MeasurementTypeEnum.Sum) == MeasurementTypeEnum.Sum)
					{
						index++;
					}
				}
			}

			return -1;
		}

		public int ColumnIndex(ColumnObject col, IEnumerable<VisualizedColumnInfo> activeColumns)
		{
			return ColumnIndex(col, activeColumns.Select(c => c.Column));
		}


		/// <summary>
		/// Adds the aggregate's offset to the column's start, so Sum of M1 above is 2 + 1 = 3. It
		/// gives -1 if the column is missing or lacks that flag.
		/// </summary>
		public int ColumnIndex(ColumnObject col, MeasurementTypeEnum type, IEnumerable<ColumnObject> activeColumns)
		{
			int index = ColumnIndex(col, activeColumns);

			if (index < 0)
			{
				return index;
			}

			int typeIndex = ColumnTypeIndex(col, type);

			if (typeIndex < 0)
			{
				return typeIndex;
			}

			return index + typeIndex;
		}

		public int ColumnIndex(ColumnObject col, MeasurementTypeEnum type, IEnumerable<VisualizedColumnInfo> activeColumns)
		{
			return ColumnIndex(col, type, activeColumns.Select(f => f.Column));
		}

		/// <summary>
		/// Chooses the result column that supplies a lower bound. The first flag present wins, in
		/// the order Variance, Average, StdDev, Min, Sum, Count, Max. For M1(Max|Sum) at 2 this is
		/// Sum, at 2 + 1 = 3. It gives -1 if the column is not active or has none of the flags.
		/// </summary>
		public int MinimumColumn(ColumnObject col, IEnumerable<ColumnObject> activeColumns)
		{
			int index = ColumnIndex(col, activeColumns);

			if (index < 0)
			{
				return index;
			}

			if ((col.MeasurementType & MeasurementTypeEnum.Variance) != 0)
			{
				return index + ColumnTypeIndex(col, MeasurementTypeEnum.Variance);
			}

			if ((col.MeasurementType & MeasurementTypeEnum.Average) != 0)
			{
				return index + ColumnTypeIndex(col, MeasurementTypeEnum.Average);
			}

			if ((col.MeasurementType & MeasurementTypeEnum.StdDev) != 0)
			{
				return index + ColumnTypeIndex(col, MeasurementTypeEnum.StdDev);
			}

			if ((col.MeasurementType & MeasurementTypeEnum.Min) != 0)
			{
				return index + ColumnTypeIndex(col, MeasurementTypeEnum.Min);
			}

			if ((col.MeasurementType & MeasurementTypeEnum.Sum) != 0)
			{
				return index + ColumnTypeIndex(col, MeasurementTypeEnum.Sum);
			}

			if ((col.MeasurementType & MeasurementTypeEnum.Count) != 0)
			{
				return index + ColumnTypeIndex(col, MeasurementTypeEnum.Count);
			}

			if ((col.MeasurementType & MeasurementTypeEnum.Max) != 0)
			{
				return index + ColumnTypeIndex(col, MeasurementTypeEnum.Max);
			}

			return -1;
		}

		public int MinimumColumn(ColumnObject col, IEnumerable<VisualizedColumnInfo> activeColumns)
		{
			return MinimumColumn(col, activeColumns.Select(c => c.Column));
		}

		/// <summary>
		/// Uses the same method as MinimumColumn with the order StdDev, Average, Variance, Max,
		/// Sum, Count, Min. For a Max|Min measurement this picks Max at offset 0, while
		/// MinimumColumn picks Min at offset 1.
		/// </summary>
		public int MaximumColumn(ColumnObject col, IEnumerable<ColumnObject> activeColumns)
		{
			int index = ColumnIndex(col, activeColumns);

			if (index < 0)
			{
				return index;
			}

			if ((col.MeasurementType & MeasurementTypeEnum.StdDev) != 0)
			{
				return index + ColumnTypeIndex(col, MeasurementTypeEnum.StdDev);
			}

			if ((col.MeasurementType & MeasurementTypeEnum.Average) != 0)
			{
				return index + ColumnTypeIndex(col, MeasurementTypeEnum.Average);
			}

			if ((col.MeasurementType & MeasurementTypeEnum.Variance) != 0)
			{
				return index + ColumnTypeIndex(col, MeasurementTypeEnum.Variance);
			}

			if ((col.MeasurementType & MeasurementTypeEnum.Max) != 0)
			{
				return index + ColumnTypeIndex(col, MeasurementTypeEnum.Max);
			}

			if ((col.MeasurementType & MeasurementTypeEnum.Sum) != 0)
			{
				return index + ColumnTypeIndex(col, MeasurementTypeEnum.Sum);
			}

			if ((col.MeasurementType & MeasurementTypeEnum.Count) != 0)
			{
				return index + ColumnTypeIndex(col, MeasurementTypeEnum.Count);
			}

			if ((col.MeasurementType & MeasurementTypeEnum.Min) != 0)
			{
				return index + ColumnTypeIndex(col, MeasurementTypeEnum.Min);
			}

			return -1;
		}

		public int MaximumColumn(ColumnObject col, IEnumerable<VisualizedColumnInfo> activeColumns)
		{
			return MaximumColumn(col, activeColumns.Select(c => c.Column));
		}

		/// <summary>
		/// Creates a fresh ColumnObject for each schema column by name and orders them as it goes.
		/// Take A(dim, cardinality 50), T(DateTime dim), B(dim, 10), M(measure): A gives [A], T is
		/// inserted at 0 for [T, A], B stops before A (50 &gt; 10) for [T, B, A], and M is appended
		/// for [T, B, A, M].
		/// </summary>
		public VisualizationDocument(ResultStarSchema starSchema)        
		{
            this.starSchema = starSchema;

            columns = new List<ColumnObject>();

			bool first = true;

            foreach (ColumnObject c in starSchema.Columns.Select(c => new ColumnObject(starSchema, c.ColumnName)))
            {
                if (c.ColumnType == ColumnTypeEnum.Dimension && c.ColumnDataType == ColumnDatatypeEnum.DateTime)
                {
					if (first)
					{
						first = false;
						columns.Insert(0, c);
						continue;
					}

					// DateTime dimensions after the first are appended at the end, so they can
					// land after measurements already added.
					columns.Add(c);
                    continue;
                }

                // While no DateTime dimension has been placed, the cardinality insertion starts at
                // 0; after that it starts at 1 to keep the DateTime column first, and the scan
                // starts there too.
                int index = first ? 0 : 1;

                if (c.ColumnType == ColumnTypeEnum.Dimension)
                {
                    // Stops at the first non-dimension or at a higher cardinality, so dimensions
                    // never go after measurements. Equal cardinalities keep schema order because
                    // ties move the index past the existing column.
                    foreach (ColumnObject col in columns.Skip(index))
                    {
                        if (col.ColumnType != ColumnTypeEnum.Dimension || col.Cardinality > c.Cardinality)
                        {
                            break;
                        }

                        index++;
                    }

                    columns.Insert(index, c);
                }
                else
                {
                    columns.Add(c);
                }
            }
        }

		public VisualizationDocument(SerializationInfo info, StreamingContext context)
		{
			// All field restoration is delegated to ModuleSettings; a columns value that arrives
			// through SerializedColumns is converted lazily by the Columns getter.
			ModuleSettings.CustomDeserializer(this, info, context);
		}

		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			ModuleSettings.CustomSerializer(this, info, context);
		}

        object ICloneable.Clone() { return Clone(); }

		/// <summary>
		/// Copies the list, not its elements: a clone can add, remove or reorder columns on its
		/// own, but changes to a shared ColumnObject's settings show in both documents.
		/// </summary>
		VisualizationDocument(ResultStarSchema starSchema, List<ColumnObject> columns)
		{
			this.starSchema = starSchema;
			this.columns = new List<ColumnObject>(columns);
		}

		public VisualizationDocument Clone()
		{
			// Passes Columns rather than the field, so a pending deserialized array is turned into
			// the list before copying.
			return new VisualizationDocument(starSchema, Columns);
		}


		/// <summary>
		/// Describes the first visible dimension by its caption. When it is a range, it adds " = v"
		/// for equal bounds, " between a and b" for two bounds, " &gt;= a" for a minimum only, or "
		/// &lt; b" for a maximum only. A range with no bounds gives the caption alone.
		/// </summary>
		public override string ToString()
		{
				foreach (ColumnObject col in Columns)
				{
					if (col.ColumnType == ColumnTypeEnum.Dimension && col.Visible)
					{
						if (col.Range)
						{
							StringBuilder sb = new StringBuilder(col.Caption);

							if (col.MinimumValue != null && col.MinimumValue.Equals(col.MaximumValue))
							{
								sb.AppendFormat(" = {0}", FormatValue(col.MinimumValue));
							}
							else if (col.MinimumValue != null && col.MaximumValue != null)
							{
								sb.AppendFormat(" between {0} and {1}", FormatValue(col.MinimumValue), FormatValue(col.MaximumValue));
							}
							else if (col.MinimumValue != null)
							{
								sb.AppendFormat(" >= {0}", FormatValue(col.MinimumValue));
							}
							else if (col.MaximumValue != null)
							{
								sb.AppendFormat(" < {0}", FormatValue(col.MaximumValue));
							}

							return sb.ToString();
						}

						return col.Caption;
					}
				}

				return Global.GetString(typeof(VisualizationDocument), "Unknown");
		}

		/// <summary>
		/// A DateTime at exactly midnight is shown as a short date and any other DateTime in full.
		/// Values of other types pass through unchanged for AppendFormat to format.
		/// </summary>
		static object FormatValue(object val)
		{
			if (val is DateTime)
			{
				DateTime d = (DateTime)val;

				if (d.Hour == 0 && d.Minute == 0 && d.Second == 0)
				{
					return d.ToShortDateString();
				}

				return d.ToString();
			}

			return val;

		}
		
		/// <summary>
		/// Reports the included columns through activeColumns: dimensions and measurements in
		/// Columns order, which is the order the ColumnIndex family expects. When no facility
		/// resolves, the method always throws before querying.
		/// </summary>
		public ToadDataAdapter CreateDocumentAdapter(ref List<ColumnObject> activeColumns)
		{
            List<FastColumn> dimensions = new List<FastColumn>();
            List<DimensionSpecification> dimspec = new List<DimensionSpecification>();
            List<FastColumn> measurements = new List<FastColumn>();
            List<MeasurementTypeEnum> measspec = new List<MeasurementTypeEnum>();

			
			string visfac = VisualizationFacility;
			int count = 0;

			// Both counters start at 0, so without a facility they stay equal and the no-diagram
			// check below fires.
			int maxDimensions = count;

			if (visfac != null)
			{
				Facility fac = FacilityFactory.GetFacility(visfac);

				IVisualizationOutput vis = (IVisualizationOutput)fac.Instance;

				count = vis.MaximumDimensions(this);

				maxDimensions = count;

				activeColumns = new List<ColumnObject>();

				foreach (ColumnObject col in Columns)
				{
					if (col.ColumnType == ColumnTypeEnum.Dimension)
					{
						// Range dimensions are always included, as filters, even when hidden.
						// Visible ones are included only while the facility's limit has room: with
						// a limit of 2 and visible A, B, C, the method takes A and B, count drops
						// to 0, and it skips C.
						if (col.Range || (count > 0 && col.Visible))
						{
							dimensions.Add(col.GetFastColumn(StarSchema));
							dimspec.Add(col.GetDimensionSpecification(false));
							activeColumns.Add(col);

							if (col.Visible)
							{
								count--;
							}
						}
					}
					else if (col.ColumnType == ColumnTypeEnum.Measurement)
					{
						activeColumns.Add(col);
						measurements.Add(col.GetFastColumn(StarSchema));
						measspec.Add(col.MeasurementType);
					}
				}
			}

			// Equality means no visible dimension was taken, either because there is no facility,
			// the limit was 0, or no dimension is visible. The checks below pick the message in
			// order: zero limit, then any dimensions existing, then StarSchema.Init.
			if (maxDimensions == count)
			{
				int y = 0;

				foreach (ColumnObject col in Columns)
				{
					if (col.ColumnType == ColumnTypeEnum.Dimension)
					{
						y++;
					}
				}

                if (maxDimensions == 0)
                {
                    throw new InformationException(Global.GetString(typeof(VisualizationForm), "No diagram to show. Please make sure that there is at least one visible Dimension and one Measurement"));
                }

				if (y > 0)
				{
					throw new InformationException(Global.GetString(typeof(VisualizationForm), "This Data Point has no further dimensions to view."));
				}

				if (StarSchema.Init)
				{
					if (Global.BatchMode || UsedByAutomation)
                        throw new InformationException(Global.GetString(typeof(VisualizationForm), "No diagram to show. Please make sure that there is at least one visible Dimension and one Measurement"));
                    else
                        throw new InformationException(Global.GetString(typeof(VisualizationForm), "NULL"));
				}

                throw new InformationException(Global.GetString(typeof(VisualizationForm), "No diagram to show. Please make sure that there is at least one Dimension and one Measurement"));
			}

			// The query is only issued against a schema flagged Clean; otherwise
			// StarSchemaRebuildException tells the caller the schema must be rebuilt.
			if (StarSchema.Clean)
			{
                return LocalStorage.LocalStorage.Provider.StarSchemaQuery(StarSchema, dimensions.ToArray(), dimspec.ToArray(), measurements.ToArray(), measspec.ToArray());
			}
			else
			{
				throw new StarSchemaRebuildException("Unclean schema");
			}
		}

		/// <summary>
		/// Scans the filled table once to give each active column either a numeric or date range or
		/// a set of distinct strings. The arrays are indexed like activeColumns, and the minimum
		/// and maximum arrays hold table column positions.
		/// </summary>
		public List<VisualizedColumnInfo> GetVisualizationColumns(FastTable table, List<ColumnObject> activeColumns)
		{
			int count = activeColumns.Count;

			int[] minimum = new int[count];
			int[] maximum = new int[count];

			int[] categorical = new int[count];

			for (int i = 0; i < count; i++)
			{
				minimum[i] = maximum[i] = categorical[i] = -1;
			}

			HashSet<string>[] distinctValues = new HashSet<string>[count];

			// Minima start at the type's maximum and maxima at its minimum so the first value seen
			// replaces both. A column that never yields a value keeps these extremes in its
			// VisualizedColumnInfo.
			double[] mins = new double[count];
			double[] maxs = new double[count];

			DateTime[] dmins = new DateTime[count];
			DateTime[] dmaxs = new DateTime[count];

			for (int i = 0; i < count; i++)
			{
				minimum[i] = maximum[i] = categorical[i] = -1;
				mins[i] = Double.MaxValue;
				maxs[i] = Double.MinValue;
				dmins[i] = DateTime.MaxValue;
				dmaxs[i] = DateTime.MinValue;
			}

			for (int i = 0; i < count; i++)
			{
				ColumnObject col = activeColumns[i];

				// Measurements and non-string dimensions take their bounds from the result columns
				// chosen by MinimumColumn and MaximumColumn. For Max|Min, minima come from the Min
				// aggregate and maxima from the Max aggregate. String dimensions collect distinct
				// values instead.
				if(col.ColumnType == ColumnTypeEnum.Measurement || (col.ColumnType == ColumnTypeEnum.Dimension && col.ColumnDataType != ColumnDatatypeEnum.String))
				{
					maximum[i] = MaximumColumn(col, activeColumns);
					minimum[i] = MinimumColumn(col, activeColumns);
				}
				else if (col.ColumnType == ColumnTypeEnum.Dimension)
				{
					distinctValues[i] = new HashSet<string>();
					categorical[i] = ColumnIndex(col, activeColumns);
				}
			}

			foreach (FastRow row in table.Rows)
			{
				object[] items = row.ItemArray;

				for (int i = 0; i < count; i++)
				{
					int minCol = minimum[i];
					int maxCol = maximum[i];

					if (minCol >= 0)
					{
						object minVal = items[minCol];

						// The branch is chosen by the runtime type of the minimum cell. The
						// maximum cell is read only after that, so a row with a null minimum adds
						// nothing to either bound.
						if (minVal is double)
						{
							double d = (double)minVal;

							if (d < mins[i])
							{
								mins[i] = d;
							}

							// With separate columns, a null or DBNull maximum cell leaves the
							// maximum unchanged. With a single column, the same value feeds both
							// bounds.
							if (maxCol != minCol)
							{
								minVal = items[maxCol];

								if (minVal != null && !(minVal is DBNull))
								{
									d = (double)minVal;

									if (d > maxs[i])
									{
										maxs[i] = d;
									}
								}
							}
							else if (d > maxs[i])
							{
								maxs[i] = d;
							}
						}
						else if (minVal is DateTime)
						{
							DateTime dt = (DateTime)minVal;

							if (dt < dmins[i])
							{
								dmins[i] = dt;
							}

							if (maxCol != minCol)
							{
								minVal = items[maxCol];

								if (minVal != null && !(minVal is DBNull))
								{
									dt = (DateTime)minVal;

									if (dt > dmaxs[i])
									{
										dmaxs[i] = dt;
									}
								}
							}
							else if (dt > dmaxs[i])
							{
								dmaxs[i] = dt;
							}
						}
						else
						{
							if (minVal != null && !(minVal is DBNull))
							{
								double d = Convert.ToDouble(minVal);

								if (d < mins[i])
								{
									mins[i] = d;
								}

								if (maxCol != minCol)
								{
									minVal = items[maxCol];

									if (minVal != null && !(minVal is DBNull))
									{
										d = (double)Convert.ToDouble(minVal);

										if (d > maxs[i])
										{
											maxs[i] = d;
										}
									}
								}
								else if (d > maxs[i])
								{
									maxs[i] = d;
								}
							}
						}
					}
					else
					{
						int distinct = categorical[i];

						if (distinct >= 0)
						{
							// Null cells and any non-string value both become "{null}", since the
							// as cast yields null for them.
							string s = items[distinct] as string;

							if (s == null)
							{
								s = "{null}";
							}

							distinctValues[i].Add(s);
						}
					}
				}
			}

			List<VisualizedColumnInfo> result = new List<VisualizedColumnInfo>();

			for (int i = 0; i < count; i++)
			{
				result.Add(new VisualizedColumnInfo(activeColumns[i], distinctValues[i], mins[i], maxs[i], dmins[i], dmaxs[i]));
			}

			return result;
		}

		public IPrintable GetPrintable()
		{
			// This stays null only when CreateDocumentAdapter throws, so the rest of the method
			// always sees a list.
			List<ColumnObject> activeColumns = null;

			using (ToadDataAdapter adapter = CreateDocumentAdapter(ref activeColumns))
			{
				FastTable table = new FastTable();
				adapter.Fill(table);

				// The adapter stays open until the printable is built, because the return sits
				// inside the using block. Building happens on the UI thread through Global.Invoke
				// when the caller is on another thread.
				if (Global.InvokeRequired)
				{
					return
						(IPrintable)Global.Invoke(new GetPrintableUIThreadDelegate(GetPrintableUIThread), table,
												  activeColumns);
				}

				return GetPrintableUIThread(table, activeColumns);
			}
		}

		delegate IPrintable GetPrintableUIThreadDelegate(FastTable table, List<ColumnObject> activeColumns);

		/// <summary>
		/// Computes the column stats, lets the facility combine them with the stored display
		/// options, and builds the display control only to take its Printable.
		/// </summary>
		IPrintable GetPrintableUIThread(FastTable table, List<ColumnObject> activeColumns)
		{
			List<VisualizedColumnInfo> vci = GetVisualizationColumns(table, activeColumns);

			Facility fac = FacilityFactory.GetFacility(VisualizationFacility);

			IVisualizationOutput vis = (IVisualizationOutput)fac.Instance;

			GlobalizedObject go = vis.DisplayOptions(this, table, vci.ToArray(), VisualizationDisplayOptions);

			using(Control ctrl = vis.DisplayDocument(null, this, table, vci.ToArray(), go))
			{
				IPrintable ipr = ((IVisualizationControl) ctrl).Printable;

				Control c2;

				// Detaching the printable from its parent keeps it out of the control's child
				// collection, so disposing the control at the end of the using block does not
				// dispose the printable being returned.
				if ((c2 = ipr as Control) != null)
				{
					c2.Parent = null;
				}

				return ipr;
			}
		}
	}
}
