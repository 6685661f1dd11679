using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Runtime.Serialization;

namespace Quest.FastData
{
	/// <summary>
	/// Представляет коллекцию элементов FastColumn, составляющих FastTable.
	/// </summary>
	[Serializable]
	public sealed class FastColumnCollection : IList<FastColumn>, ISerializable, IDisposable
	{
		/// <summary>
		/// Column format of the previous serialization layout, used only for reading. It carries no
		/// ReadOnly, so columns read through it are never read-only.
		/// </summary>
		[Serializable]
		private sealed class DataColumnSerializable
		{

			private readonly String name;
			private readonly String dataType;
			private readonly String caption;
			private readonly Boolean allowDBNull;
			private readonly Object defaultValue;
			private readonly Boolean unique;
			private readonly Int32 maxLength;
			private readonly Hashtable extendedProperties;

			public DataColumnSerializable(DataColumn column)
			{
				this.name = column.ColumnName;
				// The type is kept by assembly-qualified name; Type.GetType returns null on
				// reading when that type cannot be loaded.
				this.dataType = column.DataType.AssemblyQualifiedName;
				this.caption = column.Caption;
				this.allowDBNull = column.AllowDBNull;
				this.defaultValue = column.DefaultValue;
				this.unique = column.Unique;
				if( column.ExtendedProperties.Count > 0 )
				{
					this.extendedProperties = new Hashtable();
					foreach( DictionaryEntry entry in column.ExtendedProperties )
					{
						this.extendedProperties[entry.Key] = entry.Value;
					}
				}
				this.maxLength = column.MaxLength;
			}

			public FastColumn GetDataColumn()
			{
				FastColumn res = new FastColumn(this.name, Type.GetType(this.dataType));
				// A null stored caption becomes an empty one through the Caption setter.
				res.Caption = this.caption;
				res.AllowDBNull = this.allowDBNull;
				res.DefaultValue = this.defaultValue;
				res.Unique = this.unique;
				if( this.extendedProperties != null )
				{
					foreach( DictionaryEntry entry in this.extendedProperties )
						res.ExtendedProperties[entry.Key] = entry.Value;
				}
				res.MaxLength = this.maxLength;
				return res;
			}
		}
		private readonly List<FastColumn> list;
		[NonSerialized]
		private ListChangedEventHandler listChanged;

		[NonSerialized]
		private Object syncRoot;

		/// <summary>
		/// Возвращает корневой объект для синхронизации потоков
		/// </summary>
		internal Object SyncRoot
		{
			// Every member locks on this object, which the owner assigns; lock on null throws
			// ArgumentNullException. Monitor locks are reentrant, so Remove can call IndexOf and
			// RemoveAt under the same lock.
			get
			{
				return syncRoot;
			}
			set
			{
				syncRoot = value;
			}
		}

		/// <summary>
		/// Вспомогательный метод для предотвращения сериализации
		/// </summary>
		private void DontSerialize()
		{
			// Before Insert, Add or RemoveAt changes the column layout, an owning row collection
			// that already holds rows is told not to spool; an empty one is left alone.
			FastTable.RowCollection rc = syncRoot as FastTable.RowCollection;
			if( rc != null )
			{
				if( rc.Count > 0 )
					rc.DontSpool();
			}
		}

		private void item_PropertyChanged( object sender, EventArgs e )
		{
			if( listChanged != null )
				listChanged( this, new ListChangedEventArgs( ListChangedType.PropertyDescriptorChanged, list.IndexOf( (FastColumn) sender ) ) );
		}

		/// <summary>
		/// Создает новый экземпляр класса <see cref="FastColumnCollection"/>.
		/// </summary>
		internal FastColumnCollection()
		{
			list = new List<FastColumn>();
		}

		/// <summary>
		/// Событие, возникающее в случае изменения коллекции
		/// </summary>
		public event ListChangedEventHandler ListChanged
		{
			add
			{
				listChanged = (ListChangedEventHandler) Delegate.Combine( listChanged, value );
			}
			remove
			{
				listChanged = (ListChangedEventHandler) Delegate.Remove( listChanged, value );
			}
		}

		/// <summary>
		/// Возвращает индекс <see cref="FastColumn"/> с заданным именем.
		/// </summary>
		/// <param name="name">Column name</param>
		public Int32 IndexOf( String name )
		{
			lock( SyncRoot )
			{
				// Names compare case-insensitively with invariant culture; with duplicate names
				// the first match wins.
				Int32 index = 0;
				foreach( FastColumn column in list )
				{
					if( String.Compare( column.ColumnName, name, StringComparison.InvariantCultureIgnoreCase ) == 0 )
						return index;
					index++;
				}
			}
			return -1;
		}

