using System;

namespace Quest.Toad.EMail
{
	public class Mapi
	{
		public enum ReturnValue
		{
			SUCCESS_SUCCESS = 0,
			MAPI_USER_ABORT = 1
		}
	}
}
