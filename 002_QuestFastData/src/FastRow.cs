using System;
using System.Collections;
using System.ComponentModel;
using System.Data.SqlTypes;
using System.Diagnostics;
using System.Text;

using DevExpress.Data;

namespace Quest.FastData
{
	
	/// <summary>
	/// Обеспечивает строку таблицы Fast data 
	/// с достаточно быстрым доступом к values по index колонки.
	/// </summary>
	public class FastRow : IFastRow, IEditableObject, IRelationList
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly FastTable table;
		/// <summary>
		/// The row's identity is this array: Equals and GetHashCode compare it by reference, and
		/// the table looks up row state, original values and change tracking by it.
		/// </summary>
		private readonly Object[] data;
		private readonly Object[][] chunkData;
		/// <summary>
		/// A deleted row is a snapshot: data then holds the deleted values, the plain indexers read
		/// null and writes throw.
		/// </summary>
		private readonly Boolean deleted;

		/// <summary>
		/// Возвращает колонку по его index
		/// </summary>
		/// <param name="column"><see cref="FastColumn"/> column</param>
		PropertyDescriptor GetDescriptor( Int32 column )
		{
			// Descriptors come from the table's ITypedList list and are indexed by column
			// position; the null argument asks for the table's own columns.
			return((ITypedList) this.table).GetItemProperties(null)[column];
		}

		/// <summary>
		/// Создает новую строку <see cref="FastRow"/>
		/// </summary>
		/// <param name="deleted">True, если строка удалена</param>
		/// <param name="table"><see cref="FastTable"/> table</param>
		/// <param name="data">Values</param>
		internal FastRow( Boolean deleted, FastTable table, Object[] data )
		{
			this.table   = table;
			this.data    = data;
			this.deleted = deleted;
		}

		internal FastRow( FastTable table, Object[] data, Object[][] chunkData ) : this( table, data )
		{
			this.chunkData = chunkData;
		}

		/// <summary>
		/// Создает новую строку <see cref="FastRow"/>.
		/// </summary>
		/// <param name="table"><see cref="FastTable"/> table</param>
		/// <param name="data">Values</param>
		public FastRow( FastTable table, Object[] data )
		{
			// Rows built through this constructor are never in the deleted state.
			this.table = table;
			this.data  = data;
		}

		/// <summary>
		/// Возвращает состояние содержимого строки.
		/// </summary>
		public FastRowState RowState
		{
			get
			{
				// The deleted flag is fixed at construction; for other rows the table decides the
				// state from the data array.
				if ( this.deleted )
					return FastRowState.Deleted;
				else
					return this.table.GetRowState( this.data );
			}
		}


		/// <summary>
		/// Возвращает True, если значение строки было изменено.
		/// </summary>
		public Boolean HasChanged
		{
			// Any state other than Current counts as changed, Deleted included.
			get { return this.RowState != FastRowState.Current; }
		}

		/// <summary>
		/// Возвращает исходный вариант строки.
		/// </summary>
		public Object[] GetOriginalRow()
		{
			// For a deleted row the stored values themselves serve as the original version.
			if ( this.deleted )
				return this.data;
			else
				return this.table.GetOriginalRow( this.data );
		}

		/// <summary>
		/// Возвращает все значения в виде массива объектов.
		/// </summary>
		/// <value>Массив объектов</value>
		public Object[] ItemArray
		{
			// Deleted rows expose no item array; read their values through the version indexer
			// with FastRowVersion.Deleted.
			get { return this.deleted ? null : this.data; }
		}

		/// <summary>
		/// Возвращает <see cref="FastTable"/> table
		/// </summary>
		public FastTable Table
		{
			get { return this.table; }
		}

		IFastTable IFastRow.Table
		{
			get { return this.table; }
		}

		/// <summary>
		/// Возвращает или устанавливает value по указанному index колонки.
		/// </summary>
		/// <param name="column">index колонки</param>
		/// <value>Object</value>
		public Object this[Int32 column]
		{
			get { return this.deleted ? null : this.data[column]; }
			set
			{
				if ( this.deleted )
					throw new FastDataException("Tried to edit deleted row");

				// Writes go through the table's property descriptor instead of into data, while
				// reads take data directly.
				GetDescriptor( column ).SetValue( this, value );
			}
		}

