namespace Torritix.Common.Services
{
	/// <summary>
	/// Marks an object that serves as the context of an action (e.g. ObjectColumnsContext).
	/// </summary>
	public interface IAbstractContext
	{
	}
}
