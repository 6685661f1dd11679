using System;

namespace Quest.Toad.Editor
{
	public enum DocumentAutoCommitEnum
	{
	}
}
