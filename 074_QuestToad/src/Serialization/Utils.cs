/*
 * Supplies delegates that convert a value to one of eight integer types by calling the matching
 * System.Convert method on it as object. A delegate is created on the first request for a pair of
 * input and output types. It is then stored in a static dictionary that is guarded by a lock on
 * the dictionary itself.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace Quest.Toad.Serialization
{
    internal static class Utils
    {
        /// <summary>
        /// Builds and caches one converter for each pair of input and output types.
        /// </summary>
        public static Converter<TInput, TOutput> GetConverter<TInput, TOutput>()
        {
            var input = typeof (TInput);
            var output = typeof (TOutput);
            var key = Tuple.Create(input, output);
            Delegate method;
            bool found;
            lock (ms_cache)
                found = ms_cache.TryGetValue(key, out method);
            // The delegate is built outside the lock, so two threads may each build one; the
            // second check below keeps whichever was stored first, so every caller gets the same
            // instance.
            if (!found)
            {
                method = GenerateNewMethod<TInput>(output);

                var lockTaken = false;
                try
                {
                    // Entering with lockTaken ensures Exit runs only if the lock was actually
                    // acquired.
                    Monitor.Enter(ms_cache, ref lockTaken);
                    Delegate cachedMethod;
                    if (ms_cache.TryGetValue(key, out cachedMethod))
                        method = cachedMethod;
                    else
                        ms_cache.Add(key, method);
                }
                finally
                {
                    if (lockTaken)
                        Monitor.Exit(ms_cache);
                }
            }
            return (Converter<TInput, TOutput>) method;
        }

        private static Converter<TInput, TOutput> GetConverter<TInput, TOutput>(Converter<object, TOutput> converter)
        {
            // The input is boxed and passed to the Convert overload taking object, which uses
            // IConvertible: null becomes 0 and out-of-range values throw OverflowException.
            return value => converter(value);
        }

        private static Delegate GenerateNewMethod<TInput>(Type value)
        {
            if (value == typeof (byte))
            {
                return GetConverter<TInput, byte>(Convert.ToByte);
            }
            if (value == typeof (sbyte))
            {
                return GetConverter<TInput, sbyte>(Convert.ToSByte);
            }
            if (value == typeof (short))
            {
                return GetConverter<TInput, short>(Convert.ToInt16);
            }
            if (value == typeof (int))
            {
                return GetConverter<TInput, int>(Convert.ToInt32);
            }
            if (value == typeof (long))
            {
                return GetConverter<TInput, long>(Convert.ToInt64);
            }
            if (value == typeof (ushort))
            {
                return GetConverter<TInput, ushort>(Convert.ToUInt16);
            }
            if (value == typeof (uint))
            {
                return GetConverter<TInput, uint>(Convert.ToUInt32);
            }
            if (value == typeof (ulong))
            {
                return GetConverter<TInput, ulong>(Convert.ToUInt64);
            }
            // Any other output type throws and nothing is cached for it, so later requests throw
            // again.
            throw new ApplicationException("Not supported type detected");
        }

        private static readonly Dictionary<Tuple<Type, Type>, Delegate> ms_cache = new Dictionary<Tuple<Type, Type>, Delegate>(8);
    }
}
