using System;
using System.Collections.Generic;
using System.Reflection;
using System.Data;
using Quest.FastData;

namespace Quest.Toad.Trl
{
	/// <summary>
	/// Abstract class for all classes that work with rowsets and indexes.
	/// </summary>
	public abstract class AbstractIndexHolder
	{
		/// <summary>
		/// Once set, either Init call returns at once, so the indexes keep the first source's
		/// column positions.
		/// </summary>
		private bool _initialized;

		/// <summary>
		/// Initialize all indexes in the class according to the names of the fields.
		/// </summary>
		/// <param name="table">FastTable in which we will work.</param>		
		public void Init(FastTable table)
		{
			if (_initialized == true)
			  return;
			
			if (table == null)
				throw new ArgumentNullException("table");
			
			FastColumnCollection cols = table.Columns;
			
			foreach (FieldInfo fi in GetType().GetFields())
			{
				if (fi.FieldType == typeof(int))
				{
					if (cols.Contains(fi.Name))
						fi.SetValue(this, cols.IndexOf(fi.Name));
					else
						fi.SetValue(this, -1);
				}
			}

			_initialized = true;
		}

		/// <summary>
		/// Initialize all indexes in the class according to the names of the fields.
		/// </summary>
		/// <param name="record"><c>IDataRecord</c> in which we will work.</param>
		public void Init(IDataRecord record)
		{
			if (_initialized == true)
			  return;

			if (record == null)
				throw new ArgumentNullException("record");
			
			Dictionary<string, int> names = new Dictionary<string, int>(record.FieldCount);

			{
				// Duplicate column names keep the position of their first occurrence.
				for (int i = 0; i < record.FieldCount; i++)
					if (!names.ContainsKey(record.GetName(i)))
						names.Add(record.GetName(i), i);
			}

			int idx;

			// GetFields() sees only public fields, so private or protected int fields are never
			// filled in.
			foreach (FieldInfo fi in GetType().GetFields())
			{
				if (fi.FieldType == typeof(int))
				{
					if (names.TryGetValue(fi.Name, out idx))
						fi.SetValue(this, idx);
					else
						fi.SetValue(this, -1);
				}
			}

			_initialized = true;
		}
	}
}
