using Quest.Toad.Trl;

namespace Quest.Toad.ActionManagement {
	/// <summary>
	/// A control whose actions work on one context object.
	/// </summary>
	public interface IContextSimpleExtensible {
		ITrl GetContextTrl();
	}
}
