/*
 * Reads and writes DataSet and DataTable objects in a compact BinaryWriter format that keeps row
 * states and both the original and current values of modified rows. SerializeDataSet writes the
 * set name and table count, then passes each table to SerializeDataTable. DeserializeDataSet reads
 * the same header and rebuilds each table with DeserializeTable. A table is stored as its name,
 * then each column as name plus TypeCode, then an AllowDBNull bit mask and the row count. Each row
 * follows as a state byte plus one null mask and value block per stored version. Writer and reader
 * must stay field-for-field in the same order.
 */
using System;
using System.IO;
using System.Data;
using System.Collections;

namespace Quest.DBAdmin.Common.Sys
{
	public class DataSerializer
	{ // class DataSerializer
		#region [----------- fields ------------]
		/// <summary>
		/// Represents array of rows versions and helps to improve serialization speed
		/// </summary>
		private static readonly DataRowVersion[] arrVersion =
			new DataRowVersion[] { DataRowVersion.Original, DataRowVersion.Current};

		/// <summary>
		/// Represents array of types and helps to improve serialization speed
		/// </summary>
		private static readonly Type[] _Types = new Type[19];
		#endregion

    public DataSerializer()
    {}

		/// <summary>
		/// Constructor
		/// </summary>
		static DataSerializer()
		{ // method DataSerializer
			// Object columns, such as byte-array columns, come back typed as Object.
			_Types[(int)TypeCode.Object] = typeof(Object);
			_Types[(int)TypeCode.Int16] = typeof(System.Int16);
			_Types[(int)TypeCode.UInt16] = typeof(System.UInt16);
			_Types[(int)TypeCode.Int32] = typeof(System.Int32);
			_Types[(int)TypeCode.UInt32] = typeof(System.UInt32);
			_Types[(int)TypeCode.Int64] = typeof(System.Int64);
			_Types[(int)TypeCode.UInt64] = typeof(System.UInt64);
			_Types[(int)TypeCode.Boolean] = typeof(System.Boolean);
			_Types[(int)TypeCode.Byte] = typeof(System.Byte);
			_Types[(int)TypeCode.SByte] = typeof(System.SByte);
			_Types[(int)TypeCode.Char] = typeof(System.Char);
			_Types[(int)TypeCode.String] = typeof(System.String);
			_Types[(int)TypeCode.Single] = typeof(System.Single);
			_Types[(int)TypeCode.Double] = typeof(System.Double);
			_Types[(int)TypeCode.Decimal] = typeof(System.Decimal);
			_Types[(int)TypeCode.DateTime] = typeof(System.DateTime);
		} // method

		#region [--------- Serialize methods ----------]
		public static void SerializeDataSet(Stream stream, DataSet ds)
		{ // method SerializeDataSet
			BinaryWriter				bw = new BinaryWriter(stream);

			// An empty name is replaced on the caller's DataSet itself before it is written.
			if (ds.DataSetName == null || ds.DataSetName == string.Empty)
				ds.DataSetName = "DataSet";

			bw.Write(ds.DataSetName);

			// serializing DataTables
			bw.Write(ds.Tables.Count);

			for (int t = 0; t < ds.Tables.Count; t++)
				DataSerializer.SerializeDataTable(bw, ds.Tables[t]);
		} // method SerializeDataSet