		/// <summary>
		/// Возвращает или устанавливает value по указанному значению колонки.
		/// </summary>
		/// <param name="columnName">name колонки</param>
		/// <value>Object</value>
		/// <exception cref="IndexOutOfRangeException">name колонки неверный</exception>
		public Object this[String columnName]
		{
			get
			{
				if ( this.deleted )
					return null;

				// Name lookup is case-insensitive; an unknown name throws here instead of indexing
				// with -1.
				Int32 index = this.table.Columns.IndexOf( columnName );
				if ( index < 0 )
					throw new IndexOutOfRangeException( String.Format( "Column {0} doesn't exist", columnName ) );

				return this[index];
			}
			set
			{
				if ( this.deleted )
					throw new FastDataException("Tried to edit deleted row");

				Int32 index = this.table.Columns.IndexOf( columnName );
				if ( index < 0 )
					throw new IndexOutOfRangeException( String.Format( "Column {0} doesn't exist", columnName ) );

				this[index] = value;
			}
		}

		/// <summary>
		/// Возвращает или устанавливает value по указанному значению колонки таблицы.
		/// </summary>
		/// <param name="column">Column</param>
		/// <value>Object</value>
		public Object this[FastColumn column]
		{
			get
			{
				// A column not in the table gives index -1, which fails on the array access.
				return this.deleted ? null : this[this.table.Columns.IndexOf( column )];
			}
			set
			{
				if ( this.deleted )
					throw new FastDataException("Tried to edit deleted row");

				this[this.table.Columns.IndexOf( column )] = value;
			}
		}

		/// <summary>
		/// Возвращает value по указанному значению для указанной колонки и версии.
		/// </summary>
		/// <param name="column">Индекс колонки</param>
		/// <param name="version">Значение версии</param>
		/// <value>Объект</value>
		public Object this[Int32 column, FastRowVersion version]
		{
			get
			{
				// A deleted row answers only the Deleted version; every other version reads null.
				if( this.deleted )
				{
					if( version == FastRowVersion.Deleted )
						return this.data[ column ];

					return null;
				}

				// If the table returns no original array, the current value is returned; every
				// version other than Original also reads the current value.
				if( version == FastRowVersion.Original )
				{
					Object[] orig = GetOriginalRow();
					if ( orig != null )
						return orig[column];
				}
				
				return this.data[ column ];
			}
		}

		/// <summary>
		/// Возвращает value по указанному значению для указанной колонки и версии.
		/// </summary>
		/// <param name="columnName">Column</param>
		/// <param name="version">Значение версии</param>
		/// <value>Объект</value>
		public Object this[String columnName, FastRowVersion version]
		{
			get
			{
				return this[ this.table.Columns.IndexOf( columnName ), version ];
			}
		}

		/// <summary>
		/// Возвращает value по указанному значению для указанной колонки и версии.
		/// </summary>
		/// <param name="column">Column</param>
		/// <param name="version">Значение версии</param>
		/// <value>Объект</value>
		public Object this[FastColumn column, FastRowVersion version]
		{
			get
			{
				return this[ this.table.Columns.IndexOf( column ), version ];
			}
		}

		/// <summary>
		/// Возвращает True, если value по указанному name колонки нет.
		/// </summary>
		/// <param name="column">name поля</param>
		public Boolean IsNull( String column )
		{
			// A deleted row reports every column as null, even for a name that does not exist.
			return this.deleted || IsNull(this.table.Columns.IndexOf( column ));
		}


		/// <summary>
		/// Возвращает True, если value в колонке column отсутствует
		/// </summary>
		/// <param name="column">колонка</param>
		public Boolean IsNull( FastColumn column )
		{
			return this.deleted || IsNull(this.table.Columns.IndexOf( column ));
		}

