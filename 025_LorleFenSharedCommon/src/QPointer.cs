using System;

namespace LorleFen.Shared.Common
{
	public class QPointer
	{
        /// <summary>
        /// Creates an IntPtr instance that wraps the given long.
        /// </summary>
        public static IntPtr CreateIntPtr(long i)
        {
            if (IntPtr.Size == 4)
                return new IntPtr((int)i);
            else
                return new IntPtr(i);
        }
	}
}
