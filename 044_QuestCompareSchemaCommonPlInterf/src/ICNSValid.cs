/*
 * Exposes one settable flag that marks an object as invalid.
 */
namespace Quest.Compare.Schema.Common.PlInterfaces
{
	public interface ICNSValid
	{
		bool IsInvalid { get; set; }
	}
}
