/*
 * Serves as the type of TypeHelper.EmptyObject, the non-null placeholder Tag.
 */
namespace Quest.Compare.General.SysInterfaces
{
    public class EmptyObjectClass
	{
		public EmptyObjectClass()
		{
		}
    }
}
