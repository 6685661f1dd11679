namespace Quest.JobManagement
{
	public interface ISeparItem : IItem
	{
	}
}
