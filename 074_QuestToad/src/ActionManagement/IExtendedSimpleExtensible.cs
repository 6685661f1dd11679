namespace Quest.Toad.ActionManagement {
	/// <summary>
	/// An ISimpleExtensible control that also has a bar manager, toolbar and context menu of its own
	/// (nothing reads them through this interface).
	/// </summary>
	public interface IExtendedSimpleExtensible : ISimpleExtensible {
	}
}
