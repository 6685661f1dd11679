using System;

namespace Quest.Toad.Util
{
	public interface ISqlDocument
	{
	}
}
