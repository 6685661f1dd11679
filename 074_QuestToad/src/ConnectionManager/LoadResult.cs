/*
 * Holds a load outcome as a result code and a list of node names, which start as Unknown and empty
 * until the caller fills them in.
 */
using System.Collections.Generic;

namespace Quest.Toad.ConnectionManager
{
	sealed class LoadResult
	{
		internal enum Results
		{
			Unknown,
			Cancel,
			NoConnections,
			Success,
			Other
		}
		
		internal LoadResult()
		{
			NodeNames = new List<string>();
			Result = LoadResult.Results.Unknown;
		}
		internal List<string> NodeNames;
		internal LoadResult.Results Result;
	}
}
