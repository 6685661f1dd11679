namespace Quest.Toad.Trl
{
	/// <summary>
	/// A trl that needs a call made before the browser reads its children, keyed by the
	/// trl's location.
	/// </summary>
	public interface IPrerequisite<TKey, TArg>
	{
		void PrerequisiteCall(TKey key, TArg arg);
	}
}
