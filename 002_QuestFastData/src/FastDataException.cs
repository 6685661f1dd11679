/*
 * Exception that only this assembly can create, since its constructors are internal; Ignorable is
 * set only by the (bool, string) overload and stays false otherwise.
 */
using System;

namespace Quest.FastData
{
    public sealed class FastDataException : Exception
    {
        public readonly bool Ignorable;

        internal FastDataException(string message)
            : base(message)
        {
        }

        internal FastDataException(bool ignorable, string message)
            : base(message)
        {
            Ignorable = ignorable;
        }

        internal FastDataException(string message, Exception exc)
            : base(message, exc)
        {
        }
    }
}
