using System;
using System.IO;

namespace Quest.Toad.Serialization
{
	/// <summary>
	/// Formatter for changing serialization of objects to parent object that is already serializable.
	/// </summary>
	/// <example>
	/// <code>
	/// Formatters.GetFormatter&lt;Base&gt;() as ConvertWrapperFormatter&lt;Derived,Base&gt;();
	/// </code>
	/// </example>
    /// <typeparam name="TIn">Input object type what is derived from TOut.</typeparam>
    /// <typeparam name="TOut">Object that can serialize.</typeparam>
    public sealed class ConvertWrapperFormatter<TIn,TOut> : Formatter<TOut> where TIn:TOut
    {

        #region Fields

        private readonly Formatter<TIn> m_formatter;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the "ConvertWrapperFormatter<TIn,TOut>".
        /// </summary>
        /// <param name="formatter">Derived formatter.</param>
        /// <exception cref="ArgumentNullException"><paramref name="formatter"/> is <see langword="null"/>.</exception>
        public ConvertWrapperFormatter(Formatter<TIn> formatter)
        {
			if(object.ReferenceEquals(formatter,null))
			{
				throw new ArgumentNullException("formatter");
			}
            this.m_formatter = formatter;
        }

        #endregion

        #region Methods

        #region Formatter<TOut>

        /// <summary>
        /// The cast goes through object because generics do not allow TOut to be cast to TIn
        /// directly. A value that is not a TIn throws InvalidCastException.
        /// </summary>
        override public void SerializeTo(TOut value, BinaryWriter writer)
        {
            m_formatter.SerializeTo((TIn)(object)value, writer);
        }

        override public TOut DeserializeFrom(BinaryReader reader)
        {
            var value = m_formatter.DeserializeFrom(reader);
            // This upcast always succeeds because TIn derives from TOut.
            return (TOut)(object)value;
        }

        #endregion

        #endregion

    }
}
