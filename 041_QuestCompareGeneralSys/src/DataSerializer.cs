/*
 * Writes a DataSet or DataTable to a stream in a compact binary layout and reads it back, keeping
 * each row's state and its original and current values. SerializeDataSet writes the set name and
 * table count and hands each table to SerializeDataTable; DeserializeDataSet reads the same header
 * and calls DeserializeTable for each table, so both sides must walk the fields in exactly the
 * same order. A table is written as its name, the column count, a name and TypeCode per column, an
 * AllowDBNull bitmask and the row count. Each row then follows as a state flag and, for every
 * stored row version, a null bitmask plus the non-null values.
 */
using System;
using System.IO;
using System.Data;
using System.Collections;
using System.Collections.Generic;

namespace Quest.Compare.General.Sys
{
	public class DataSerializer
	{
		public static void SerializeDataSet(Stream stream, DataSet ds)
		{
			BinaryWriter bw = new BinaryWriter(stream);

			// An empty or null name is replaced on the caller's own DataSet, so the stream always
			// carries a non-empty name and the caller sees the change too.
			if (ds.DataSetName==null || ds.DataSetName==String.Empty)
			{
				ds.DataSetName="DataSet";
			}

			// DataSet name and number of tables
			bw.Write(ds.DataSetName);
			bw.Write(ds.Tables.Count);

			for(int i=0; i<ds.Tables.Count; i++)
			{
				SerializeDataTable(bw, ds.Tables[i]);
			}
		}

			
		/// <summary>
		/// Version index 0 reads the Original values and index 1 the Current ones; the row-state
		/// switches on both sides pick a range of these indices.
		/// </summary>
		private static readonly DataRowVersion[] arrVersion = new DataRowVersion[]
		{
			DataRowVersion.Original, // row state flags indicate current row state, serialize original if deleted
			DataRowVersion.Current
		};
		/// <summary>
		/// Indexed by the numeric TypeCode value written for each column, so the order must match
		/// the TypeCode enum: Empty is 0, Object 1, DBNull 2, Boolean 3 up to DateTime 16, 17 has
		/// no TypeCode and String is 18.
		/// </summary>
		private static readonly Type[] _Types = new Type[]
		{
			null, // Empty

			typeof(object),
			null, // DBNull

			typeof(bool),
			typeof(char),
			typeof(sbyte),
			typeof(byte),
			typeof(short),
			typeof(ushort),
			typeof(int),
			typeof(uint),
			typeof(long),
			typeof(ulong),
			typeof(float),
			typeof(double),
			typeof(decimal),
			typeof(DateTime),

			null,
			typeof(string)
		};
		public static void SerializeDataTable(BinaryWriter bw, DataTable dt)
		{
			// table schema: amount of columns and column attributes
			DataColumnCollection arrColumns = dt.Columns;
			int cntColumns = arrColumns.Count;
			// Each column's TypeCode is cached here so the value switch below does not look up the
			// column type again for every row.
			TypeCode[] arrTypeCodes = new TypeCode[cntColumns];
			bool[] arrAllowDBNull = new bool[cntColumns];

			bw.Write(dt.TableName);
			bw.Write(cntColumns);

			for(int i=0; i<cntColumns; i++)
			{
				DataColumn column = arrColumns[i];
				TypeCode tc = Type.GetTypeCode(column.DataType);

				arrTypeCodes[i] = tc;
				bw.Write(column.ColumnName);
				bw.Write((int)tc);
				arrAllowDBNull[i] = column.AllowDBNull;
			}

			BitArray ba = new BitArray(arrAllowDBNull);
			// One bit per column, rounded up to whole bytes: 10 columns give (10+7)/8 = 2 bytes.
			// The buffer and the bit array are reused for every row's null mask.
			byte[] buffer = new byte[(cntColumns+7)/8];
			ba.CopyTo(buffer, 0);

			bw.Write(buffer);

			// amount of rows
			bw.Write(dt.Rows.Count);
			foreach(DataRow dr in dt.Rows)
			{
				Byte flag = 0;
				DataRowState rs = dr.RowState;
				int startVersionIndex, endVersionIndex;

				// Flags 0 to 3 encode the row state and decide which versions follow. Unchanged
				// and Deleted store only Original, since a deleted row has no Current. Added
				// stores only Current, since it has no Original, and Modified stores Original then
				// Current. DeserializeTable decodes the same numbers.
				switch(rs)
				{
					case DataRowState.Unchanged:
						startVersionIndex = 0;
						endVersionIndex = 0;
						flag = 0;
						break;
					case DataRowState.Deleted:
						startVersionIndex = 0;
						endVersionIndex = 0;
						flag = 1;
						break;
					case DataRowState.Added:
						startVersionIndex = 1;
						endVersionIndex = 1;
						flag = 2;
						break;
					case DataRowState.Modified: // result is always 2 versions: original and current
						startVersionIndex = 0;
						endVersionIndex = 1;
						flag = 3;
						break;
					default:
						throw new ApplicationException("Intolerable row state: "+rs.ToString());
				}

				bw.Write(flag);
				
				for(int vi=startVersionIndex; vi<=endVersionIndex; vi++)
				{
					DataRowVersion drv = arrVersion[vi];
					// Cleared before every version because the bit array is shared, otherwise a
					// null from the previous row or version would carry over.
					ba.SetAll(false);

					// null bit array
					for(int ci=0; ci<cntColumns; ci++)
					{
						if (dr[ci, drv]==DBNull.Value)
						{
							ba.Set(ci, true);
						}
					}
				
					ba.CopyTo(buffer, 0);
					bw.Write(buffer);

					// serialized column values
					for(int ci=0; ci<cntColumns; ci++)
					{
						object val = dr[ci, drv];

						// A null writes nothing here; the reader learns of it from the bitmask, so
						// skipping it keeps both sides aligned.
						if (val==DBNull.Value)
						{
							// already written
							continue;
						}
					
						TypeCode tc = arrTypeCodes[ci];
						switch(tc)
						{
							case TypeCode.Boolean:
								bw.Write((bool)val);
								break;
							case TypeCode.Char:
								bw.Write((char)val);
								break;
							case TypeCode.SByte:
								bw.Write((sbyte)val);
								break;
							case TypeCode.Byte:
								bw.Write((byte)val);
								break;
							case TypeCode.Int16:
								bw.Write((short)val);
								break;
							case TypeCode.UInt16:
								bw.Write((ushort)val);
								break;
							case TypeCode.Int32:
								bw.Write((int)val);
								break;
							case TypeCode.UInt32:
								bw.Write((uint)val);
								break;
							case TypeCode.Int64:
								bw.Write((long)val);
								break;
							case TypeCode.UInt64:
								bw.Write((ulong)val);
								break;
							case TypeCode.Single:
								bw.Write((float)val);
								break;
							case TypeCode.Double:
								bw.Write((double)val);
								break;
							case TypeCode.Decimal:
								bw.Write((decimal)val);
								break;
							case TypeCode.DateTime:
								// DateTime is stored as a 64-bit file time. ToFileTime converts
								// local time to UTC and throws for dates before 1601.
								bw.Write(((DateTime)val).ToFileTime());
								break;
							case TypeCode.String:
								bw.Write((String)val);
								break;
							// Columns whose type is none of the listed primitives, such as object
							// columns, first store the value's own runtime TypeCode so the reader
							// can choose how to read the value that follows.
							default:
								// serialize value type name
								bw.Write((Int32)Type.GetTypeCode(val.GetType()));
							
								// and value
								switch(Type.GetTypeCode(val.GetType()))
								{
									case TypeCode.Boolean:
										bw.Write((bool)val);
										break;
									case TypeCode.Char:
										bw.Write((char)val);
										break;
									case TypeCode.SByte:
										bw.Write((sbyte)val);
										break;
									case TypeCode.Byte:
										bw.Write((byte)val);
										break;
									case TypeCode.Int16:
										bw.Write((short)val);
										break;
									case TypeCode.UInt16:
										bw.Write((ushort)val);
										break;
									case TypeCode.Int32:
										bw.Write((int)val);
										break;
									case TypeCode.UInt32:
										bw.Write((uint)val);
										break;
									case TypeCode.Int64:
										bw.Write((long)val);
										break;
									case TypeCode.UInt64:
										bw.Write((ulong)val);
										break;
									case TypeCode.Single:
										bw.Write((float)val);
										break;
									case TypeCode.Double:
										bw.Write((double)val);
										break;
									case TypeCode.Decimal:
										bw.Write((decimal)val);
										break;
									case TypeCode.DateTime:
										bw.Write(((DateTime)val).ToFileTime());
										break;
									case TypeCode.String:
										bw.Write((String)val);
										break;
									default:
										// Any other value must be an array: its length goes out as
										// an Int64 and each element as one byte. Elements must be
										// boxed bytes or the unboxing cast throws, and any other
										// value stops serialization.
										if(val is System.Array)
										{
											
											Array arr = (Array)val;
											bw.Write((Int64)arr.Length);

											for (int j = 0; j < arr.Length; ++j)
											{
												bw.Write((byte)arr.GetValue(j));
											}

										}
										else
										{
											throw new ApplicationException("Intolerable value type: "+val.GetType().ToString());
										}
										break;
								}
								break;
						}
					}
				}
			}
		}

