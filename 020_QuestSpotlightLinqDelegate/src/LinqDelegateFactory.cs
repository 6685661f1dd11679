/*
 * Exposes a COM-visible factory whose single method returns a new LinqDelegateDatasetProcessor
 * through its IUnknown-based interface. Each call therefore gives the COM client a fresh processor
 * with its own empty assembly cache.
 */
using System;
using System.Runtime.InteropServices;

namespace Quest.Spotlight.LinqDelegate
{
	[ComVisible(true)]
	[Guid("4DC3F038-2164-4ddb-8F52-242D04265D2F")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface ILinqDelegateFactory
	{
		ILinqDelegateDatasetProcessor CreateLinqDelegateProcessor();
    }

	[ComVisible(true)]
	[Guid("6B0108EB-E1A2-40eb-A9CA-EC7FE9AE1E2A")]
	[ComSourceInterfaces(typeof(ILinqDelegateFactory))]
    public class LinqDelegateFactory : ILinqDelegateFactory
    {
        public ILinqDelegateDatasetProcessor CreateLinqDelegateProcessor()
        {
            ILinqDelegateDatasetProcessor result = new LinqDelegateDatasetProcessor();
            return result;
        }
    }
}
