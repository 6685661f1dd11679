/*
 * Serialization modes with explicit codes from None at 0 to XmlSerializer at 3.
 */
namespace Quest.Toad.Serialization
{
	public enum SerializationTypes
	{
		None = 0
		,Binary = 1
		,BinaryFormatter = 2
		,XmlSerializer = 3
	}
}
