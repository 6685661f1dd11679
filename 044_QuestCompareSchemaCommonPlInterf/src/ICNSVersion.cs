/*
 * Exposes the major, minor and build numbers of a version string, and compares versions.
 */
namespace Quest.Compare.Schema.Common.PlInterfaces
{
	public interface ICNSVersion
	{
		string Value { get; set;}
		int Major { get;}
		int Minor { get;}
		int BuildNumber { get; }
		int CompareTo(ICNSVersion version);
		int CompareTo(string version);
	}
}
