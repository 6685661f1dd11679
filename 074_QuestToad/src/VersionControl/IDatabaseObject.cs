/*
 * Exposes a version-controlled database object's Trl and SchemaTrl with their paths, deletion flag
 * and history.
 */
using System.Collections.Generic;

using Quest.Toad.Trl;

namespace Quest.Toad.VersionControl
{
	public interface IDatabaseObject
	{
		ITrl SchemaTrl { get;}
		string SchemaTrlPath { get;}

		ITrl Trl { get;}
		string TrlPath { get;}

		bool Deleted { get;}

		List<IDatabaseObjectHistory> GetHistory(int count);
	}
}
