using System;
using System.IO;
using System.Data;
using System.Collections;
using Quest.Compare.Schema.Common.PlInterfaces;
using System.Text;
using Quest.Compare.General.SysInterfaces;

namespace Quest.Compare.Schema.Common.Pl
{
	/// <summary>
	/// Base class for ICNSLoader's implemntation.
	/// </summary>
	public class CNSLoader
	{
		#region loader members
		/// <summary>
		/// Connection that provides deriver to the ground database(srv).
		/// </summary>
		protected ICNSConnection	m_icnsConnection;
		#endregion

		#region protected property
		/// <summary>
		/// Connection property.
		/// </summary>
		protected virtual ICNSConnection Connection
		{
			get
			{
				return m_icnsConnection;
			}
			set
			{
				m_icnsConnection = value;
			}
		}
		#endregion

		#region protected methods
		/// <summary>
        /// Executes the step query.
		/// </summary>
		/// <param name="ds">Schema to be filled with data.</param>
        /// <param name="sQuery">SQL command.</param>
        /// <param name="sTableName">A name of the table to store query results.</param>
		protected virtual void ExecStepQuery(DataSet ds, ref string sQuery, string sTableName)
		{
			ExecStepQuery(ds, ref sQuery, sTableName, null);
		}

		/// <summary>
		/// Executes the step query.
		/// </summary>
		/// <param name="ds">Schema to be filled with data.</param>
		/// <param name="sQuery">SQL command.</param>
		/// <param name="sTableName">A name of the table to store query results.</param>
		/// <param name="slParams">The optional params for parametrized SQL query.</param>
		protected virtual void ExecStepQuery(DataSet ds, ref string sQuery, string sTableName, SortedList slParams)
		{
			if (ds == null)
				throw new ArgumentNullException("dsSchema");
			if (sQuery == null)
				throw new ArgumentNullException("sQuery");
			if (sTableName == null || sTableName == String.Empty)
				throw new ArgumentNullException("sTableName");

			DataTable	dtCurrent;

			if (slParams == null)
				dtCurrent = Connection.ExecuteQuery(ref sQuery);
			else
				dtCurrent = Connection.ExecuteQuery(ref sQuery, slParams);

			ExecStepQuery(ds, dtCurrent, sTableName);
		}

		/// <summary>
		/// Executes the step query.
		/// </summary>
		/// <param name="ds">Schema to be filled with data.</param>
		/// <param name="dtCurrent">Data table for specified type.</param>
		/// <param name="sTableName">Data table name.</param>
		protected virtual void ExecStepQuery(DataSet ds, DataTable dtCurrent, string sTableName)
		{
			if (ds == null)
				throw new ArgumentNullException("dsSchema");
			if (dtCurrent == null)
				throw new ArgumentNullException("dtCurrent");
			if (sTableName == null || sTableName == String.Empty)
				throw new ArgumentNullException("sTableName");

			dtCurrent.TableName = sTableName;
			
			ds.Tables.Add(dtCurrent);
		}

		/// <summary>
		/// Remove DataTable from collection.
		/// </summary>
		/// <param name="dt">DataTable.</param>
		protected virtual void RemoveDT(object dt)
		{
			if (dt != null && dt is DataTable)
			{
				if (((DataTable) dt).DataSet != null)
				{
					((DataTable) dt).DataSet.Tables.Remove((DataTable) dt);
				}
			}
		}

		/// <summary>
		/// Saves schema in file.
		/// </summary>
		/// <param name="path">Path to save to.</param>
		protected virtual void			SaveSchemaSnapshot(ICNSNode iNode, string path)
		{
			// The snapshot is a copy of the file the connection already uses; an existing target
			// file is overwritten.
			if (File.Exists(iNode.Connection.Parameters.Path))
			{
				File.Copy(iNode.Connection.Parameters.Path, path, true);
			}
			else
				throw new FileNotFoundException(PLHelperCommonPL.PLLogger.GetResString("Exc__CannotCreateSnap_FileNotFound"));
		}

		/// <summary>
        /// Deserialized snapshot.
		/// </summary>
		/// <param name="path">Path to load from.</param>
        /// <returns>Deserialized DataSet.</returns>
        protected virtual DataSet    DeserializeSnapshot(ICNSNode iSchema, string path)
		{
			DataSet				ds = null;
			PLHelperCommonPL.PLLogger.LogInfoRes("Log__Deserialization_Started");
            PLHelperCommonPL.PLLogger.LogInfo(String.Format(">->->->-> {0} <-<-<-<-<", iSchema.Connection.Parameters.GetFullDef(".")));
			using (FileStream file = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read))
			{
				try
				{
					using (BinaryReader br = new BinaryReader(file, Encoding.Unicode))
					{
						// Layout of a snapshot file: connection options written by
						// Prj_SaveConnection, then the serialized DataSet, both on the same
						// stream; order must match SerializeDataSet.
						ConnectionOptions	connOpts	= CNSRootManager.Prj_LoadConnection(br);
						// Provisional name; it is replaced by the DataSet name once loading
						// succeeds.
						iSchema.Name = connOpts.CurrentSchema;

						ds = DataSerializer.DeserializeDataSet(file);
						// Trailing bytes after the DataSet count as a corrupt file.
						if (file.Length != file.Position) throw new ApplicationException();
					}
				}
				catch
				{
					PLHelperCommonPL.PLLogger.LogErrorRes("Log__WrongSnapshotFormat");
                    throw new FileLoadException(PLHelperCommonPL.PLLogger.GetResString("Exc_WrongSnapshotFormat"));
				}
			}
			iSchema.Name = ds.DataSetName;
			PLHelperCommonPL.PLLogger.LogInfoRes("Log__Deserialization_Completed");
			return ds;
		}