		/// <summary>
		/// Wraps the stream in a new BinaryWriter and writes only the table section, with no
		/// DataSet header, so it pairs with DeserializeTable rather than DeserializeDataSet.
		/// </summary>
		public static void SerializeDataTable(Stream stream, DataTable dt)
		{
			BinaryWriter bw = new BinaryWriter(stream);

			SerializeDataTable(bw, dt);
		}

		/// <summary>
		/// Reads the header written by SerializeDataSet, then one table section per counted table,
		/// adding tables in stream order.
		/// </summary>
		public static DataSet DeserializeDataSet(Stream stream)
		{
			BinaryReader br = new BinaryReader(stream);

			DataSet ds = new DataSet(br.ReadString());

			int cntTables = br.ReadInt32();

			for(int i=0; i<cntTables; i++)
			{
				DataTable dt = DeserializeTable(br);
				ds.Tables.Add(dt);
			}

			return ds;
		}

		public static DataTable DeserializeTable(BinaryReader br)
		{
			DataColumn column;
			DataRow row;

			DataTable dt = new DataTable(br.ReadString());

			// Load mode defers index and constraint work until EndLoadData at the end of the
			// method.
			dt.BeginLoadData();
			// amount of columns and column attributes
			int cntColumns = br.ReadInt32();
			// Rejects a negative column count, or one larger than the bytes left on a seekable
			// stream, before any column is built.
			CheckLength(br, cntColumns);

			List<TypeCode> lstTypeCodes = new List<TypeCode>();

			for(int i=0; i<cntColumns; i++)
			{
				string name = br.ReadString();
				int typeIndex = br.ReadInt32();
				// The index must fall within _Types, 0 to 18, because it both selects the column
				// type and is kept as the TypeCode for reading values.
				if (typeIndex < 0 || typeIndex >= _Types.Length)
				{
					throw new ApplicationException("Intolerable type code: "+typeIndex.ToString());
				}
				TypeCode tc = (TypeCode)typeIndex;
				lstTypeCodes.Add(tc);
				Type t = _Types[typeIndex];

				column = new DataColumn(name, t);
				dt.Columns.Add(column);
			}

			TypeCode[] arrTypeCodes = lstTypeCodes.ToArray();
			dt.MinimumCapacity = cntColumns;

			int bufferLength = (cntColumns+7)/8;
			byte[] buffer = new byte[bufferLength];

			// The AllowDBNull bitmask is read to move past it; setting Length to the column count
			// drops the padding bits of the last byte.
			br.Read(buffer, 0, bufferLength);
			BitArray ba = new BitArray(buffer);
			ba.Length = cntColumns;

			bool[] arrAllowDBNull = new bool[cntColumns];
			ba.CopyTo(arrAllowDBNull, 0);

			// amount of rows
			int cntRows = br.ReadInt32();

			DataRowCollection rows = dt.Rows;
            for(int r=0; r<cntRows; r++)
			{
				byte flag = br.ReadByte();
				int startVersionIndex, endVersionIndex;
				DataRowState rs;

				switch(flag)
				{
					case 0:
						startVersionIndex = 0;
						endVersionIndex = 0;
						rs = DataRowState.Unchanged;
						break;
					case 1:
						startVersionIndex = 0;
						endVersionIndex = 0;
						rs = DataRowState.Deleted;
						break;
					case 2:
						startVersionIndex = 1;
						endVersionIndex = 1;
						rs = DataRowState.Added;
						break;
					case 3:
						startVersionIndex = 0;
						endVersionIndex = 1;
						rs = DataRowState.Modified;
						break;
					default:
						throw new ApplicationException("Intolerable flag state: "+flag.ToString());
				}

				// The row is added before its values are set so that AcceptChanges below commits
				// it as an existing row.
				row = dt.NewRow();
				rows.Add(row);

				row.BeginEdit();

				for(int vi=startVersionIndex; vi<=endVersionIndex; vi++)
				{
					br.Read(buffer, 0, bufferLength);
					// A new bit array is built for each version. Only the first cntColumns bits
					// are read, so padding bits are ignored.
					ba = new BitArray(buffer);
					for(int ci=0; ci<cntColumns; ci++)
					{
						if (ba.Get(ci))
						{
							row[ci]=DBNull.Value;
						}
						else
						{
							TypeCode tc = arrTypeCodes[ci];
							
							switch(tc)
							{
								case TypeCode.Boolean:
									row[ci]=br.ReadBoolean();
									break;
								case TypeCode.Char:
									row[ci]=br.ReadChar();
									break;
								case TypeCode.SByte:
									row[ci]=br.ReadSByte();
									break;
								case TypeCode.Byte:
									row[ci]=br.ReadByte();
									break;
								case TypeCode.Int16:
									row[ci]=br.ReadInt16();
									break;
								case TypeCode.UInt16:
									row[ci]=br.ReadUInt16();
									break;
								case TypeCode.Int32:
									row[ci]=br.ReadInt32();
									break;
								case TypeCode.UInt32:
									row[ci]=br.ReadUInt32();
									break;
								case TypeCode.Int64:
									row[ci]=br.ReadInt64();
									break;
								case TypeCode.UInt64:
									row[ci]=br.ReadUInt64();
									break;
								case TypeCode.Single:
									row[ci]=br.ReadSingle();
									break;
								case TypeCode.Double:
									row[ci]=br.ReadDouble();
									break;
								case TypeCode.Decimal:
									row[ci]=br.ReadDecimal();
									break;
								case TypeCode.DateTime:
									row[ci]=DateTime.FromFileTime(br.ReadInt64());
									break;
								case TypeCode.String:
									row[ci]=br.ReadString();
									break;
								// Reads the runtime TypeCode the writer stored for a non-primitive
								// column, then the value in that type's layout.
								default: // deserialize value type
									int value_tc = br.ReadInt32();
									
									switch((TypeCode)value_tc)
									{
										case TypeCode.Boolean:
											row[ci]=br.ReadBoolean();
											break;
										case TypeCode.Char:
											row[ci]=br.ReadChar();
											break;
										case TypeCode.SByte:
											row[ci]=br.ReadSByte();
											break;
										case TypeCode.Byte:
											row[ci]=br.ReadByte();
											break;
										case TypeCode.Int16:
											row[ci]=br.ReadInt16();
											break;
										case TypeCode.UInt16:
											row[ci]=br.ReadUInt16();
											break;
										case TypeCode.Int32:
											row[ci]=br.ReadInt32();
											break;
										case TypeCode.UInt32:
											row[ci]=br.ReadUInt32();
											break;
										case TypeCode.Int64:
											row[ci]=br.ReadInt64();
											break;
										case TypeCode.UInt64:
											row[ci]=br.ReadUInt64();
											break;
										case TypeCode.Single:
											row[ci]=br.ReadSingle();
											break;
										case TypeCode.Double:
											row[ci]=br.ReadDouble();
											break;
										case TypeCode.Decimal:
											row[ci]=br.ReadDecimal();
											break;
										case TypeCode.DateTime:
											row[ci]=DateTime.FromFileTime(br.ReadInt64());
											break;
										case TypeCode.String:
											row[ci]=br.ReadString();
											break;
										default:
											// Any other code is taken to be a byte array, stored
											// as an Int64 length followed by that many bytes.
											byte[] val = ReadByteArray(br, br.ReadInt64());

											row[ci] = val;

											break;
									}
									break;
							}
						}
					}
				
					// Committing the first version makes its values the Original version. A
					// Modified row then gets a second edit whose values become Current, so it ends
					// Modified. An Unchanged row stays committed, and an Added row starts at index
					// 1, skips this commit and stays Added.
					if (vi==0)
					{
						row.AcceptChanges();

						// prepare edit for the second version if needed
						if (endVersionIndex>0)
						{
							row.BeginEdit();
						}
					}
				}
				
				// A deleted row was already committed with its original values, so deleting it now
				// keeps them as Original and leaves it in the Deleted state.
				if (rs==DataRowState.Deleted)
				{
					row.Delete();
				}

				row.EndEdit();
			}

			dt.EndLoadData();

			return dt;
		}