		/// <summary>
		/// Return True, if value за указанным в поле index нет.
		/// </summary>
		/// <param name="column">index поля</param>
		public Boolean IsNull(Int32 column)
		{
			if (this.deleted)
				return true;

			Object v = this[column];
			// Only a null reference and DBNull.Value count as missing; a SqlTypes null value is
			// not treated as null here.
			if ((v == null) || (v is DBNull))
			{
				return true;
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// Подтверждает изменения, внесенные в строку, с момента последнего вызова метода AcceptChanges.
		/// </summary>
		public void AcceptChanges()
		{
			this.table.AcceptChanges( this.data );
		}

		/// <summary>
		/// Отменяет изменения, внесенные в эту строку, с момента последнего вызова метода AcceptChanges.
		/// </summary>
		public void RejectChanges()
		{
			this.table.RejectChanges( this.data );
		}

		/// <summary>
		/// Values are joined with ", "; DBNull and SqlTypes nulls print as NULL and DateTime uses
		/// FastTable.DateTimeFormat. For 1, DBNull and "abc" the result is "1, NULL, abc"; with no
		/// columns it is empty.
		/// </summary>
		public override String ToString()
		{
			StringBuilder sb = new StringBuilder();
			foreach( FastColumn col in this.table.Columns )
			{
				Object o =  this[col];
				INullable sqlValue = o as INullable;

				if( o is DBNull || ( sqlValue != null && sqlValue.IsNull ) )
				{
					// если DBNull или SqlNull объекты то записываем NULL
					o = null;
				}

				// обрабатываем NULL
				if ( o != null )
				{
					// если это дата то форматируем по другому
					if( this[col].GetType() == typeof( DateTime ) )
					{
						sb.AppendFormat( "{0}, ", ( (DateTime) this[col] ).ToString( FastTable.DateTimeFormat ) );
					}
					else
					{
						sb.AppendFormat( "{0}, ", this[col] );
					}
				}
				else
				{
					sb.Append( "NULL, " );
				}
			}
			// обрезаем последнюю запятую
			if( sb.Length > 2 )
				sb.Remove( sb.Length - 2, 2 );

			return sb.ToString();
		}

		#region interface IEditableObject

		/// <summary>
		/// Начинает редактрование объекта
		/// </summary>
		public void BeginEdit()
		{
			this.table.BeginEdit( this, false );
		}

		/// <summary>
		/// Завершает редактирование объекта
		/// </summary>
		public void EndEdit()
		{
			this.table.EndEdit( this );
		}

		/// <summary>
		/// Отменяет редактирование объекта
		/// </summary>
		public void CancelEdit()
		{
			this.table.CancelEdit( this );
		}

		#endregion

		#region interface IRelationList

		String IRelationList.GetRelationName( Int32 index, Int32 relationIndex)
		{
			return ((IRelationList)this.table).GetRelationName( index, relationIndex );
		}

		Boolean IRelationList.IsMasterRowEmpty(Int32 index, Int32 relationIndex)
		{
			return ((IRelationList)this.table).IsMasterRowEmpty( index, relationIndex );
		}

		IList IRelationList.GetDetailList(Int32 index, Int32 relationIndex)
		{
			// Detail rows are taken for this row itself; only relationIndex is passed on.
			return this.table.GetDetailList( this, relationIndex );
		}

		Int32 IRelationList.RelationCount
		{
			get { return ((IRelationList)this.table).RelationCount; }
		}

		#endregion

		#region overrides

		public override Boolean Equals( object obj )
		{
			// A row also equals its own bare data array, and two FastRow wrappers over the same
			// array are equal.
			if(obj is Object[])
				return obj == this.data;

			FastRow fastRow = obj as FastRow;
			if( fastRow != null )
				return fastRow.data == this.data;

			return base.Equals( obj );
		}

		public override Int32 GetHashCode()
		{
			// Kept in line with Equals: the array's reference hash, or 0 when there is no array.
			if( this.data == null )
				return 0;

			return this.data.GetHashCode();
		}

		#endregion
	}
}
