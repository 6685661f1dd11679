using System;
using Quest.Toad.Trl;

namespace Quest.Toad.Db
{
	public interface ILocalSchemaContext
	{
		/// <summary>The object type the context shows, in its current schema.</summary>
		ITrl CurrentTypeTrl { get; }
	}
}