		/// <summary>
		/// Serializes DataSet.
		/// </summary>
		/// <param name="path">Path to save to.</param>
		protected virtual void		SerializeDataSet(ICNSNode iSchema, DataSet dsWorkSet, string path)
		{
			PLHelperCommonPL.PLLogger.LogInfoRes("Log__Serialization_Started");
            PLHelperCommonPL.PLLogger.LogInfo(String.Format(">->->->-> {0} <-<-<-<-<", iSchema.Connection.Parameters.GetFullDef(".")));
			try
			{
				using (FileStream file = new FileStream(path, FileMode.Create, FileAccess.Write, FileShare.None))
				{
					// The schema name is stored as the DataSet name, which DeserializeSnapshot
					// reads back into iSchema.Name.
					dsWorkSet.DataSetName = iSchema.Name;
					using (BinaryWriter bw = new BinaryWriter(file, Encoding.Unicode))
					{
						CNSRootManager.Prj_SaveConnection(bw, iSchema.Connection.Parameters, true);
						DataSerializer.SerializeDataSet(file, dsWorkSet);
					}
				}
				PLHelperCommonPL.PLLogger.LogInfoRes("Log__Serialization_Completed");
			}
			catch (Exception ex)
			{
				PLHelperCommonPL.PLLogger.LogWarningRes("Log__SerializationError");
				PLHelperCommonPL.PLLogger.LogException(ex);
				throw;
			}
		}
		#endregion

		#region helpers
		/// <summary>
		/// Converts <i>DBNull</i> to <i>null</i>.
		/// </summary>
		/// <param name="obj">Object itself.</param>
		/// <returns></returns>
		protected virtual object		NotDBNull(object obj)
		{
			if (obj == System.DBNull.Value)
				return null;
			return obj;
		}

		/// <summary>
		/// Converts <i>DBNull</i> to <i>null</i>.
		/// </summary>
		/// <param name="obj">Object itself.</param>
		/// <returns></returns>
		protected virtual string		NotDBNullString(object obj)
		{
			if (obj == System.DBNull.Value)
				return null;
			return obj.ToString();
		}

		/// <summary>
		/// Converts <i>DBNull</i> to <i>0</i>.
		/// </summary>
		/// <param name="obj">Object itself.</param>
		/// <returns></returns>
		protected virtual int			NotDBNullInt32(object obj)
		{
			if (obj == System.DBNull.Value)
				return 0;
			return Convert.ToInt32(obj);
		}

		/// <summary>
		/// Checks the first character of a value that is not <i>DBNull</i>.
		/// </summary>
		/// <param name="obj">Object itself.</param>
		/// <param name="chCompareTo">Comparison character.</param>
		/// <returns>Result state.</returns>
		protected virtual bool			NotDBNullCheckChar(object obj, char chCompareTo)
		{
			return NotDBNullCheckChar(obj, chCompareTo, 0);
		}

		/// <summary>
		/// Checks a character of a value that is not <i>DBNull</i>.
		/// </summary>
		/// <param name="obj">Object itself.</param>
		/// <param name="nCharIndex">Char index in the string to check.</param>
		/// <param name="chCompareTo">Comparison character.</param>
		/// <returns>Result state.</returns>
		protected virtual bool			NotDBNullCheckChar(object obj, char chCompareTo, int nCharIndex)
		{
			if (obj == System.DBNull.Value)
				return false;
			string		s = obj.ToString();
			// A value too short for the index counts as a mismatch rather than throwing.
			if (s.Length <= nCharIndex)
				return false;

			return s[nCharIndex] == chCompareTo;
		}
		#endregion

		#region static members
		/// <summary>
		/// Amount that should be added to progress field to reach 100% on step completition.
		/// </summary>
		public static double	s_nProgressOverall		= 90.0;

		/// <summary>
		/// Estimated percentage spent on reading the path.
		/// </summary>
		public static readonly double	s_nProgressReadingPath		= 0.6;
		/// <summary>
		/// Estimated percentage spent on assembling.
		/// </summary>
		public static readonly double	s_nProgressForAssembling	= 20;
		/// <summary>
		/// Estimated percentage spent on one database.
		/// </summary>
		public static readonly double	s_nProgressOverallPerOneDb	= (s_nProgressOverall - s_nProgressForAssembling) / 2;
		#endregion		
	}
}
