/*
 * Writes DataTables and DataSets to a compact binary stream with BinaryWriter and rebuilds them
 * with BinaryReader, keeping each row's state and its original and current values. A set is
 * written as its name and table count, followed by each table. A table is written as its column
 * names and TypeCodes, a null bitmap, and then its rows. Each row is a state byte followed by one
 * or two value blocks. The reader must consume exactly what the writer produced, in the same
 * order. Any change to one side's layout must be mirrored in the other.
 */
using System;
using System.Data;
using System.IO;
using System.Collections;

namespace Quest.Compare.Schema.Common.Pl
{
	public class DataSerializer
	{
		/// <summary>
		/// Indexed by version number: 0 selects a row's original values and 1 its current ones. The
		/// row-state switches choose a range within it.
		/// </summary>
		private static readonly DataRowVersion[] arrVersion = new DataRowVersion[] { DataRowVersion.Original, DataRowVersion.Current };
		/// <summary>
		/// Maps a TypeCode number to its CLR type when columns are rebuilt. Slots with no entry
		/// stay null, and 19 slots reach up to String, which is code 18.
		/// </summary>
		private static readonly Type[] _Types = new Type[19];


		static DataSerializer()
		{
			_Types[(int)TypeCode.Object] = typeof(Object);
			_Types[(int)TypeCode.Int16] = typeof(Int16);
			_Types[(int)TypeCode.UInt16] = typeof(UInt16);
			_Types[(int)TypeCode.Int32] = typeof(Int32);
			_Types[(int)TypeCode.UInt32] = typeof(UInt32);
			_Types[(int)TypeCode.Int64] = typeof(Int64);
			_Types[(int)TypeCode.UInt64] = typeof(UInt64);
			_Types[(int)TypeCode.Boolean] = typeof(Boolean);
			_Types[(int)TypeCode.Byte] = typeof(Byte);
			_Types[(int)TypeCode.SByte] = typeof(SByte);
			_Types[(int)TypeCode.Char] = typeof(Char);
			_Types[(int)TypeCode.String] = typeof(String);
			_Types[(int)TypeCode.Single] = typeof(Single);
			_Types[(int)TypeCode.Double] = typeof(Double);
			_Types[(int)TypeCode.Decimal] = typeof(Decimal);
			_Types[(int)TypeCode.DateTime] = typeof(DateTime);
		}


		//**************************************************
		// Serialization methods
		public static void SerializeDataSet(Stream stream, DataSet ds)
		{
			// Writes the set name, the table count, then each table in order, which is the order
			// DeserializeDataSet reads them back.
			BinaryWriter bw = new BinaryWriter(stream);

			//*** Serialize DataSet ID and table count
			if (ds.DataSetName == null || ds.DataSetName == string.Empty) 
				ds.DataSetName = "DataSet"; 
			// A null or empty name is replaced on the caller's own DataSet before writing, so the
			// stored name is never empty.
			bw.Write(ds.DataSetName);
			bw.Write(ds.Tables.Count);

			for (int x = 0; x < ds.Tables.Count; x++)
				SerializeDataTable(bw, ds.Tables[x]);
		}