		/// <summary>
		/// Проверяет, содержится ли <see cref="FastColumn"/> с указанным именем в коллекции.
		/// </summary>
		public Boolean Contains( String name )
		{
			lock( SyncRoot )
			{
				foreach( FastColumn column in list )
				{
					if( String.Compare( column.ColumnName, name, StringComparison.InvariantCultureIgnoreCase ) == 0 )
						return true;
				}
			}
			return false;
		}
		/// <summary>
		/// Возвращает экземпляр класса <see cref="FastColumn"/> с указанным именем.
		/// </summary>
		/// <param name="name">Column name</param>
		public FastColumn this[String name]
		{
			get
			{
				lock( SyncRoot )
				{
					foreach( FastColumn column in list )
					{
						if( String.Compare( column.ColumnName, name, StringComparison.InvariantCultureIgnoreCase ) == 0 )
							return column;
					}
				}
				return null;
			}
		}

		/// <summary>
		/// Возвращает значение, указывающее индекс элемента.
		/// </summary>
		/// <param name="item">Элемент, который нужно найти в <see cref="FastTable"/></param>
		public Int32 IndexOf( FastColumn item )
		{
			Int32 ret;
			lock( SyncRoot ) ret = list.IndexOf( item );
			return ret;
		}

		/// <summary>
		/// Вставляет элемент <see cref="FastColumn"/> в <see cref="FastTable"/> по указанному индексу.
		/// </summary>
		/// <param name="index">Индекс</param>
		/// <param name="item">item</param>
		public void Insert( Int32 index, FastColumn item )
		{
			lock( SyncRoot )
			{
				DontSerialize();
				list.Insert( index, item );
				item.PropertyChanged += item_PropertyChanged;
				if( listChanged != null )
					listChanged( this, new ListChangedEventArgs( ListChangedType.ItemAdded, index ) );
			}
		}

		/// <summary>
		/// Возвращает или устанавливает элемент по указанному индексу.
		/// </summary>
		/// <param name="index">Индекс</param>
		public FastColumn this[Int32 index]
		{
			get
			{
				FastColumn ret;

				lock( SyncRoot ) ret = list[ index ];
				return ret;
			}
			set
			{
				lock( SyncRoot )
				{
					list[index] = value;
					if( listChanged != null )
						listChanged( this, new ListChangedEventArgs( ListChangedType.ItemChanged, index ) );
				}
			}
		}

		/// <summary>
		/// Добавляет элемент <see cref="FastColumn"/> в набор <see cref="FastColumnCollection"/>.
		/// </summary>
		public void Add( FastColumn item )
		{
			lock( SyncRoot )
			{
				DontSerialize();
				list.Add(item);
				// Subscribing lets column property changes reach ListChanged; Clear and RemoveAt
				// unsubscribe.
				item.PropertyChanged += item_PropertyChanged;
				if( listChanged != null )
					listChanged( this, new ListChangedEventArgs( ListChangedType.ItemAdded, list.Count - 1 ) );
			}
		}

		/// <summary>
		/// Добавляет в коллекцию <see cref="FastColumnCollection"/> диапазон элементов <see cref="FastColumn"/>.
		/// </summary>
		/// <param name="columns">Массив элементов, добавляемых в коллекцию</param>
		public void AddRange(FastColumn[] columns)
		{
			foreach(FastColumn column in columns)
				Add(column);
		}

		/// <summary>
		/// Создает и добавляет в коллекцию <see cref="FastColumnCollection"/> новый экземпляр класса <see cref="FastColumn"/> 
		/// с указанным name.
		/// </summary>
		public FastColumn Add( String name )
		{
			return Add( name, typeof( String ), null );
		}

		/// <summary>
		/// Создает и добавляет в коллекцию <see cref="FastColumnCollection"/> новый экземпляр класса <see cref="FastColumn"/> 
		/// с указанным name и типом данных.
		/// </summary>
		public FastColumn Add( String name, Type dataType )
		{
			return Add( name, dataType, null );
		}

		/// <summary>
		/// Создает и добавляет в коллекцию <see cref="FastColumnCollection"/> новый экземпляр класса <see cref="FastColumn"/> 
		/// с указанными name, типом и заголовком.
		/// </summary>
		public FastColumn Add( String name, Type dataType, String caption )
		{
			FastColumn column = new FastColumn( name, dataType, caption );
			lock( SyncRoot )
			{
				DontSerialize();
				list.Add(column);
				column.PropertyChanged += item_PropertyChanged;
				if( listChanged != null )
					listChanged( this, new ListChangedEventArgs( ListChangedType.ItemAdded, list.Count - 1 ) );
			}
			return column;
		}

		/// <summary>
		/// Удаляет все элементы <see cref="FastColumn"/> из коллекции <see cref="FastColumnCollection"/>.
		/// </summary>
		public void Clear()
		{
			lock( SyncRoot )
			{
				foreach( FastColumn col in list )
				{
					// Unsubscribing keeps removed columns from raising ListChanged on this
					// collection.
					col.PropertyChanged -= this.item_PropertyChanged;
				}
				list.Clear();
				if( listChanged != null )
					listChanged( this, new ListChangedEventArgs( ListChangedType.Reset, -1 ) );
			}
		}

