/*
 * Wraps an ITrl so that its text form is the object name that TrlScheme.ObjectName derives from
 * it.
 */
using System.ComponentModel.Design;

using Quest.Toad.Trl;

namespace Quest.Toad.Trl {
    public sealed class TrlObjectHolder : TrlHolder {
		#region Constructor
		public TrlObjectHolder(ITrl trl) : base(trl) {}
		#endregion Constructor
		
		#region Member Overrides
		public override string ToString() {
			return TrlScheme.ObjectName(trl);
		}
		#endregion Member Overrides
	}
}
