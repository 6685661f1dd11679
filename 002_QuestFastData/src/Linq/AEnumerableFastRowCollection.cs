using System;
using System.Collections;

namespace Quest.FastData.Linq
{
	/// <summary>
	/// Базовый класс для наборов <see cref="FastRow"/>, поддерживающих <see cref="System.Linq"/>
	/// </summary>
	public abstract class AEnumerableFastRowCollection : IEnumerable
	{
		/// <summary>
		/// ElementType and Table are internal, so only this assembly reads them.
		/// </summary>
		internal abstract Type ElementType { get; }
		internal abstract FastTable Table { get; }

		/// <summary>
		/// The internal constructor keeps subclasses inside this assembly.
		/// </summary>
		internal AEnumerableFastRowCollection()
		{
		}

		#region Implementation of IEnumerable

		IEnumerator IEnumerable.GetEnumerator()
		{
			return null;
		}

		#endregion
	}
}
