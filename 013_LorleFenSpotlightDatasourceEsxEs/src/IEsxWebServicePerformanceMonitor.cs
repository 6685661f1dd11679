using System;
using Vim25Api;
using System.Runtime.InteropServices;

namespace LorleFen.Spotlight.DatasourceEsx.EsxWebService
{
	/// <summary>
	/// Values for enumeration IEsxWebServicePerformanceCounterInstanceValueAggregationType 
	/// control how multiple values for the same counter are merged into a single counter
	/// value:
	/// 
	/// none - do not aggregate multiple values for the same counter; that is, if more than one
	///   value is returned for a counter, report all of the values.
	/// 
	/// average - average multiple values for the same counter
	/// 
	/// sum - add multiple values for the same counter
	/// </summary>
	[ComVisible(true)]
	[Guid("C9DB182C-F7AF-415b-8071-7BBD44D245DE")]
	public enum IEsxWebServicePerformanceCounterInstanceValueAggregationType
	{
		/// <summary>
		/// none keeps every instance value; average and sum merge them into one value per counter.
		/// </summary>
		none,
		average,
		sum
	}

	/// <summary>
	/// Values for enumeration IEsxWebServicePerformanceCounterRollupType control the
	/// sampling interval of interest when querying performance information.  Valid
	/// rollup types are defined as follows:
	/// 
	/// average - average of all samples for the interval
	/// maximum - maximum of the samples for the interval
	/// minimum - minimum of the samples for the interval
	/// latest - latest sample for the interval
	/// summation - sum of the samples for the interval
	/// none - don't roll up
	/// </summary>
	[ComVisible(true)]
	[Guid("B1B8815D-7A1A-44f0-A1C7-5DB5F86B6477")]
	public enum IEsxWebServicePerformanceCounterRollupType
	{
		/// <summary>
		/// These mirror the vSphere rollup type names, so the names themselves matter if they are
		/// turned into strings for the service.
		/// </summary>
		average,
		maximum,
		minimum,
		latest,
		summation,
		none
	}

	/// <summary>
	/// Values for enumeration IEsxWebServicePerformanceCounterStatsType control how certain
	/// performance counter requests are handled.  Valid types are defined as follows:
	/// 
	/// absolute - specifies the values as-is from the database
	/// delta - specifies the values as the difference between the current value and the value for the previous interval
	/// rate - specifies the average of a counter calculated as delta value/interval time
	/// </summary>
	[ComVisible(true)]
	[Guid("12EF5C96-5F5A-4fd2-9733-577BD03C4CD8")]
	public enum IEsxWebServicePerformanceCounterStatsType
	{
		/// <summary>
		/// Stats types also mirror vSphere names, so renaming members could change how counters are
		/// matched.
		/// </summary>
		absolute,
		delta,
		rate
	}
}