		/// <summary>
		/// Копирует коллекцию <see cref="FastColumnCollection"/> или ее часть в одномерный массив, начиная с заданного 
		/// индекса в нем.
		/// </summary>
		public void CopyTo( FastColumn[] array, Int32 arrayIndex )
		{
			lock( SyncRoot ) list.CopyTo( array, arrayIndex );
		}

		/// <summary>
		/// Определяет, содержится ли <see cref="FastColumn"/> в коллекции.
		/// </summary>
		public Boolean Contains( FastColumn item )
		{
			Boolean ret;
			lock( SyncRoot ) ret = list.Contains( item );
			return ret;
		}

		/// <summary>
		/// Удаляет элемент <see cref="FastColumn"/> по указанному индексу коллекции <see cref="FastColumnCollection"/>.
		/// </summary>
		public void RemoveAt( Int32 index )
		{
			lock( SyncRoot )
			{
				DontSerialize();
				var oldItem = list[ index ];
				oldItem.PropertyChanged -= this.item_PropertyChanged;
				list.RemoveAt( index );
				if( listChanged != null )
					listChanged( this, new ListChangedEventArgs( ListChangedType.ItemDeleted, index ) );
			}
		}

		/// <summary>
		/// Удаляет указанный элемент <see cref="FastColumn"/> из коллекции.
		/// </summary>
		public Boolean Remove(FastColumn item)
		{
			lock( SyncRoot )
			{
				Int32 i = IndexOf( item );
				if( i >= 0 )
				{
					RemoveAt( i );
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Удаляет элемент <see cref="FastColumn"/> с указанным именем из коллекции.
		/// </summary>
		public Boolean Remove(String name)
		{
			lock( SyncRoot )
			{
				Int32 i = IndexOf( name );
				if( i >= 0 )
				{
					RemoveAt( i );
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Возвращает количество элементов <see cref="FastColumn"/>, находящихся в коллекции <see cref="FastColumnCollection"/>.
		/// </summary>
		public Int32 Count
		{
			get
			{
				Int32 ret;
				lock( SyncRoot ) ret = list.Count;
				return ret;
			}
		}

		/// <summary>
		/// Возвращает булево значение, показывающее, разрешены ли изменения в коллекции.
		/// </summary>
		public Boolean IsReadOnly
		{
			get { return false; }
		}

		/// <summary>
		/// Возвращает копию коллекции <see cref="FastTable.Columns"/> в виде массива.
		/// </summary>
		public FastColumn[] ToArray()
		{
			FastColumn[] ret;
			lock( SyncRoot ) ret = list.ToArray();
			return ret;
		}

		#region IEnumerable Members

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			// Enumerates a copy taken under the lock, so the collection may change during a
			// foreach without breaking it.
			return ToArray().GetEnumerator();
		}

		#endregion
		#region IDisposable Members
		public void Dispose()
		{
			this.listChanged = null;
		}
		#endregion

		#region ISerializable Members
		/// <summary>
		/// Конструктор для десериализации
		/// </summary>
		public FastColumnCollection(SerializationInfo info, StreamingContext context)
		{
			this.list = new List<FastColumn>();
			try
			{
				// The current layout stores a FastColumn[] under "columns"; a missing key raises
				// SerializationException, which selects the older "array" layout. If neither key
				// exists, the second lookup's exception propagates.
				this.list.AddRange( (FastColumn[])info.GetValue( "columns", typeof( FastColumn[] ) ) );
			}
			catch( SerializationException )
			{
				// Совместимость с предыдущей версией
				DataColumnSerializable[] array = (DataColumnSerializable[])info.GetValue( "array", typeof( DataColumnSerializable[] ) );
				if( array != null )
				{
					foreach( DataColumnSerializable item in array )
						this.list.Add( item.GetDataColumn() );
				}
			}
		}

		void ISerializable.GetObjectData( SerializationInfo info, StreamingContext context )
		{
			lock( SyncRoot )
			{
				FastColumn[] columns = this.list.ToArray();
				// Columns are written as an array copy taken under the lock; listeners and
				// SyncRoot are not serialized.
				info.AddValue( "columns", columns );
			}
		}

		#endregion

		#region IEnumerable<FastColumn> Members

		/// <summary>
		/// Возвращает перечислитель копии коллекции.
		/// </summary>
		public IEnumerator<FastColumn> GetEnumerator()
		{
			// Same copy-based enumeration as the non-generic enumerator.
			return new List<FastColumn>( ToArray() ).GetEnumerator();
		}

		#endregion
	}
}