		public static void SerializeDataTable(BinaryWriter bw, DataTable dt)
		{
			DataColumnCollection		dcc = dt.Columns;
			int											iColCount = dcc.Count;
			TypeCode[]							typeCodes = new TypeCode[iColCount];
			bool[]									boolArr = new Boolean[iColCount];

			bw.Write(dt.TableName);
			bw.Write(iColCount);
			for (int t = 0; t < iColCount; t++)
			{
				DataColumn dc = dcc[t];
				// The column's TypeCode, not its Type, decides how each of its values is written;
				// all non-primitive column types share TypeCode.Object.
				TypeCode tc = Type.GetTypeCode(dc.DataType);
				typeCodes[t] = tc;

				bw.Write(dc.ColumnName);
				bw.Write((int)tc);
				boolArr[t] = dc.AllowDBNull;
			}

			BitArray ba = new BitArray(boolArr);
			// BitArray puts bit k into byte k / 8 at bit k % 8, least significant first; for
			// example 10 columns need (10 + 7) >> 3 = 2 bytes.
			byte[] flags = new byte[(iColCount + 7) >> 3];
			ba.CopyTo(flags, 0);
			bw.Write(flags);
			bw.Write(dt.Rows.Count);

			foreach (DataRow dr in dt.Rows)
			{ // determining what DataRowVersions we have
				byte flag;
				int iBeginVer;
				int iEndVer;
				// Unchanged and Deleted rows store only the Original version, Added rows only the
				// Current, and Modified rows both, Original first; any other state throws.
				switch (dr.RowState)
				{
					case DataRowState.Unchanged :
						iBeginVer = 0;
						iEndVer = 0;
						flag = 0x00;
						break;
					case DataRowState.Deleted :
						iBeginVer = 0;
						iEndVer = 0;
						flag = 0x01;
						break;
					case DataRowState.Modified :
						iBeginVer = 0;
						iEndVer = 1;
						flag = 0x02;
						break;
					case DataRowState.Added :
						iBeginVer = 1;
						iEndVer = 1;
						flag = 0x03;
						break;
					default :
						throw (new ApplicationException("Intolerable row state: " + dr.RowState.ToString()));
				}

				bw.Write(flag);

				for (int j = iBeginVer; j <= iEndVer; j++)
				{ // we write the rows of each version
					DataRowVersion drv = DataSerializer.arrVersion[j];

					// The same BitArray and flags buffer are reused for every version, so they are
					// cleared first; a set bit marks a DBNull value, which then gets no value
					// bytes.
					ba.SetAll(false);
					for (int k = 0; k < iColCount; k++)
					{
						if (dr[k, drv] == DBNull.Value)
							ba.Set(k, true);
					}

					ba.CopyTo(flags, 0);
					bw.Write(flags);

					for (int k = 0; k < iColCount; k++)
					{
						object o = dr[k, drv];

						if (o != DBNull.Value)
						{
							switch (typeCodes[k])
							{
								case TypeCode.Boolean : bw.Write((Boolean)o); break;
								case TypeCode.Char : bw.Write((Char)o); break;
								case TypeCode.SByte : bw.Write((SByte)o); break;
								case TypeCode.Byte : bw.Write((Byte)o); break;
								case TypeCode.Int16 : bw.Write((Int16)o); break;
								case TypeCode.UInt16 : bw.Write((UInt16)o); break;
								case TypeCode.Int32 : bw.Write((Int32)o); break;
								case TypeCode.UInt32 : bw.Write((UInt32)o); break;
								case TypeCode.Int64 : bw.Write((Int64)o); break;
								case TypeCode.UInt64 : bw.Write((UInt64)o); break;
								case TypeCode.Single : bw.Write((Single)o); break;
								case TypeCode.Double : bw.Write((Double)o); break;
								case TypeCode.Decimal : bw.Write((Decimal)o); break;
								// DateTime is stored as a Windows file time, converted to UTC, and
								// read back as local time with FromFileTime; dates before 1601
								// throw.
								case TypeCode.DateTime : bw.Write(((DateTime)o).ToFileTime()); break;
								case TypeCode.String : bw.Write((String)o); break;
								default :
									// For Object columns the value's own TypeCode is written first
									// so the reader knows how to decode it.
									bw.Write((int)Type.GetTypeCode(o.GetType()));

									switch (Type.GetTypeCode(o.GetType()))
									{
										case TypeCode.Boolean : bw.Write((Boolean)o); break;
										case TypeCode.Char : bw.Write((Char)o); break;
										case TypeCode.SByte : bw.Write((SByte)o); break;
										case TypeCode.Byte : bw.Write((Byte)o); break;
										case TypeCode.Int16 : bw.Write((Int16)o); break;
										case TypeCode.UInt16 : bw.Write((UInt16)o); break;
										case TypeCode.Int32 : bw.Write((Int32)o); break;
										case TypeCode.UInt32 : bw.Write((UInt32)o); break;
										case TypeCode.Int64 : bw.Write((Int64)o); break;
										case TypeCode.UInt64 : bw.Write((UInt64)o); break;
										case TypeCode.Single : bw.Write((Single)o); break;
										case TypeCode.Double : bw.Write((Double)o); break;
										case TypeCode.Decimal : bw.Write((Decimal)o); break;
										case TypeCode.DateTime : bw.Write(((DateTime)o).ToFileTime()); break;
										case TypeCode.String : bw.Write((String)o); break;
										default :
											if (o is Array)
											{
												// Arrays are written as an Int64 length followed by
												// each element cast to Byte, so only byte arrays can
												// be stored; any other element type fails the cast.
												bw.Write((Int64)((Array)o).Length);
												for (long i = 0; i < ((Array)o).Length; i++)
													bw.Write((Byte)((Array)o).GetValue(i));
											}
											else
												throw (new ApplicationException("Intolerable value type: " + o.GetType().ToString()));
											break;
									}
									break;
							}
						} // if (o != DBNull.Value)
					} // for (int k = 0; k < iColCount; k++)
				} // for (int j = iBeginVer; j <= iEndVer; j++)
			} // foreach (DataRow dr in dt.Rows)
		} // method

