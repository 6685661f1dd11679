using System.Windows.Forms;
using Quest.Toad.Trl;

namespace Quest.Toad.ActionManagement {
	/// <summary>
	/// A control whose one invocation point (of its module) gets the manifests' actions as a
	/// context menu over its main control, the actions working on its selected objects.
	/// </summary>
	public interface ISimpleExtensible {
		string InvocationPoint { get; }
		string ModuleName { get; }
		int GetSelCount();
		ITrl[] GetDataTrls();
		Control MainControl { get; }
	}
}
