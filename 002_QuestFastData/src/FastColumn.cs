using System;
using System.Collections;
using System.Data;
using System.Diagnostics;

namespace Quest.FastData
{
	/// <summary>
	/// Колонка таблицы <see cref="FastTable"/>.
	/// </summary>
	[Serializable, DebuggerDisplay("{ColumnName}")]
	public sealed class FastColumn : IDisposable
	{
		/// <summary>
		/// Column metadata only; values live in the rows. Every setter raises PropertyChanged only
		/// on an actual change, which the owning collection reports as ListChanged.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Boolean allowDBNull;

		private String caption;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private String columnName;
	
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Type dataType;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private object defaultValue;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Hashtable extendedProperties;
	
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Int32 maxLength;
	
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Boolean readOnly;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Boolean unique;

		/// <summary>
		/// Listeners are not serialized, so a deserialized column starts with none.
		/// </summary>
		[NonSerialized]
		private EventHandler propertyChanged;

		private void RaisePropertyChanged()
		{
			if( propertyChanged != null )
				propertyChanged( this, EventArgs.Empty );
		}

		/// <summary>
		/// Возвращает или устанавливает значение, указывающее разрешает ли колонка <see cref="FastTable"/> наличие пустых
		/// значений.
		/// </summary>
		public Boolean AllowDBNull
		{
			get { return this.allowDBNull; }
			set
			{
				if( this.allowDBNull != value )
				{
					this.allowDBNull = value;
					RaisePropertyChanged();
				}
			}
		}

		/// <summary>
		///  Возвращает или устанавливает заголовок <see cref="FastColumn"/>.
		/// </summary>
		public String Caption
		{
			// A null caption falls back to the column name. The setter never stores null, so after
			// any assignment the fallback is gone, and assigning null yields an empty caption.
			get { return this.caption ?? this.columnName; }
			set
			{
				var newCaption = value ?? "";
				if( this.caption != newCaption )
				{
					this.caption = newCaption;
					RaisePropertyChanged();
				}
			}
		}

		/// <summary>
		/// Возвращает или устанавливает name <see cref="FastColumn"/>.
		/// </summary>
		public String ColumnName
		{
			get { return this.columnName; }
			set
			{
				// Null names are stored as empty strings, as in the constructors.
				var newName = value ?? "";
				if( this.columnName != newName )
				{
					this.columnName = newName;
					RaisePropertyChanged();
				}
			}
		}

		/// <summary>
		/// Возвращает или устанавливает тип данных, хранящихся в колонке.
		/// </summary>
		public Type DataType
		{
			get { return this.dataType; }
			set
			{
				if( this.dataType != value )
				{
					this.dataType = value;
					RaisePropertyChanged();
				}
			}
		}

		/// <summary>
		/// Устанавливает или получает значение колонки, используемое, если данный столбец таблицы содержит
		/// отсутствующее значение. 
		/// </summary>
		public object DefaultValue
		{
			get { return this.defaultValue; }
			set
			{
				// Null-safe change test: null replacing null raises nothing, and Equals decides
				// for non-null values, so a boxed 5 replacing a boxed 5 raises nothing.
				if( this.defaultValue == null && value != null ||
					this.defaultValue != null && !this.defaultValue.Equals( value ) )
				{
					this.defaultValue = value;
					RaisePropertyChanged();
				}
			}
		}

		/// <summary>
		/// Возвращает набор пользовательских сведений, связанных с колонкой.
		/// </summary>
		public Hashtable ExtendedProperties
		{
			get
			{
				// Created on first access; copying and GetDataColumn read the field instead, so
				// they never create an empty table.
				if( extendedProperties == null )
					extendedProperties = new Hashtable();
				return extendedProperties;
			}
		}

		/// <summary>
		/// Возвращает или устанавливает maximum длину текстовой колонки.
		/// </summary>
		public Int32 MaxLength
		{
			get { return this.maxLength; }
			set
			{
				if( this.maxLength != value )
				{
					this.maxLength = value;
					RaisePropertyChanged();
				}
			}
		}

		/// <summary>
		/// Возвращает или устанавливает значение, определяющее, разрешено ли вносить изменения в строку после 
		/// ее создания.
		/// </summary>
		public Boolean ReadOnly
		{
			get { return this.readOnly; }
			set
			{
				if( this.readOnly != value )
				{
					this.readOnly = value;
					RaisePropertyChanged();
				}
			}
		}
		/// <summary>
		/// Возвращает или устанавливает значение, определяющее, разрешены ли значения, дублирующие уже имеющиеся
		/// в данном столбце. 
		/// </summary>
		public Boolean Unique
		{
			get { return this.unique; }
			set
			{
				if( this.unique != value )
				{
					this.unique = value;
					RaisePropertyChanged();
				}
			}
		}