		/// <summary>
		/// Serializes System.Data.DataTable object into a stream.
		/// </summary>
		/// <param name="stream">Stream to serialize DataTable into.</param>
		/// <param name="dt">DataTable to serialize.</param>
		public static void SerializeDataTable(Stream stream, DataTable dt)
		{
			// The writer is not closed, so the caller's stream stays open for further data.
			BinaryWriter	bw = new BinaryWriter(stream);
			SerializeDataTable(bw, dt);
		}

		#endregion

		#region [--------- Deserialize methods ----------]
		public static DataSet DeserializeDataSet(Stream stream)
		{
			BinaryReader	br = new BinaryReader(stream);
			string				name = br.ReadString();
			DataSet				ds = new DataSet(name);
			int						tc = br.ReadInt32();
			DataTable			dt;

			for (int t = 0; t < tc; t++)
			{
				dt = DataSerializer.DeserializeTable(br);
				ds.Tables.Add(dt);
			}

			return ds;
		}


		public static DataTable DeserializeTable(BinaryReader br)
		{
			DataTable		dt = new DataTable(br.ReadString());
			// BeginLoadData suspends notifications, index maintenance and constraints until
			// EndLoadData at the end of the method.
			dt.BeginLoadData();
			int					cc = br.ReadInt32();
			dt.MinimumCapacity = cc;
			TypeCode[]	tcarr = new TypeCode[cc];

			for (int i = 0; i < cc; i++)
			{
				string						name = br.ReadString();
				TypeCode					tc = (TypeCode)br.ReadInt32();
				tcarr[i] = tc;
				// The TypeCode read back picks the column type from _Types, so only the types
				// listed there can come back.
				Type							dataType = _Types[(int)tc];
				DataColumn				dc = new DataColumn(name, dataType);
				dt.Columns.Add(dc);
			}

			int							bytes = (cc + 7)>>3;
			byte[]					flags = new byte[bytes];
			BitArray				ba;
			// The AllowDBNull mask is read here so the reader ends up positioned at the row count.
			br.Read(flags, 0, bytes);
			ba = new BitArray(flags);
			ba.Length = cc;
			bool[]					boolArr = new bool[cc];
			ba.CopyTo(boolArr, 0);
			int							rc = br.ReadInt32();
			DataRowCollection drc = dt.Rows;

			for (int i = 0; i < rc; i++)
			{
				byte						flag = br.ReadByte();
				int							begVer;
				int							endVer;
				DataRowState		drState;

				switch (flag)
				{
					case 0 : //unchanged
						begVer = endVer = 0;
						drState = DataRowState.Unchanged;
						break;
					case 1 : //deleted
						begVer = endVer = 0;
						drState = DataRowState.Deleted;
						break;
					case 2 : // modified
						begVer = 0;
						endVer = 1;
						drState = DataRowState.Modified;
						break;
					case 3 : // added
						begVer = endVer = 1;
						drState = DataRowState.Added;
						break;
					default :
						throw (new ApplicationException("Intolerable flag state: " + flag.ToString()));
				}

				// Adding the row before editing gives it state Added; BeginEdit lets the first
				// version's values be applied as one edit.
				DataRow			dr = dt.NewRow();
				drc.Add(dr);
				dr.BeginEdit();

				for (int v = begVer; v <= endVer; v++)
				{
					br.Read(flags, 0, bytes);
					ba = new BitArray(flags);

					for (int j = 0; j < cc; j++)
					{
						// A set bit in this version's mask means DBNull, with no bytes to read for
						// that column.
						if (ba.Get(j))
						{
							dr[j] = DBNull.Value;
						}
						else
						{
							TypeCode		tc = tcarr[j];

							switch (tc)
							{
								case TypeCode.Boolean : dr[j] = br.ReadBoolean(); break;
								case TypeCode.Char : dr[j] = br.ReadChar(); break;
								case TypeCode.SByte : dr[j] = br.ReadSByte(); break;
								case TypeCode.Byte : dr[j] = br.ReadByte(); break;
								case TypeCode.Int16 : dr[j] = br.ReadInt16(); break;
								case TypeCode.UInt16 : dr[j] = br.ReadUInt16(); break;
								case TypeCode.Int32 : dr[j] = br.ReadInt32(); break;
								case TypeCode.UInt32 : dr[j] = br.ReadUInt32(); break;
								case TypeCode.Int64 : dr[j] = br.ReadInt64(); break;
								case TypeCode.UInt64 : dr[j] = br.ReadUInt64(); break;
								case TypeCode.Single : dr[j] = br.ReadSingle(); break;
								case TypeCode.Double : dr[j] = br.ReadDouble(); break;
								case TypeCode.Decimal : dr[j] = br.ReadDecimal(); break;
								case TypeCode.DateTime : dr[j] = DateTime.FromFileTime(br.ReadInt64()); break;
								case TypeCode.String : dr[j] = br.ReadString(); break;
								default :
									// Object columns carry the value's TypeCode ahead of the
									// value; any code without its own case here is read as a byte
									// array with an Int64 length.
									int						tc2 = br.ReadInt32();
									switch ((TypeCode)tc2)
									{
										case TypeCode.Boolean : dr[j] = br.ReadBoolean(); break;
										case TypeCode.Char : dr[j] = br.ReadChar(); break;
										case TypeCode.SByte : dr[j] = br.ReadSByte(); break;
										case TypeCode.Byte : dr[j] = br.ReadByte(); break;
										case TypeCode.Int16 : dr[j] = br.ReadInt16(); break;
										case TypeCode.UInt16 : dr[j] = br.ReadUInt16(); break;
										case TypeCode.Int32 : dr[j] = br.ReadInt32(); break;
										case TypeCode.UInt32 : dr[j] = br.ReadUInt32(); break;
										case TypeCode.Int64 : dr[j] = br.ReadInt64(); break;
										case TypeCode.UInt64 : dr[j] = br.ReadUInt64(); break;
										case TypeCode.Single : dr[j] = br.ReadSingle(); break;
										case TypeCode.Double : dr[j] = br.ReadDouble(); break;
										case TypeCode.Decimal : dr[j] = br.ReadDecimal(); break;
										case TypeCode.DateTime : dr[j] = DateTime.FromFileTime(br.ReadInt64()); break;
										case TypeCode.String : dr[j] = br.ReadString(); break;
										default :
											Byte[]	barr = new byte[br.ReadInt64()];
											for (long k = 0; k < barr.Length; k++)
												barr[k] = br.ReadByte();

											dr[j] = barr;
											break;
									}
									break;
							}
						}
					}

					// Once the Original values are set, AcceptChanges ends the edit, makes them
					// the row's original values and sets the state to Unchanged. A Modified row
					// then reopens an edit so the Current values overwrite them, which keeps both
					// versions. Added rows start at version 1, never reach this, and so stay
					// Added.
					if (v == 0)
					{
						dr.AcceptChanges();
						if (endVer > 0)
							dr.BeginEdit();
					}
				}

				// Deleted rows are first accepted with their Original values and then marked
				// deleted, matching how the writer stored them.
				if (drState == DataRowState.Deleted)
					dr.Delete();

				dr.EndEdit();
			}

			dt.EndLoadData();
			return dt;
		}

		/// <summary>
		/// Deserializes System.data.DataTable object from a stream.
		/// </summary>
		/// <param name="stream">Stream to deserialize DataTable from.</param>
		/// <returns>Deserialized DataTable object</returns>
		public static DataTable DeserializeTable(Stream stream)
		{
			// The reader is not closed, leaving the stream usable by the caller.
			BinaryReader	br = new BinaryReader(stream);
			return DeserializeTable(br);
		}

		#endregion
	} // class DataSerializer
} // namespace