		public static DataTable DeserializeTable(Stream stream)
		{
			BinaryReader br = new BinaryReader(stream);

			return DeserializeTable(br);
		}

		/// <summary>
		/// Throws when the length is negative, above int.MaxValue or, on a seekable stream, more
		/// than the bytes left. For example, 200 with 100 bytes remaining fails.
		/// </summary>
		private static void CheckLength(BinaryReader br, long length)
		{
			Stream s = br.BaseStream;
			if (length < 0 || length > int.MaxValue || (s.CanSeek && length > s.Length - s.Position))
			{
				throw new ApplicationException("Intolerable length: "+length.ToString());
			}
		}

		/// <summary>
		/// Reads in 4096-byte chunks so memory grows only as data actually arrives; a length of
		/// 10000 reads 4096, 4096 and 1808 bytes. A short chunk means the stream ended early and
		/// raises EndOfStreamException.
		/// </summary>
		private static byte[] ReadByteArray(BinaryReader br, long length)
		{
			CheckLength(br, length);

			MemoryStream ms = new MemoryStream();
			long remaining = length;
			while (remaining > 0)
			{
				int chunk = (int)Math.Min(remaining, 4096);
				byte[] part = br.ReadBytes(chunk);
				if (part.Length < chunk)
				{
					throw new EndOfStreamException();
				}
				ms.Write(part, 0, part.Length);
				remaining -= part.Length;
			}

			return ms.ToArray();
		}
	}
}