		/// <summary>
		/// Событие, вызываемое в случае изменения любого свойства колонки
		/// </summary>
		public event EventHandler PropertyChanged
		{
			add { propertyChanged = (EventHandler) Delegate.Combine( propertyChanged, value ); }
			remove { propertyChanged = (EventHandler) Delegate.Remove( propertyChanged, value ); }
		}

		/// <summary>
		/// Возвращает экземпляр класса <see cref="System.Data.DataColumn"/> со значениями из текущей колонки.
		/// </summary>
		public DataColumn GetDataColumn()
		{
			DataColumn dataColumn = new DataColumn( this.columnName, this.dataType );
			dataColumn.AllowDBNull = this.allowDBNull;
			// With no caption of its own, the DataColumn caption follows its column name.
			if (this.caption != null) dataColumn.Caption = this.caption;
			// Null and DBNull are not copied; DataColumn keeps its own default.
			if( this.defaultValue != null && !( this.defaultValue is DBNull ) )
				dataColumn.DefaultValue = this.defaultValue;
			if( this.extendedProperties != null )
			{
				foreach( DictionaryEntry entry in this.extendedProperties )
					dataColumn.ExtendedProperties.Add( entry.Key, entry.Value );
			}
			// The constructors' -1 is DataColumn's value for no length limit.
			dataColumn.MaxLength = this.maxLength;
			dataColumn.ReadOnly = this.readOnly;
			dataColumn.Unique = this.unique;
			return dataColumn;
		}

		/// <summary>
		/// Создает новый экземпляр класса <see cref="FastColumn"/> с указанными name и типом size и заголовком.
		/// </summary>
		/// <param name="columnName">Column name</param>
		/// <param name="dataType">Column data type</param>
		/// <param name="caption">Заголовок</param>
		public FastColumn(String columnName, Type dataType, String caption)
		{
			this.dataType   = dataType;
			this.columnName = columnName ?? "";
			this.allowDBNull   = true; // by default all columns allow DBNull
			// DBNull.Value, not null, is the default value; GetDataColumn skips it when
			// converting.
			this.defaultValue  = DBNull.Value;
			this.maxLength     = -1;
			this.caption = caption;
		}

		/// <summary>
		/// Создает новый экземпляр класса <see cref="FastColumn"/> с указанными name и типом size.
		/// </summary>
		/// <param name="columnName">Column name</param>
		/// <param name="dataType">Column data type</param>
		public FastColumn(String columnName, Type dataType) : this( columnName, dataType, null )
		{
		}

		/// <summary>
		/// Создает новый экземпляр класса <see cref="FastColumn"/> с указанным name.
		/// </summary>
		/// <param name="columnName">Column name</param>
		public FastColumn(String columnName) : this( columnName, typeof(String) )
		{
		}

		/// <summary>
		/// Создает новый экземпляр класса <see cref="FastColumn"/> из указанного объекта <see cref="DataColumn"/>.
		/// </summary>
		/// <param name="column">Экземпляр класса <see cref="DataColumn"/></param>
		public FastColumn( DataColumn column )
		{
			this.allowDBNull        = column.AllowDBNull;
			// DataColumn.Caption returns the column name when no caption was set, so caption is
			// never null here and does not follow later renames.
			this.caption       = column.Caption;
			this.columnName     = column.ColumnName;
			this.dataType     = column.DataType;
			this.defaultValue = column.DefaultValue;
			if( column.ExtendedProperties.Count > 0 )
				this.extendedProperties = new Hashtable( column.ExtendedProperties );
			this.maxLength = column.MaxLength;
			this.readOnly   = column.ReadOnly;
			this.unique     = column.Unique;
		}

		/// <summary>
		/// Создает новый экземпляр класса <see cref="FastColumn"/> из указанного объекта <see cref="FastColumn"/>.
		/// </summary>
		/// <param name="column">Экземпляр класса <see cref="FastColumn"/></param>
		public FastColumn( FastColumn column )
		{
			allowDBNull         = column.AllowDBNull;
			// Copies the Caption property, not the field, so copying a column without its own
			// caption fixes the source name as the caption.
			caption        = column.Caption;
			columnName      = column.ColumnName;
			dataType      = column.DataType;
			defaultValue  = column.DefaultValue;
			if( column.extendedProperties != null && column.extendedProperties.Count > 0 )
				extendedProperties = new Hashtable( column.ExtendedProperties );
			maxLength = column.MaxLength;
			readOnly    = column.ReadOnly;
			unique      = column.Unique;
		}

		#region IDisposable Члены

		public void Dispose()
		{
			// Drops all listeners, so a disposed column no longer notifies any collection it
			// belongs to.
			this.propertyChanged = null;
			if( this.extendedProperties != null )
				this.extendedProperties.Clear();
		}

		#endregion
	}
}