		/// <summary>
		/// Table layout: name, column count, then each column's name and TypeCode as Int32. Next
		/// come one bitmap of AllowDBNull flags and the row count. Each row is then a state byte
		/// followed by one or two value blocks, each block a null bitmap plus the non-null values
		/// in column order.
		/// </summary>
		public static void SerializeDataTable(BinaryWriter bw, DataTable dt)
		{
			DataColumnCollection cols = dt.Columns;
			int nCols = cols.Count;
			TypeCode[] colType = new TypeCode[nCols];
			bool[] arrAllowDBNull = new bool[nCols];

			//*** Save table meta-data
			bw.Write(dt.TableName);
			bw.Write(nCols);
			for (int x = 0; x < nCols; x++)
			{
				DataColumn dc = cols[x];
				TypeCode tc = Type.GetTypeCode(dc.DataType);
				colType[x] = tc;
				bw.Write(dc.ColumnName);
				bw.Write((int)tc);
				arrAllowDBNull[x] = dc.AllowDBNull;
			}

			//*** Save table null bits
			BitArray ba = new BitArray(arrAllowDBNull);
			// One bit per column, packed least significant bit first. For example, 10 columns need
			// (10+7)/8 = 2 bytes, and column 9 lands in bit 1 of byte 1. The same buffer is reused
			// for every row's null bitmap.
			byte[] arrNulls = new byte[(nCols+7)/8];
			ba.CopyTo(arrNulls, 0);
			bw.Write(arrNulls);

			//*** Save all rows
			bw.Write(dt.Rows.Count);
			foreach (DataRow dr in dt.Rows) 
			{
				byte bFlags = 0;
				int nFirstVersion, nLastVersion;
				DataRowState rState = dr.RowState;

				// State byte 0 (Unchanged) and 1 (Deleted) write only the original values, 2
				// (Added) only the current ones, and 3 (Modified) the original and then the
				// current. Detached rows, or any other state, throw.
				switch (rState) 
				{
					case DataRowState.Unchanged:
						nFirstVersion = nLastVersion = 0;
						bFlags = 0;
						break;
					case DataRowState.Deleted:
						nFirstVersion = nLastVersion = 0;
						bFlags = 1;
						break;
					case DataRowState.Added:
						nFirstVersion = nLastVersion = 1;
						bFlags = 2;
						break;
					case DataRowState.Modified:
						nFirstVersion = 0;
						nLastVersion = 1;
						bFlags = 3;
						break;
					default:
						throw(new ApplicationException("Intolerable row state: " + rState.ToString()));
				}

				//*** Write CapturedState as byte
				bw.Write(bFlags);

				for (int nVersion = nFirstVersion; nVersion <= nLastVersion; nVersion++) 
				{
					DataRowVersion rowVersion = arrVersion[nVersion];
					// Cleared for each version so bits from the previous row or version do not
					// carry over.
					ba.SetAll(false);
					//*** Init Nulls
					for (int x = 0; x < nCols; x++) 
					{
						if (dr[x, rowVersion] == DBNull.Value) 
							ba.Set(x, true);
					}
					
					//*** Write Nulls
					ba.CopyTo(arrNulls, 0);
					bw.Write(arrNulls);

					//*** Write row
					for (int x = 0; x < nCols; x++) 
					{
						object value = dr[x, rowVersion];
						// Null values take no bytes; the reader knows of them only from the
						// bitmap.
						if (value != DBNull.Value) 
						{
							// Columns of a listed primitive type write the value bare, because the
							// reader already knows the type from the column header.
							switch (colType[x]) 
							{
								case TypeCode.Boolean:
									bw.Write((Boolean)value);
									break;
								case TypeCode.Char:
									bw.Write((Char)value);
									break;
								case TypeCode.SByte:
									bw.Write((SByte)value);
									break;
								case TypeCode.Byte:
									bw.Write((Byte)value);
									break;
								case TypeCode.Int16:
									bw.Write((Int16)value);
									break;
								case TypeCode.UInt16:
									bw.Write((UInt16)value);
									break;
								case TypeCode.Int32:
									bw.Write((Int32)value);
									break;
								case TypeCode.UInt32:
									bw.Write((UInt32)value);
									break;
								case TypeCode.Int64:
									bw.Write((Int64)value);
									break;
								case TypeCode.UInt64:
									bw.Write((UInt64)value);
									break;
								case TypeCode.Single:
									bw.Write((Single)value);
									break;
								case TypeCode.Double:
									bw.Write((Double)value);
									break;
								case TypeCode.Decimal:
									bw.Write((Decimal)value);
									break;
								case TypeCode.DateTime:
									DateTime dateValue = (DateTime)value;
									// Dates before 1601 cannot become file times, so their ticks
									// are written complemented: a negative number, which no file
									// time is, and which the reader turns back into the date.
									if (dateValue.Year < 1601)
										bw.Write(~dateValue.Ticks);
									else
										bw.Write(((DateTime)value).ToFileTime());
									break;
								case TypeCode.String:
									bw.Write((String)value);
									break;
								// Other column types, such as Object, first write the value's own
								// TypeCode so the reader can choose the matching read. The cases
								// below mirror the outer switch.
								default:
									bw.Write((Int32)Type.GetTypeCode(value.GetType()));
									switch (Type.GetTypeCode(value.GetType()))
									{
										case TypeCode.Boolean:
											bw.Write((Boolean)value);
											break;
										case TypeCode.Char:
											bw.Write((Char)value);
											break;
										case TypeCode.SByte:
											bw.Write((SByte)value);
											break;
										case TypeCode.Byte:
											bw.Write((Byte)value);
											break;
										case TypeCode.Int16:
											bw.Write((Int16)value);
											break;
										case TypeCode.UInt16:
											bw.Write((UInt16)value);
											break;
										case TypeCode.Int32:
											bw.Write((Int32)value);
											break;
										case TypeCode.UInt32:
											bw.Write((UInt32)value);
											break;
										case TypeCode.Int64:
											bw.Write((Int64)value);
											break;
										case TypeCode.UInt64:
											bw.Write((UInt64)value);
											break;
										case TypeCode.Single:
											bw.Write((Single)value);
											break;
										case TypeCode.Double:
											bw.Write((Double)value);
											break;
										case TypeCode.Decimal:
											bw.Write((Decimal)value);
											break;
										case TypeCode.DateTime:
											// Same date encoding as the column case above.
											bw.Write(((DateTime)value).Year < 1601 ? ~((DateTime)value).Ticks : ((DateTime)value).ToFileTime());
											break;
										case TypeCode.String:
											bw.Write((String)value);
											break;
										default:
											// Arrays are written as a long length plus one byte
											// per element; other values cannot be written.
											if (value is Array)
											{
												// The length is a long, matching ReadInt64 in the
												// reader. Each element is cast to Byte, so only
												// arrays whose elements unbox to Byte can be
												// written.
												bw.Write((long)((Array)value).Length);
												for (long y = 0; y < ((Array)value).Length; y++)
													bw.Write((Byte)((Array)value).GetValue(y));
											}
											else
												throw(new ApplicationException("Intolerable value type: " + value.GetType().ToString()));
											break;
									}
									break;
							}
						}
					}
				}
			}
		}


