using System;

namespace Quest.Toad.DocumentRecovery
{
	public class RecoveryInfo
	{
	}
}
