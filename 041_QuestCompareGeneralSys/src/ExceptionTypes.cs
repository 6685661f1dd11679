/*
 * Five numbered choices for how an exception is reported.
 */
namespace Quest.Compare.General.Sys
{
	public enum ExceptionTypes
	{
		OnlyLog = 0,
		OnlyMess = 1,
		LogAndMess = 2,
		Hide = 3,
		InnerException = 4
	}
}