		/// <summary>
		/// Wraps the stream in a writer for a single table, producing the bytes
		/// DeserializeTable(Stream) expects.
		/// </summary>
		public static void SerializeDataTable(Stream stream, DataTable dt)
		{
			BinaryWriter bw = new BinaryWriter(stream);
			SerializeDataTable(bw, dt);
		}
		//**************************************************



		//**************************************************
		// Deserialization methods
		public static DataSet DeserializeDataSet(Stream stream)
		{
			// An empty stream yields an empty DataSet. Reading Length needs a stream that supports
			// seeking.
			if (stream.Length == 0)
			{
				return new DataSet();
			}

			
			
			BinaryReader br = new BinaryReader(stream);
			string sDsName = br.ReadString();
			DataSet ds = new DataSet(sDsName);

			int nTables = br.ReadInt32();
			for (int i = 0; i < nTables; i++)
			{
				DataTable dt = DeserializeTable(br);
				ds.Tables.Add(dt);
			}
			return ds;
		}


		/// <summary>
		/// Reads the layout written by SerializeDataTable(BinaryWriter, DataTable) in the same
		/// order. Any difference in types or counts misaligns every later read.
		/// </summary>
		public static DataTable DeserializeTable(BinaryReader br)
		{
			DataColumn dc;
			DataRow dr;
			//*** Restore DataTable meta-data
			DataTable dt = new DataTable(br.ReadString());
			// BeginLoadData suspends notifications, index maintenance and constraints until the
			// EndLoadData call at the end.
			dt.BeginLoadData();
			int nCols = br.ReadInt32();
			dt.MinimumCapacity	= nCols;

			TypeCode[] colType = new TypeCode[nCols];
			for (int x = 0; x < nCols; x++) 
			{
				string s = br.ReadString();
				TypeCode tc = (TypeCode)br.ReadInt32();
				colType[x] = tc;
				// Column types come back only as the CLR type of their TypeCode, so a byte[]
				// column written as Object is rebuilt as an Object column.
				System.Type t = _Types[(int)tc];
				dc = new DataColumn(s, t);
				dt.Columns.Add(dc);
			}

			//*** Restore all rows
			int nCount = (nCols+7)/8;
			byte[] arrNulls = new byte[nCount];
			br.Read(arrNulls, 0, nCount);
			BitArray ba = new BitArray(arrNulls);
			ba.Length = nCols;
			bool[] arrAllowDBNull = new bool[nCols];
			ba.CopyTo(arrAllowDBNull, 0);

			int nRows = br.ReadInt32();
			DataRowCollection rows = dt.Rows;
			for (int s = 0; s < nRows; s++) 
			{
				//*** Read CapturedState as byte
				byte bFlags = br.ReadByte();

				//*** Decode original & current RowState from CapturedState
				int nFirstVersion, nLastVersion;
				DataRowState rState;
				// Decodes the state byte written by the serializer into the range of versions to
				// read and the state to restore.
				switch (bFlags) 
				{
					case 0:
						nFirstVersion = 0;
						nLastVersion = 0;
						rState = DataRowState.Unchanged;
						break;
					case 1:
						nFirstVersion = 0;
						nLastVersion = 0;
						rState = DataRowState.Deleted;
						break;
					case 2:
						nFirstVersion = 1;
						nLastVersion = 1;
						rState = DataRowState.Added;
						break;
					case 3:
						nFirstVersion = 0;
						nLastVersion = 1;
						rState = DataRowState.Modified;
						break;
					default:
						throw(new ApplicationException("Intolerable flag state: " + bFlags.ToString()));
				}

				//*** Restore row original and/or current versions
				dr = dt.NewRow();
				rows.Add(dr);
				dr.BeginEdit();
				for (int nVersion = nFirstVersion; nVersion <= nLastVersion; nVersion++) 
				{
					br.Read(arrNulls, 0, nCount);
					ba = new BitArray(arrNulls);
					for (int x = 0; x < nCols; x++) 
					{
						// A set bit means the column was null in this version and no bytes were
						// written for it.
						if (ba.Get(x)) 
						{
							dr[x] = DBNull.Value;
							continue;
						}
						switch (colType[x]) 
						{
							case TypeCode.Boolean:
								dr[x] = br.ReadBoolean();
								break;
							case TypeCode.Char:
								dr[x] = br.ReadChar();
								break;
							case TypeCode.SByte:
								dr[x] = br.ReadSByte();
								break;
							case TypeCode.Byte:
								dr[x] = br.ReadByte();
								break;
							case TypeCode.Int16:
								dr[x] = br.ReadInt16();
								break;
							case TypeCode.UInt16:
								dr[x] = br.ReadUInt16();
								break;
							case TypeCode.Int32:
								dr[x] = br.ReadInt32();
								break;
							case TypeCode.UInt32:
								dr[x] = br.ReadUInt32();
								break;
							case TypeCode.Int64:
								dr[x] = br.ReadInt64();
								break;
							case TypeCode.UInt64:
								dr[x] = br.ReadUInt64();
								break;
							case TypeCode.Single:
								dr[x] = br.ReadSingle();
								break;
							case TypeCode.Double:
								dr[x] = br.ReadDouble();
								break;
							case TypeCode.Decimal:
								dr[x] = br.ReadDecimal();
								break;
							case TypeCode.DateTime:
								long nFileTime = br.ReadInt64();
								// Negative values are complemented ticks of pre-1601 dates. For
								// example, January 1 of year 1 has 0 ticks, was written as ~0 =
								// -1, and reads back as new DateTime(0). Other values are file
								// times and come back as local time.
								dr[x] = nFileTime < 0 ? new DateTime(~nFileTime) : DateTime.FromFileTime(nFileTime);
								break;
							case TypeCode.String:
								dr[x] = br.ReadString();
								break;
							default:
								Int32 tc = br.ReadInt32();
								switch ((TypeCode)tc)
								{
									case TypeCode.Boolean:
										dr[x] = br.ReadBoolean();
										break;
									case TypeCode.Char:
										dr[x] = br.ReadChar();
										break;
									case TypeCode.SByte:
										dr[x] = br.ReadSByte();
										break;
									case TypeCode.Byte:
										dr[x] = br.ReadByte();
										break;
									case TypeCode.Int16:
										dr[x] = br.ReadInt16();
										break;
									case TypeCode.UInt16:
										dr[x] = br.ReadUInt16();
										break;
									case TypeCode.Int32:
										dr[x] = br.ReadInt32();
										break;
									case TypeCode.UInt32:
										dr[x] = br.ReadUInt32();
										break;
									case TypeCode.Int64:
										dr[x] = br.ReadInt64();
										break;
									case TypeCode.UInt64:
										dr[x] = br.ReadUInt64();
										break;
									case TypeCode.Single:
										dr[x] = br.ReadSingle();
										break;
									case TypeCode.Double:
										dr[x] = br.ReadDouble();
										break;
									case TypeCode.Decimal:
										dr[x] = br.ReadDecimal();
										break;
									case TypeCode.DateTime:
										long nValueTime = br.ReadInt64();
										dr[x] = nValueTime < 0 ? new DateTime(~nValueTime) : DateTime.FromFileTime(nValueTime);
										break;
									case TypeCode.String:
										dr[x] = br.ReadString();
										break;
									default:
										// Any other code is read as a byte array: an Int64 length,
										// then one byte per element.
										byte[] arr = new byte[br.ReadInt64()];
										for (long l = 0; l < arr.Length; l++)
											arr[l] = br.ReadByte();
										dr[x] = arr;
										break;
								}
								break;
						}
					}
					// After the first version of an Unchanged, Deleted or Modified row,
					// AcceptChanges makes the values just read the original ones. A Modified row
					// then reopens editing so the second pass sets its current values. Added rows
					// skip this step and stay Added.
					if (nVersion == 0) 
					{
						dr.AcceptChanges();
						if (nLastVersion > 0) 
							dr.BeginEdit();
					}
				}

				//*** Restore deleted flag
				if (rState == DataRowState.Deleted) 
				{
					// Deleting after AcceptChanges marks the row Deleted, with the values read as
					// its original version, rather than removing it from the table.
					dr.Delete();
				}
				dr.EndEdit();
			}
			dt.EndLoadData();
			return dt;
		}


		public static DataTable DeserializeTable(Stream stream)
		{
			BinaryReader br = new BinaryReader(stream);
			return DeserializeTable(br);
		}
		//**************************************************
		//**************************************************
	}
}
